using System;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using AdmConfigurator.Controls.DeviceVisibility;
using AdmConfigurator.Controls.Validation;
using AdmConfigurator.Models.Application.Service;
using AdmConfigurator.Models.Authorization.Service;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Crypt;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Logging;
using AdmConfigurator.Models.Mail;
using AdmConfigurator.Models.Report;
using AdmConfigurator.Models.Update.Service;
using AdmConfigurator.MVVM.Dialogs;
using AdmConfigurator.ViewModels;
using AdmConfigurator.ViewModels.Timers;
using AdmConfigurator.Views;
using NLog;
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
        /// Журнал ошибок.
        /// </summary>
        private readonly ILogger _errorLogger = LogManager.GetLogger("ErrorLogger");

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
        /// Сервис авторизации.
        /// </summary>
        private IAuthorizationService _authorizationService;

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
            // Кодовая страница Windows-1251 (CSV тарировочных таблиц) есть в .NET только через этот провайдер.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

            _applicationService = new ApplicationService();

            bool isFirstInstance;
            // The mutex is requested as already owned. isFirstInstance is false when another
            // process holds this name, and then this thread does not own it.
            _applicationMutex = new Mutex(true, _applicationService.GetApplicationMutexName(), out isFirstInstance);
            if (!isFirstInstance)
            {
                // Null marks a second instance. OnExit checks it so this instance saves no
                // settings, closes no services and releases no mutex, since ReleaseMutex throws
                // for a mutex this thread does not own.
                _applicationMutex = null;
                Shutdown();
                return;
            }

            // Runs before anything below reads settings or directories from the application
            // service.
            _applicationService.Initialize();
            _applicationService.StartPerfomanceCounters();

            ILocalizationService localizationService = new LocalizationService();
            localizationService.SwitchLanguage(_applicationService.UserApplicationSettings.SelectedCultureString);

            ILogService logService = new LogService(_applicationService.TempDataDirectory);
            logService.StartClearingOldLogs();

            _deviceService = new DeviceService();

            var conditionalVisibilityService = new ConditionalVisibilityService();
            _authorizationService = new AuthorizationService(_deviceService, conditionalVisibilityService);

            IConfigurationService configurationService = new ConfigurationService(_deviceService);

            _updateService = new UpdateService(_deviceService, _applicationService, localizationService);

            IMailService mailService = new MailService(new CryptService(), Settings.Default.MailServerAddress,
                Settings.Default.MailServerPort, Settings.Default.MailSenderAddress);

            IDialogService dialogService = new DialogService(_applicationService, _updateService, mailService,
                _deviceService, _updateService.GetManualUpdater());

            // Both handlers below use _reportService, so they are subscribed only once it exists.
            // An exception thrown before this point is not reported.
            _reportService = new ReportService(dialogService, logService, mailService);
            DispatcherUnhandledException += OnDispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += OnDomainUnhandledException;

            var uiUpdateTimer = new UIUpdateTimer(_deviceService);
            var imeiTimer = new ImeiTimer(_deviceService);
            IValidationService validationService = new ValidationService();

            var mainWindow = new MainWindow();
            // Assigned before any dialog is opened, because DialogService uses
            // Application.Current.MainWindow as the owner of its windows and as the window it
            // never closes.
            MainWindow = mainWindow;

            IMetroDialogManager metroDialogManager = dialogService.CreateMetroDialogManager(mainWindow);

            // USB-адаптер слушает сообщения окна о подключении устройств: окно должно уже существовать.
            mainWindow.SourceInitialized += (sender, args) =>
                _deviceService.Initialize(HwndSource.FromHwnd(new WindowInteropHelper(mainWindow).Handle));

            var mainWindowViewModel = new MainWindowViewModel(_applicationService, dialogService, metroDialogManager,
                _deviceService, configurationService, _authorizationService, _updateService, uiUpdateTimer,
                validationService, logService, imeiTimer, conditionalVisibilityService);
            mainWindow.DataContext = mainWindowViewModel;
            // Closing is forwarded to the view model with a null command parameter.
            mainWindow.Closing += (sender, args) => mainWindowViewModel.OnClosingCommand.Execute(null);

            // Проверки обновлений запускаются после создания вью-моделей, подписанных на их результат.
            _updateService.GetConfiguratorUpdater().StartUpdateChecking();
            _updateService.GetManualUpdater().StartUpdateChecking();

            // Like the update checks, this runs only after the view models are built.
            _applicationService.NotifyUserSettingsLoaded();

            // Show creates the window handle and raises SourceInitialized, so the device service
            // is initialized here and not earlier.
            mainWindow.Show();
        }

        /// <summary>
        /// Завершение приложения: сохранение настроек и остановка сервисов.
        /// </summary>
        /// <param name="e">Параметры завершения.</param>
        protected override void OnExit(ExitEventArgs e)
        {
            // Only the first instance gets here with a mutex. Settings are saved first and
            // services closed, and the mutex is released last, so a new instance cannot start
            // until shutdown is done.
            if (_applicationMutex != null)
            {
                _applicationService.SaveUserSettings();
                _updateService.Close();
                _authorizationService.Close();
                _deviceService.Close();
                _applicationService.StopPerfomanceCounters();

                _applicationMutex.ReleaseMutex();
            }

            base.OnExit(e);
        }

        /// <summary>
        /// Необработанное исключение в потоке интерфейса: журнал и предложение отправить отчёт.
        /// </summary>
        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            _errorLogger.Fatal(e.Exception, "Необработанное исключение");
            // e.Handled stays false, so after the report the exception still ends the application.
            _reportService.SendCrashReport(e.Exception);
        }

        /// <summary>
        /// Необработанное исключение в другом потоке: журнал и предложение отправить отчёт.
        /// </summary>
        private void OnDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject need not be an Exception. Such an object is only logged, and no
            // report is sent.
            var exception = e.ExceptionObject as Exception;
            _errorLogger.Fatal(exception, "Необработанное исключение");
            if (exception != null)
            {
                // Invoke moves to the UI thread, because the report shows a window. It is
                // synchronous, so this thread waits there until the report is handled, since the
                // process ends once this handler returns.
                Dispatcher.Invoke(() => _reportService.SendCrashReport(exception));
            }
        }
    }
}
