using System.Threading;
using System.Windows;
using AdmConfigurator.Controls.Validation;
using AdmConfigurator.Models.Application.Service;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Crypt;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Logging;
using AdmConfigurator.Models.Mail;
using AdmConfigurator.Models.Report;
using AdmConfigurator.Models.Update.Service;
using AdmConfigurator.MVVM.Dialogs;
using AdmConfigurator.Views;
using Peldevio.Localization;
using Settings = AdmConfigurator.Properties.Settings;

namespace AdmConfigurator
{
    /// <summary>
    /// The program's start: creates the services, the main window and its view model, and hands them on.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Мьютекс, не дающий запустить второй экземпляр приложения.
        /// </summary>
        private Mutex _applicationMutex;

        /// <summary>
        /// Сервис приложения.
        /// </summary>
        private IApplicationService _applicationService;

        /// <summary>
        /// Сервис устройства.
        /// </summary>
        private IDeviceService _deviceService;

        /// <summary>
        /// Сервис обновлений.
        /// </summary>
        private IUpdateService _updateService;

        /// <summary>
        /// Сервис отчётов об ошибках: отправляет отчёт о необработанном исключении.
        /// </summary>
        private IReportService _reportService;

        /// <summary>
        /// Запуск приложения: создание сервисов, главного окна и его вью-модели.
        /// </summary>
        /// <param name="e">Параметры запуска.</param>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            _applicationService = new ApplicationService();

            bool isFirstInstance;
            _applicationMutex = new Mutex(true, _applicationService.GetApplicationMutexName(), out isFirstInstance);
            if (!isFirstInstance)
            {
                _applicationMutex = null;
                Shutdown();
                return;
            }

            _applicationService.Initialize();
            _applicationService.StartPerfomanceCounters();

            ILocalizationService localizationService = new LocalizationService();
            localizationService.SwitchLanguage(_applicationService.UserApplicationSettings.SelectedCultureString);

            ILogService logService = new LogService(_applicationService.TempDataDirectory);
            logService.StartClearingOldLogs();

            IMailService mailService = new MailService(new CryptService(), Settings.Default.MailServerAddress,
                Settings.Default.MailServerPort, Settings.Default.MailSenderAddress);

            _deviceService = new DeviceService();
            IConfigurationService configurationService = new ConfigurationService(_deviceService);
            _updateService = new UpdateService(_deviceService, _applicationService, localizationService);
            IDialogService dialogService = new DialogService(_applicationService, _updateService, mailService,
                _deviceService, _updateService.GetManualUpdater());

            _reportService = new ReportService(dialogService, logService, mailService);
            DispatcherUnhandledException += (sender, args) =>
            {
                NLog.LogManager.GetLogger("ErrorLogger").Fatal(args.Exception, "Необработанное исключение");
                _reportService.SendCrashReport(args.Exception);
            };

            IValidationService validationService = new ValidationService();

            var mainWindow = new MainWindow();
            MainWindow = mainWindow;

            mainWindow.Show();
        }

        /// <summary>
        /// Завершение приложения: сохранение настроек и остановка сервисов.
        /// </summary>
        /// <param name="e">Параметры завершения.</param>
        protected override void OnExit(ExitEventArgs e)
        {
            if (_applicationMutex != null)
            {
                _applicationService.SaveUserSettings();
                _applicationService.StopPerfomanceCounters();
                _updateService?.Close();
                _deviceService?.Close();

                _applicationMutex.ReleaseMutex();
            }

            base.OnExit(e);
        }
    }
}
