// Stand-in for the Smart Localization plug-in: plain. Reads the languages shipped as
// Resources/Localization/CODE.json (one flat object of key to text) and switches between them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace SmartLocalization
{
    public delegate void ChangeLanguageEventHandler(LanguageManager languageManager);

    public class SmartCultureInfo
    {
        public string languageCode;

        public SmartCultureInfo(string languageCode)
        {
            this.languageCode = languageCode;
        }
    }

    public class LanguageManager : MonoBehaviour
    {
        private const string DefaultLanguage = "en";

        private static LanguageManager _instance;
        private static readonly string Folder = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization");

        private Dictionary<string, string> _texts = new Dictionary<string, string>();

        public event ChangeLanguageEventHandler OnChangeLanguage;

        public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

        public static bool HasInstance
        {
            get { return _instance != null; }
        }

        public static LanguageManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameObject("LanguageManager").AddComponent<LanguageManager>();
                    _instance.Load(DefaultLanguage);
                }
                return _instance;
            }
        }

        private static IEnumerable<string> SupportedCodes
        {
            get { return Directory.GetFiles(Folder, "*.json").Select(Path.GetFileNameWithoutExtension); }
        }

        public int NumberOfSupportedLanguages
        {
            get { return SupportedCodes.Count(); }
        }

        public bool IsCultureSupported(string languageCode)
        {
            return SupportedCodes.Contains(languageCode);
        }

        public SmartCultureInfo GetDeviceCultureIfSupported()
        {
            var code = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            return IsCultureSupported(code) ? new SmartCultureInfo(code) : null;
        }

        public void ChangeLanguage(SmartCultureInfo culture)
        {
            ChangeLanguage(culture.languageCode);
        }

        public void ChangeLanguage(string languageCode)
        {
            if (!IsCultureSupported(languageCode))
                return;
            Load(languageCode);
            if (OnChangeLanguage != null)
                OnChangeLanguage(this);
        }

        public string GetTextValue(string key)
        {
            string value;
            return _texts.TryGetValue(key, out value) ? value : null;
        }

        private void Load(string languageCode)
        {
            var json = File.ReadAllText(Path.Combine(Folder, languageCode + ".json"));
            _texts = JsonSerializer.Deserialize<Dictionary<string, string>>(json);
            CurrentlyLoadedCulture = new SmartCultureInfo(languageCode);
        }
    }
}
