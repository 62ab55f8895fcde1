/*
 * Localizes one UI Text. Each component holds the text in six languages. On Start, or when
 * Localization.ChangeLanguage calls TranslateUi, the Text on the same GameObject is replaced with
 * the string for Localization's current language.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENNOTIA
{
    public class LocalTranslate : MonoBehaviour
    {
        public string English;
        public string Russian;
        public string German;
        public string Portuguese;
        public string Italian;
        public string Japanese;

        // Start is called before the first frame update
        void Start()
        {
            TranslateUi();
        }

        public void TranslateUi()
        {
            // Text Component
            Text txt = GetComponent<Text>();

            // Objects without a Text component are left alone.
            if (txt != null)
            {
                txt.text = Translate();
            }
        }

        public string Translate()
        {
            // English is the result for any language the switch does not list, English itself
            // included.
            string returnText = English;

            // Reads Localization.Instance, which Localization's Awake sets, so a Localization
            // object must already exist when this runs.
            switch (Localization.Instance.language)
            {
                case SystemLanguage.Russian:
                    // An empty translation is filled with the English text, so later calls find it
                    // set and never show a blank for that language.
                    if (Russian == string.Empty)
                    {
                        Russian = English;
                    }
                    returnText = Russian;
                    break;

                case SystemLanguage.Portuguese:
                    if (Portuguese == string.Empty)
                    {
                        Portuguese = English;
                    }
                    returnText = Portuguese;
                    break;

                case SystemLanguage.German:
                    if (German == string.Empty)
                    {
                        German = English;
                    }
                    returnText = German;
                    break;

                case SystemLanguage.Italian:
                    if (Italian == string.Empty)
                    {
                        Italian = English;
                    }
                    returnText = Italian;
                    break;

                case SystemLanguage.Japanese:
                    if (Japanese == string.Empty)
                    {
                        Japanese = English;
                    }
                    returnText = Japanese;
                    break;
            }

            return returnText;
        }
    }
}
