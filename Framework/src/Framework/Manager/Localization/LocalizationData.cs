/*
 * Holds every localized string in memory, keyed by localization key, with one text slot per
 * language. Initialize reads a single JSON TextAsset, an array of rows each holding a KEY and one
 * column per name in DefLocalizationData.LangCode, and fills the table; the resource manager
 * passed to the constructor is used for that load. Lookups uppercase the key unless it contains
 * GDE_, so a query for title finds the entry stored as TITLE.
 */
using System.Collections.Generic;
using Framework.Core;
using Framework.Manager.Log;
using UnityEngine;

namespace Framework.Manager.Localization
{
    #region global

    public class LocalizationData
    {
        private IResourceMgr iResourceMgr;
        /// <summary>
        /// Each array is indexed by (int)Language, so slot i holds the column named LangCode[i].
        /// </summary>
        private Dictionary<string, string[]> LocalText = new Dictionary<string, string[]>();

        ///<summary> LocalData 메소드를 시작하기 전에, IResourceMgr:iResourceMgr 을 세팅해 두어야 합니다 </summary>
        public LocalizationData(IResourceMgr iResourceMgr)
        {
            this.iResourceMgr = iResourceMgr;
        }

        public void Initialize()
        {
            // Cleared first, so calling Initialize again replaces the table instead of merging
            // into it.
            LocalText.Clear();

            TextAsset asset = iResourceMgr.Load<TextAsset>(FrameworkResKey.LOCALIZATION, "Localization");
            LoadData(asset);
        }

        public bool ContainLocalizedKey(string localKey)
        {
            localKey = ConvertToUpper(localKey);
            return LocalText.ContainsKey(localKey);
        }

        public string GetLocalizedText(Language lang, string localKey)
        {
            localKey = ConvertToUpper(localKey);

            if (localKey != string.Empty)
            {
                if (LocalText.ContainsKey(localKey))
                {
                    // Returns whatever the slot holds for that language, including an empty
                    // string.
                    return LocalText[localKey][(int)lang];
                }
                else
                {
                    LogManager.LogError("<< Check Localization >> : {0}", localKey);
                    // A missing key comes back visibly marked, e.g. TITLE becomes #TITLE, so it
                    // shows up on screen.
                    return "#" + localKey;
                }
            }
            else
            {
                // An empty key yields an empty string without logging.
                return string.Empty;
            }
        }

        /// <summary> 한국어 텍스트로 다국어 키 검색 </summary>
        public string FindLocalKeyByKoreanText(string koreanText)
        {
            //앞뒤 공백 제거
            string cleanText = RemoveWhiteSpace(koreanText);

            // A linear scan that returns the first key whose Korean text matches after space
            // trimming, or an empty string when none matches.
            foreach (var localKeyValuePair in LocalText)
            {
                if (localKeyValuePair.Value[(int)Language.KOREAN] == cleanText)//KOREAN == 0
                {
                    return localKeyValuePair.Key;
                }
            }
            return string.Empty;
        }



        private void LoadData(TextAsset asset)
        {
            if (null == asset)
            {
                LogManager.LogError("not fount localization file");
                return;
            }

            string stringData = asset.text;
            LitJson.JsonData _data = LitJson.JsonMapper.ToObject(stringData);

            int count = _data.Count;
            for (int i = 0; i < count; ++i)
            {
                LitJson.JsonData row = _data[i];

                string key = row["KEY"].ToString();
                // The first row with a key wins; later duplicates are logged and skipped.
                if (LocalText.ContainsKey(key))
                {
                    Debug.LogErrorFormat("duplication localization key. used = '{0}'", key);
                    continue;
                }

                // One slot per LangCode name; with four names the array has indices 0 to 3.
                string[] textArray = new string[DefLocalizationData.LangCode.Length];
                int iTokenIndex = 0;
                int iEnumSize = 0;
                for (Language _lang = Language.KOREAN; _lang < Language.MAX; _lang++)
                {
                    iTokenIndex = (int)_lang;       //언어 인덱스
                    iEnumSize = DefLocalizationData.LangCode.Length;
                    // Language values at or past the LangCode length get no column, so they are
                    // skipped.
                    if (iTokenIndex >= iEnumSize)
                        continue;


                    LitJson.JsonData _lang_json = row[DefLocalizationData.LangCode[iTokenIndex].ToString()];

                    string text = _lang_json.ToString();
                    //문장의 앞뒤에 존재하는 웨딩블랭크 제거
                    string cleanText = RemoveWhiteSpace(text);
                    // Trimming happens before the line-feed conversion, so only spaces around the
                    // raw text are removed.
                    textArray[(int)_lang] = AdjustLineFeed(cleanText);
                }


                LocalText.Add(key, textArray);
            }
        }

        private string RemoveWhiteSpace(string text)
        {
            // Only the space character is trimmed; tabs and line breaks stay.
            char[] trimmer = new char[] { ' ' };

            string retStr = text.TrimStart(trimmer);
            return retStr.TrimEnd(trimmer);
        }

        private string AdjustLineFeed(string text)
        {
            // Turns the two-character sequence backslash-n from the JSON text into a real line
            // break.
            string retStr = text.Replace("\\n", "\n");

            return retStr;
        }

        private string ConvertToUpper(string LocalKey)
        {
            // Keys containing GDE_ keep their case; every other key is uppercased, e.g. menu_start
            // becomes MENU_START.
            if (LocalKey.Contains("GDE_"))
                return LocalKey;
            else
                return LocalKey.ToUpper();
        }
    }

    public static class DefLocalizationData
    {
        /// <summary>
        /// The order must follow the Language enum, since a language's int value picks its column
        /// name here.
        /// </summary>
        public static string[] LangCode = new string[] { "Korean", "English", "Japanese", "ChineseT" };
    }

    #endregion

}
