/*
 * Follows a language choice from the settings window to the next start. The settings window view
 * model receives the loaded settings through the messenger and flags a needed restart when the
 * language changes. It writes the choice back when the settings are saved. A new
 * LocalizationService, switched to the saved culture string, then makes the resources read
 * Spanish. Thread cultures and Resources.Culture belong to the whole process, so the finally block
 * restores them for the tests that follow.
 */
using System.Threading;
using AdmConfigurator.Models.Application;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Language;
using AdmConfigurator.ViewModels.ApplicationSettings;
using GalaSoft.MvvmLight.Messaging;
using Peldevio.Localization;
using Peldevio.Localization.Properties;
using Xunit;

namespace AdmConfigurator.Tests.Jobs
{
    public class ApplicationJobsTests
    {
        [Fact]
        public void LanguageChosenInTheSettingsIsSavedAndTheNextStartReadsStringsInIt()
        {
            var uiCulture = Thread.CurrentThread.CurrentUICulture;
            var culture = Thread.CurrentThread.CurrentCulture;
            var settingsWindow = new ApplicationSettingsWindowViewModel(null, new DeviceService());
            IUserApplicationSettings settings = new UserApplicationSettings(".");
            try
            {
                // As ApplicationService sends them: settings loaded at start, saved at exit.
                Messenger.Default.Send(settings, "UserApplicationSettingsLoading");
                Assert.False(settingsWindow.NeedToRestart);
                settingsWindow.SelectedLanguage = SupportedLanguage.Spanish;
                Assert.True(settingsWindow.NeedToRestart);
                Messenger.Default.Send(settings, "UserApplicationSettingsSaving");

                // As App does at the next start.
                new LocalizationService().SwitchLanguage(settings.SelectedCultureString);

                Assert.Equal("es-ES", Resources.Culture.Name);
            }
            finally
            {
                settingsWindow.CleanUp();
                Thread.CurrentThread.CurrentUICulture = uiCulture;
                Thread.CurrentThread.CurrentCulture = culture;
                Resources.Culture = null;
            }
        }
    }
}
