using System.Globalization;
using System.Threading;
using BaseLib.Project_features;

namespace MarinerSetup.Models
{
    /// <summary>
    /// Язык интерфейса установки.
    /// </summary>
    internal static class LanguageHelper
    {
        private static LanguageTypes _currentLanguage = LanguageTypes.EN;

        /// <summary>
        /// Keeps the language and applies it to the calling thread.
        /// </summary>
        public static void SetLanguage(LanguageTypes language)
        {
            _currentLanguage = language;
            SetCurrentLanguage();
        }

        /// <summary>
        /// Applies the kept language to the calling thread, e.g. a background worker.
        /// </summary>
        public static void SetCurrentLanguage()
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(_currentLanguage == LanguageTypes.RU ? "ru-RU" : "en-US");
        }

        public static LanguageTypes GetCurrentLanguage()
        {
            return _currentLanguage;
        }
    }
}
