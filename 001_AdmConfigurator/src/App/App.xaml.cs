using System.Threading;
using System.Windows;
using AdmConfigurator.Models.Application.Service;
using AdmConfigurator.Models.Crypt;
using AdmConfigurator.Models.Logging;
using AdmConfigurator.Models.Mail;
using AdmConfigurator.Properties;

namespace AdmConfigurator
{
    /// <summary>
    /// The program's start: creates the services, the main window and its view model, and hands them on.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Mutex held while the program runs: a second copy of the program does not start
        /// </summary>
        private Mutex _applicationMutex;

        private IApplicationService _applicationService;
        private ILogService _logService;
        private IMailService _mailService;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            _applicationService = new ApplicationService();
            _applicationMutex = new Mutex(true, _applicationService.GetApplicationMutexName(), out var isFirstInstance);
            if (!isFirstInstance)
            {
                Shutdown();
                return;
            }

            _applicationService.Initialize();
            _applicationService.StartPerfomanceCounters();

            _logService = new LogService(_applicationService.TempDataDirectory);
            _logService.StartClearingOldLogs();

            _mailService = new MailService(new CryptService(), Settings.Default.MailServerAddress, Settings.Default.MailServerPort, Settings.Default.MailSenderAddress);
        }

        protected override void OnExit(ExitEventArgs e)
        {
            if (_applicationService?.UserApplicationSettings != null)
            {
                _applicationService.SaveUserSettings();
                _applicationService.StopPerfomanceCounters();
            }
            _applicationMutex?.Dispose();
            base.OnExit(e);
        }
    }
}
