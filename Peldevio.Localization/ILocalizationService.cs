namespace Peldevio.Localization
{
    /// <summary>
    /// The ILocalizationService interface encapsulates switching different languages at runtime.
    /// </summary>
    public interface ILocalizationService
    {
        /// <summary>
        /// Switches the language.
        /// </summary>
        /// <param name="cultureString">Culture name of the language to switch to.</param>
        void SwitchLanguage(string cultureString);

        /// <summary>
        /// Gets the culture string of the currently selected language.
        /// </summary>
        /// <returns>The culture string representing the currently selected language.</returns>
        string GetCurrenCultureCountryString();
    }
}
