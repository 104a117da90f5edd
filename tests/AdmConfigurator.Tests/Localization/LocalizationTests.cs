/*
 * Checks the localized strings. It tests that a group name built in code comes from the resources
 * and that formatted strings contain every argument their callers pass. It tests that the Russian
 * and Spanish resource sets cover every neutral key with the same placeholders. It tests that
 * switching language changes the country code and the strings shown. The language test changes
 * thread cultures and Resources.Culture, which belong to the whole process, and restores them in
 * finally.
 */
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using AdmConfigurator.Models.Configuration;
using Peldevio.Localization;
using Peldevio.Localization.Properties;
using Xunit;

namespace AdmConfigurator.Tests.Localization
{
    public class LocalizationTests
    {
        [Fact]
        public void SettingsGroupNameShownToTheUserComesFromTheResources()
        {
            Assert.Equal("SIM №2", ConfigurationSettingGroupNames.CreateSimSettingsGroupName(2));
        }

        [Fact]
        public void FormattedStringsTakeExactlyTheArgumentsTheirCallersPass()
        {
            // Each format is paired with arguments shaped as its callers pass them. If a format
            // has no placeholder for an argument, that argument's text is missing from the result,
            // and the Contains check catches it. If a format refers to an index past the
            // arguments, string.Format throws.
            var cases = new (string Format, object[] Args)[]
            {
                (Resources.CommandShell_DeviceConnected_Message, new object[] { "ADM100" }),
                (Resources.CommandShell_DeviceDisconnected_Message, new object[] { "ADM100" }),
                (Resources.ConfigurationMenu_EraseStorage_ProgressDialog_Message, new object[] { 7 }),
                (Resources.Sensor_Outputs_SetOperation_ErrorDialog_Message, new object[] { "active", 3 }),
                (Resources.Sensor_Outputs_SetOperation_ProgressDialog_Message, new object[] { "active", 3 }),
                (Resources.Settings_Sim_Pin_Remove_Progress_Message, new object[] { 2 }),
                (Resources.Settings_Sim_Pin_Set_Progress_Message, new object[] { 2 }),
                (Resources.BluetoothDeviceWaiting_Authorization_Message, new object[] { 4 }),
                (Resources.BluetoothDeviceWaiting_ConnectionTry_Message, new object[] { 4 }),
            };
            foreach (var (format, args) in cases)
            {
                var text = string.Format(format, args);
                foreach (var arg in args)
                {
                    Assert.Contains(arg.ToString(), text);
                }
            }
        }

        [Fact]
        public void EveryStringHasItsRussianAndSpanishTextWithTheSamePlaceholders()
        {
            // createIfNotExists true loads the set, and tryParents false stops each culture from
            // falling back to the neutral strings. A missing translation therefore shows up as
            // null or empty text.
            var neutral = Resources.ResourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, false);
            foreach (var language in new[] { "ru", "es" })
            {
                var translated = Resources.ResourceManager.GetResourceSet(new CultureInfo(language), true, false);
                Assert.NotNull(translated);
                foreach (DictionaryEntry entry in neutral)
                {
                    var text = translated.GetString((string)entry.Key);
                    Assert.False(string.IsNullOrEmpty(text), language + ": " + entry.Key);
                    // Sets of placeholders are compared, not counts. Each distinct placeholder is
                    // kept once and sorted, so a translation may order or repeat them differently.
                    Assert.Equal(Placeholders((string)entry.Value), Placeholders(text));
                }
            }
        }

        private static string[] Placeholders(string text)
        {
            // Matches an opening brace, digits, anything up to the closing brace, then that brace,
            // so {0}, {1:N2} and {0,5} are each taken whole.
            return Regex.Matches(text, @"\{\d+[^}]*\}").Select(match => match.Value).Distinct().OrderBy(value => value).ToArray();
        }

        [Fact]
        public void SwitchingLanguageChangesTheCurrentCountryAndTheShownStrings()
        {
            var uiCulture = Thread.CurrentThread.CurrentUICulture;
            var culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                ILocalizationService localization = new LocalizationService();
                localization.SwitchLanguage("ru-RU");
                Assert.Equal("RU", localization.GetCurrenCultureCountryString());
                Assert.Equal("Да", Resources.MetroDialog_Yes_Button_Text);
                localization.SwitchLanguage("es-ES");
                Assert.Equal("ES", localization.GetCurrenCultureCountryString());
                Assert.Equal("Sí", Resources.MetroDialog_Yes_Button_Text);
                localization.SwitchLanguage("en-US");
                Assert.Equal("US", localization.GetCurrenCultureCountryString());
                Assert.Equal("Yes", Resources.MetroDialog_Yes_Button_Text);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = uiCulture;
                Thread.CurrentThread.CurrentCulture = culture;
                Resources.Culture = null;
            }
        }
    }
}
