/*
 * Holds the game's current language in a singleton that persists across scenes. Init takes the
 * device language, unless isTest keeps the one set in the inspector, and maps it to langId.
 * ChangeLanguage sets a new language, recomputes langId and retranslates every LocalTranslate it
 * finds. MainMenu uses langId to pick its flag sprite.
 */
using UnityEngine;

namespace RENNOTIA
{
    public class Localization : MonoBehaviour
    {
        private static Localization instance;
        public static Localization Instance { get { return instance; } }

        public SystemLanguage language;

        // Test - english language
        public bool isTest = false;

        /// <summary>
        /// 0 for English or any other unlisted language, then 1–5 for Russian, Portuguese, German,
        /// Italian and Japanese in that order.
        /// </summary>
        public int langId;

        // Awake() is called before Start()
        void Awake()
        {
            if (instance == null)
            {
                instance = this;
                DontDestroyOnLoad(gameObject);

                Init();
            }
            else
            {
                Debug.LogWarning("<color=green>RENNOTIA::Localization::instance is already created. Delete duplicate.</color>");

                Destroy(gameObject);
            }
        }

        void Init()
        {
            if (!isTest)
            {
                language = Application.systemLanguage;
            }

            switch (language)
            {
                case SystemLanguage.Russian: langId = 1; break;
                case SystemLanguage.Portuguese: langId = 2; break;
                case SystemLanguage.German: langId = 3; break;
                case SystemLanguage.Italian: langId = 4; break;
                case SystemLanguage.Japanese: langId = 5; break;

                // Unlike ChangeLanguage, Init leaves langId at its current value for languages it
                // does not list.
                default:

                    break;
            }
        }

        public void ChangeLanguage(SystemLanguage newLanguage)
        {
            language = newLanguage;

            // Update langId
            switch (language)
            {
                case SystemLanguage.Russian: langId = 1; break;
                case SystemLanguage.Portuguese: langId = 2; break;
                case SystemLanguage.German: langId = 3; break;
                case SystemLanguage.Italian: langId = 4; break;
                case SystemLanguage.Japanese: langId = 5; break;

                default:langId = 0; break;
            }

            // Translate All Texts
            LocalTranslate[] allTexts = FindObjectsOfType<LocalTranslate>();

            foreach (LocalTranslate txt in allTexts)
            {
                txt.TranslateUi();
            }
        }
    }
}
