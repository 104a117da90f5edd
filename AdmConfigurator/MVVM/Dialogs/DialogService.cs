/*
 * Builds and shows the application's secondary windows and hands out per-window dialog managers.
 * Each Show…Async method creates a view and wires a view model to it, passing along the services
 * taken in the constructor and, where needed, a MetroDialogManager bound to that same view. It
 * then opens the view non-modally through ShowStandaloneMetroWindow, whose returned task completes
 * when the window closes. The animation flag is shared state: it is read from the application
 * service at construction, updated through the "AnimationSettingChanged" message, and copied into
 * each new window and dialog manager when they are created.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using AdmConfigurator.Models.Application.Service;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Mail;
using AdmConfigurator.Models.Update;
using AdmConfigurator.Models.Update.Configurator;
using AdmConfigurator.Models.Update.Manual;
using AdmConfigurator.Models.Update.Service;
using AdmConfigurator.Models.Update.ChangeLog;
using AdmConfigurator.ViewModels;
using AdmConfigurator.ViewModels.ApplicationInformation;
using AdmConfigurator.ViewModels.ApplicationSettings;
using AdmConfigurator.ViewModels.ChangeLog;
using AdmConfigurator.ViewModels.CrashReport;
using AdmConfigurator.ViewModels.Feedback;
using AdmConfigurator.ViewModels.Help;
using AdmConfigurator.ViewModels.License;
using AdmConfigurator.Views.ApplicationInformation;
using AdmConfigurator.Views.ApplicationSettings;
using AdmConfigurator.Views.ChangeLog;
using AdmConfigurator.Views.CrashReport;
using AdmConfigurator.Views.Feedback;
using AdmConfigurator.Views.Help;
using AdmConfigurator.Views.Licencse;
using MahApps.Metro.Controls;
using GalaSoft.MvvmLight.Messaging;
using MahApps.Metro.Controls.Dialogs;

namespace AdmConfigurator.MVVM.Dialogs
{
    internal class DialogService : IDialogService
    {
        #region Fields

        /// <summary>
        /// Current animation setting; it is read when a window or dialog manager is created, so a
        /// change affects only windows opened afterwards.
        /// </summary>
        private bool _isAnimationEnabled;
        /// <summary>
        /// Passed to every dialog manager as the fallback start folder for its file dialogs.
        /// </summary>
        private readonly string _localApplicationDataDirectory;

        private readonly IApplicationService _applicationService;
        private readonly IMailService _mailService;
        /// <summary>
        /// Created once in the constructor and reused by every settings window, so settings state
        /// persists between openings of that window.
        /// </summary>
        private readonly ApplicationSettingsWindowViewModel _applicationSettingsWindowViewModel;

        private readonly IDeviceService _deviceService;
        private readonly IManualUpdater _manualUpdater;
        private readonly IChangeLogProvider _configuratorChangeLogProvider;

        #endregion
        #region .ctor

        /// <summary>
        /// updateService is used only here, to obtain the configurator change-log provider that is
        /// later handed to the information window.
        /// </summary>
        public DialogService(IApplicationService applicationService, IUpdateService updateService, IMailService mailService, 
            IDeviceService deviceService, IManualUpdater manualUpdater)
        {
            _applicationService = applicationService;
            _mailService = mailService;
            _deviceService = deviceService;
            _manualUpdater = manualUpdater;

            _isAnimationEnabled = applicationService.IsAnimationEnabled;
            _localApplicationDataDirectory = applicationService.ApplicationLocalDirectory;

            IConfiguratorUpdater configuratorUpdater = updateService.GetConfiguratorUpdater();
            _configuratorChangeLogProvider = configuratorUpdater.ChangeLogProvider;

            // Built here rather than per call, so ShowApplicationSettingsAsync always shows the
            // same instance; it receives this service so it can open further dialogs itself.
            _applicationSettingsWindowViewModel = new ApplicationSettingsWindowViewModel(this, _deviceService);

            // Keeps _isAnimationEnabled in step with the settings message, so later windows pick
            // up the new value.
            Messenger.Default.Register<bool>(this, "AnimationSettingChanged", OnAnimationSettingsChanged);
        }
        #endregion
        #region Implementation of IDialogService

        public IMetroDialogManager CreateMetroDialogManager(MetroWindow window)
        {
            // Each call returns a new manager bound to the given window, taking the animation flag
            // as it is at this moment.
            return new MetroDialogManager(window, _isAnimationEnabled, _localApplicationDataDirectory);
        }

        public void ShowCrashReportSendingDialog(CrashReportWindowViewModel crashReportDialogViewModel)
        {
            CrashReportWindow crashReportWindow = new CrashReportWindow
            {
                WindowTransitionsEnabled = _isAnimationEnabled,
                DataContext = crashReportDialogViewModel
            };
            // Unlike the other windows, this one is modal: ShowDialog blocks until the crash
            // report window closes, and no owner is set.
            crashReportWindow.ShowDialog();
        }

        public Task ShowFeedbackSendingDialogAsync(string attachFilePath = null, bool canSendEmptyMessages = false)
        {
            var view = new FeedbackWindowView();
            // The manager is bound to the feedback view itself, so its message boxes and file
            // dialogs appear over that window rather than the main one.
            var dialogManager = CreateMetroDialogManager(view);
            var viewModel = new FeedbackWindowViewModel(this, dialogManager, _mailService
                , attachFilePath, canSendEmptyMessages);

            // The returned task completes when the feedback window closes, not when a message is
            // sent.
            return ShowStandaloneMetroWindow(view, viewModel);
        }

        public Task ShowApplicationSettingsAsync()
        {
            var view = new ApplicationSettingsWindowView();
            return ShowStandaloneMetroWindow(view, _applicationSettingsWindowViewModel);
        }

        public Task ShowChangeLogWindowAsync(UpdateType updateType, string changeLogFilePath)
        {
            var view = new ChangeLogWindowView();
            // The change-log view model also receives the animation flag directly, in addition to
            // its dialog manager.
            var viewModel = new ChangeLogWindowViewModel(CreateMetroDialogManager(view), updateType,
                changeLogFilePath, _isAnimationEnabled);
            return ShowStandaloneMetroWindow(view, viewModel);
        }

        public Task ShowHelpWindowAsync()
        {
            var view = new HelpWindowView();
            var dialogManager = CreateMetroDialogManager(view);
            var viewModel = new HelpWindowViewModel(_deviceService, _applicationService, dialogManager,
                _manualUpdater);
            
            return ShowStandaloneMetroWindow(view, viewModel);
        }

        public Task ShowApplicationInformationWindowAsync()
        {
            var view = new ApplicationInformationWindowView();
            var dialogManager = CreateMetroDialogManager(view);
            var viewModel = new ApplicationInformationViewModel(_applicationService, this, dialogManager, _configuratorChangeLogProvider);

            return ShowStandaloneMetroWindow(view, viewModel);
        }

        public Task<bool> ShowLicenceWindow()
        {
            var view = new LicenseWindowView();
            var viewModel = new LicenceWindowViewModel(this, _applicationService);

            // Uses the generic overload, so the task yields the view model's window result once
            // the license window closes; the view model must implement
            // IWindowResultProvider<bool>.
            return ShowStandaloneMetroWindow<bool>(view, viewModel);
        }

        public void CloseActiveWindow()
        {
            // Does nothing when no window is found.
            var activeWindow = GetActiveWindow();
            if (activeWindow != null)
            {
                activeWindow.Close();
            }
        }

        #endregion

        private Window GetActiveWindow()
        {
            // Prefers the window that currently has focus, which may be the main window itself.
            // When no window is active, it falls back to the last listed window other than the
            // main window, and it returns null when only an inactive main window is open.
            return Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive)
                ?? Application.Current.Windows.OfType<Window>().LastOrDefault(x => x != Application.Current.MainWindow);
        }

        /// <summary>
        /// Создает не модальное Metro-окно и устанавливает его модель представления 
        /// в качестве его DataContext
        /// </summary>
        private Task ShowStandaloneMetroWindow(MetroWindow window, ViewModelBase viewModel)
        {
            // Owner set to the main window keeps this window in front of it and closes it along
            // with the main window, while both stay usable.
            window.WindowTransitionsEnabled = _isAnimationEnabled;
            window.DataContext = viewModel;
            window.Owner = Application.Current.MainWindow;

            // Turns the Closed event into an awaitable task; its object result is always null and
            // only signals the close.
            var windowClosingWaitTask = new TaskCompletionSource<object>();

            window.Closed += (sender, args) =>
            {
                windowClosingWaitTask.SetResult(null);
            };
            // Show returns immediately, so callers await the returned task to learn when the user
            // has closed the window.
            window.Show();
            return windowClosingWaitTask.Task;
        }

        /// <summary>
        /// Создает не модальное Metro-окно и устанавливает его модель представления 
        /// в качестве его DataContext
        /// </summary>
        private Task<TResult> ShowStandaloneMetroWindow<TResult>(MetroWindow window, ViewModelBase viewModel)
        {
            window.WindowTransitionsEnabled = _isAnimationEnabled;
            window.DataContext = viewModel;
            window.Owner = Application.Current.MainWindow;

            var windowClosingWaitTask = new TaskCompletionSource<TResult>();

            window.Closed += (sender, args) =>
            {
                // The result is read only after the window has closed, so the view model must
                // already hold its final answer at that point.
                var resultProvider = viewModel as IWindowResultProvider<TResult>;
                if (resultProvider == null)
                {
                    // Raised from inside the Closed handler, so it surfaces on the UI thread and
                    // the returned task never completes.
                    throw new InvalidOperationException("Окно не может вернуть результат, т.к. его DataContext "
                        + "не поддерживает данный функционал");
                }
                var result = resultProvider.GetWindowResult();
                windowClosingWaitTask.SetResult(result);
            };
            window.Show();
            return windowClosingWaitTask.Task;
        }
        #region Обработка MvvmLight сообщений
        private void OnAnimationSettingsChanged(bool isAnimationEnabled)
        {
            // Only affects windows and managers created after this point; windows that are already
            // open keep their transition setting.
            _isAnimationEnabled = isAnimationEnabled;
        }
        #endregion
    }
}
