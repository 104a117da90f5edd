using System.Globalization;

namespace Peldevio.Localization
{
    /// <summary>
    /// The LocalizationHelper class converts culture strings to the forms used in file names and installer arguments.
    /// </summary>
    public static class LocalizationHelper
    {
        /// <summary>
        /// Gets the country string of a culture.
        /// </summary>
        /// <param name="cultureString">Culture name, e.g. "ru-RU".</param>
        /// <returns>The two-letter country code of the culture, e.g. "RU".</returns>
        public static string GetCultureCountryString(string cultureString)
        {
            // An unknown culture name throws CultureNotFoundException here.
            var culture = CultureInfo.GetCultureInfo(cultureString);
            // RegionInfo is built from the full culture name, e.g. "ru-RU" yields "RU".
            return new RegionInfo(culture.Name).TwoLetterISORegionName;
        }
    }
}
