using System.Globalization;
using System.Threading;
using Peldevio.Localization.Properties;

namespace Peldevio.Localization
{
    /// <summary>
    /// The LocalizationService class switches the language of the user interface at runtime.
    /// </summary>
    public class LocalizationService : ILocalizationService
    {
        /// <summary>
        /// Holds the creating thread's UI culture until SwitchLanguage is first called.
        /// </summary>
        private CultureInfo _currentCulture = Thread.CurrentThread.CurrentUICulture;

        /// <summary>
        /// Switches the language: the culture of the calling (UI) thread and of the string resources.
        /// </summary>
        /// <param name="cultureString">Culture name of the language to switch to.</param>
        public void SwitchLanguage(string cultureString)
        {
            // An unknown name throws here, before any culture changes, so the previous language
            // stays in effect.
            var culture = CultureInfo.GetCultureInfo(cultureString);
            // Only the calling thread changes; other threads keep their cultures.
            Thread.CurrentThread.CurrentUICulture = culture;
            Thread.CurrentThread.CurrentCulture = culture;
            // Resources.Culture takes precedence over the thread culture for resource lookups.
            Resources.Culture = culture;
            _currentCulture = culture;
        }

        /// <summary>
        /// Gets the country string of the currently selected language.
        /// </summary>
        /// <returns>The two-letter country code of the current culture, e.g. "RU".</returns>
        public string GetCurrenCultureCountryString()
        {
            return LocalizationHelper.GetCultureCountryString(_currentCulture.Name);
        }
    }
}
