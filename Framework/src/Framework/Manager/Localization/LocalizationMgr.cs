/*
 * Keeps the current language and turns localization keys into display strings. Initialize must run
 * first: it builds and loads a LocalizationData, then sets the start language, which refreshes
 * every registered UIText. GetLocalizeStr looks the key up for the current language and fills in
 * arguments with string.Format only when the placeholder count matches the argument count.
 */
using Framework.Core;
using Framework.Core.Util;
using UnityEngine;

namespace Framework.Manager.Localization
{
    public class LocalizationMgr : TSingleton<LocalizationMgr>, ILocalizationMgr
    {
        private Language currentLanguage;
        private LocalizationData LocalData;


        public Language GetCurrentLanguage()
        {
            return currentLanguage;
        }


        /// <summary>
        /// Uses LocalData, so it needs Initialize to have run.
        /// </summary>
        public string GetLocalizeStr(string localKey, params string[] args)
        {
            if (string.IsNullOrEmpty(localKey))
            {
                return string.Empty;
            }

            string localString = string.Empty;
            string source = LocalData.GetLocalizedText(currentLanguage, localKey);

            if (args != null && args.Length > 0)
            {
                int iArgsCount = args.Length;
                int iCountInFormat = FindArgumentCountInFormatString(source);
                // Formats only on an exact match. E.g. 'Hi {0}, {1}' with two args gives 'Hi A,
                // B'; with one arg it is returned with its placeholders untouched, and so is any
                // text where {0} is missing.
                if (iCountInFormat > 0 && iCountInFormat == iArgsCount)
                {
                    localString = string.Format(source, args);
                }
                else
                {
                    localString = source;
                }
            }
            else
            {
                localString = source;
            }

            return localString;
        }

        public void Initialize(Language initLang, IResourceMgr iResourceMgr)
        {
            LocalData = new LocalizationData(iResourceMgr);
            LocalData.Initialize();

            LoadLanguage(initLang);
        }

        private int FindArgumentCountInFormatString(string formatString)
        {
            // Counts consecutive placeholders from {0} upward and stops at the first missing one,
            // up to 100. E.g. '{0} and {2}' counts 1, because {1} is missing.
            int iCount = 0;
            if (!string.IsNullOrEmpty(formatString))
            {
                string argument = string.Empty;
                for (int i = 0; i < 100; ++i)
                {
                    argument = "{" + i.ToString() + "}";
                    if (!formatString.Contains(argument))
                        break;
                    iCount++;
                }
            }
            return iCount;
        }

        private void LoadLanguage(Language initLang)
        {
            Language loadLang = initLang;
            // None falls back to Korean.
            if (loadLang == Language.None)
            {
                loadLang = Language.KOREAN;
            }

            SetCurrentLanguage(loadLang);
        }

        private Language GetDefaultLanguage()
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Korean: return Language.KOREAN;
                case SystemLanguage.ChineseSimplified: return Language.CHINESES_SIMPLIFIED;
                case SystemLanguage.Japanese: return Language.JAPANESE;
            }

            return Language.ENGLISH;
        }

        #region subs

        private void SetCurrentLanguage(Language currentLanguage)
        {
            this.currentLanguage = currentLanguage;
            // Setting the language re-applies text on every registered UIText, including the first
            // time during Initialize.
            UIText.ChangeAllLocalizationText();
        }

        #endregion
    }
}
