// Replacement for the SmartLocalization plug-in: the language manager the scripts call.
using System;

namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        public string languageCode;
    }

    public class LanguageManager
    {
        static LanguageManager instance;
        public static LanguageManager Instance => instance ??= new LanguageManager();
        public static bool HasInstance => instance != null;

        public event Action<LanguageManager> OnChangeLanguage;
        public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

        /// <summary>Loads that culture and tells the listeners.</summary>
        public void ChangeLanguage(string languageCode)
        {
            CurrentlyLoadedCulture = new SmartCultureInfo { languageCode = languageCode };
            OnChangeLanguage?.Invoke(this);
        }
    }
}
