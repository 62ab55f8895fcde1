/*
 * Main menu controls. Arrow buttons cycle the language through the languages array with
 * wrap-around and show the matching flag. The play buttons load the game scene and pass the load
 * choice through a static flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace RENNOTIA
{
    public class MainMenu : MonoBehaviour
    {
        public SystemLanguage[] languages;
        public Sprite[] langSprites;
        public Image langImage;
        public Image langImageMini;

        public GameObject btnRateApp;
        public GameObject btnMoreGames;

        int langId;

        public void NextLanguage()
        {
            // Wraps at the ends: with three languages, Next from 2 goes to 0 and Prev from 0 goes
            // to 2.
            if (langId < languages.Length - 1)
            {
                langId++;
            }
            else
            {
                langId = 0;
            }

            Localization.Instance.ChangeLanguage(languages[langId]);
            UpdateLangImage();
        }

        public void PrevLanguage()
        {
            if (langId > 0)
            {
                langId--;
            }
            else
            {
                langId = languages.Length - 1;
            }

            Localization.Instance.ChangeLanguage(languages[langId]);
            UpdateLangImage();
        }

        // Start is called before the first frame update
        void Start()
        {
            UpdateLangImage();
        }

        void UpdateLangImage()
        {
            // langId is read back from Localization and also indexes langSprites. The sprites
            // therefore follow Localization's order: 0 for English, then Russian, Portuguese,
            // German, Italian and Japanese.
            langId = Localization.Instance.langId;

            langImage.sprite = langSprites[langId];
            langImageMini.sprite = langSprites[langId];
        }

        /// <summary>
        /// The play buttons: new game (false) or continue the save (true).
        /// </summary>
        public void Play(bool isLoad)
        {
            // The field is static, so its value survives the scene load for the game scene to
            // read.
            SaveLoad.isLoad = isLoad;
            SceneManager.LoadScene("Game");
        }

        public void OpenURL(string url)
        {
            Application.OpenURL(url);
        }
    }
}
