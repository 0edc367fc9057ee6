/*
 * Keeps the current language's text table and pushes it to registered components. The constructor
 * reads the allowed language list from the "const" config. It then picks the saved language or a
 * default based on the system language, and loads the matching "localization_text_<lang>" table
 * into a key lookup. ChangeLanguage checks the new language, saves it to PlayerPrefs, reloads the
 * table and then calls ReloadLocalization on every registered component, so each component reads
 * its text only after the new table is in place.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;
using UnityEngine;
using IxneLix.Common.Load;
using IxneLix.Common.Utility;

namespace IxneLix.Localization
{
    public class LocalizationMgr : SingletonBase<LocalizationMgr>
    {
        /// <summary>
        /// Fallback language code that GetDefault returns for any system language other than
        /// Chinese.
        /// </summary>
        public const string DefaultLanguage = "en";
        /// <summary>
        /// PlayerPrefs key under which the chosen language is saved.
        /// </summary>
        private const string kTagLanguage = "LocalizationLanguage";
        private string _curLanguage;
        private List<string> _languageList;
        /// <summary>
        /// The list accepts the same component twice; Notify then reloads it twice, and Remove
        /// drops only one entry.
        /// </summary>
        private List<ILocalization> _registerComs = new List<ILocalization>();

        /// <summary>
        /// Key-to-entry lookup for the current language only; SetLanguageTexts rebuilds it from
        /// scratch.
        /// </summary>
        private Dictionary<string, PBLocalizationText> _languageTexts = new Dictionary<string, PBLocalizationText>();

        public LocalizationMgr()
        {
            PBConst constInfo = AppFacade.Instance.gameConfigManager.GetXmlByName<PBConst>("const");
            _languageList = constInfo.MultiLanguages;
            Load();
        }

        /// <summary>
        /// Reloads the component at once so it shows the current language without waiting for a
        /// change.
        /// </summary>
        public void Register(ILocalization com)
        {
            _registerComs.Add(com);
            com.ReloadLocalization();
        }

        public void Remove(ILocalization com)
        {
            _registerComs.Remove(com);
        }

        public bool Has(ILocalization com)
        {
            return _registerComs.Contains(com);
        }

        /// <summary>
        /// Returns null both for a null or empty key and for a key missing from the current table.
        /// </summary>
        public PBLocalizationText GetTextData(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return null;
            }
            PBLocalizationText value;
            _languageTexts.TryGetValue(key, out value);
            return value;
        }

        /// <summary>
        /// Falls back to an empty string when GetTextData finds nothing.
        /// </summary>
        public string GetTextContent(string key)
        {
            var result = string.Empty;
            var data = GetTextData(key);
            if (data != null)
            {
                return data.text;
            }
            return result;
        }

        /// <summary>
        /// Order matters: the language must be stored before LoadLocalization builds the file name
        /// from it, and Notify runs last so components read the new table. Asking for the current
        /// language does nothing, and a language missing from the list is logged and ignored.
        /// </summary>
        public void ChangeLanguage(string lang)
        {
            if (lang == _curLanguage)
            {
                return;
            }
            if (!_languageList.Contains(lang))
            {
                Debug.LogError(string.Format("Can`t find language: {0} in config", lang));
                return;
            }
            SetCurLanguage(lang);
            LoadLocalization();
            Notify();
        }

        /// <summary>
        /// Static, so it reads PlayerPrefs directly without constructing the manager or loading any
        /// table.
        /// </summary>
        public static string GetPlayerLanguage()
        {
            if (PlayerPrefs.HasKey(kTagLanguage))
            {
                return PlayerPrefs.GetString(kTagLanguage);
            }
            return GetDefault();
        }

        private static string GetDefault()
        {
            // Simplified and traditional Chinese both map to "chs"; every other system language
            // gets DefaultLanguage.
            if (Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional)
            {
                return "chs";
            }
            return DefaultLanguage;
        }

        private void Load()
        {
            // A saved language is used as is, while a first run saves the computed default through
            // SetCurLanguage.
            if (PlayerPrefs.HasKey(kTagLanguage))
            {
                _curLanguage = PlayerPrefs.GetString(kTagLanguage);
            }
            else
            {
                SetCurLanguage(GetDefault());
            }
            LoadLocalization();
        }

        private void SetCurLanguage(string lang)
        {
            _curLanguage = lang;
            PlayerPrefs.SetString(kTagLanguage, _curLanguage);
        }

        private void LoadLocalization()
        {
            // For example, language "chs" loads the config named "localization_text_chs".
            var fileName = string.Format("localization_text_{0}", _curLanguage);
            var data = AppFacade.Instance.gameConfigManager.GetXmlByName<PBLocalizationTexts>(fileName);
            SetLanguageTexts(data);
        }

        private void SetLanguageTexts(PBLocalizationTexts localizationTexts)
        {
            // Clearing first drops the previous language's keys; Dictionary.Add throws if the
            // table holds the same key twice.
            _languageTexts.Clear();
            foreach(var info in localizationTexts.texts)
            {
                _languageTexts.Add(info.key, info);
            }
        }

        private void Notify()
        {
            foreach (var com in _registerComs)
            {
                com.ReloadLocalization();
            }
        }
    }
}
