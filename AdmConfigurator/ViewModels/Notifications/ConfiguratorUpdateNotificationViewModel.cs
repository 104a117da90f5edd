/*
 * Tracks whether a newer configurator version exists and lets the user open its changelog or
 * install it. The updater's availability event drives the state: it sets the actual version,
 * derives IsUpdateAvailable and may download the changelog through the provider that the updater
 * exposes. IsUpdateAvailable is broadcast through the default Messenger, and animation changes
 * arrive through it. UpdateConfigurator runs confirmation, progress dialog, download and hand-off
 * in that order. ShowChangeLog opens the downloaded changelog file.
 */
using System;
using System.Windows;
using System.Windows.Input;
using AdmConfigurator.MVVM;
using AdmConfigurator.MVVM.Dialogs;
using AdmConfigurator.Models.Application.Service;
using AdmConfigurator.Models.Update;
using AdmConfigurator.Models.Update.ChangeLog;
using AdmConfigurator.Models.Utilities;
using AdmConfigurator.Models.Update.Configurator;


using GalaSoft.MvvmLight.Messaging;
using MahApps.Metro.Controls.Dialogs;
using NLog;


using Peldevio.Localization.Properties;





namespace AdmConfigurator.ViewModels.Notifications
{
    /// <summary>
    ///     Класс представляет собой модель представления уведомления об обновлении конфигуратора
    /// </summary>
    internal class ConfiguratorUpdateNotificationViewModel : ViewModelBase
    {
        #region Fields

        private bool _isUpdateAvailable;

        /// <summary>
        /// Set once in the constructor from the application service and used as the baseline for
        /// comparison with the server version.
        /// </summary>
        private Version _currentCongiguratorVersion;

        /// <summary>
        /// Stays null until the updater raises its availability event; it also appears in the
        /// confirmation and progress dialog texts.
        /// </summary>
        private Version _actualConfiguratorVersion;

        private bool _isChangeLogDownloaded;

        /// <summary>
        /// Cleared while the changelog window is being shown, and set back afterwards, so the view
        /// can keep the changelog command from opening a second window.
        /// </summary>
        private bool _canOpenChangeLogView;

        private bool _isAnmiationEnabled;

        private ICommand _updateConfiguratorCommand;

        private ICommand _showChangeLogCommand;

        private readonly IDialogService _dialogService;

        private readonly IMetroDialogManager _metroDialogManager;

        private readonly IConfiguratorUpdater _configuratorUpdater;

        private readonly IChangeLogProvider _changeLogProvider;

        #endregion //Fields

        #region Text Properties

        /// <summary>
        /// Read once, when the type is initialised, and used as the title of every dialog in the
        /// update flow.
        /// </summary>
        private static readonly string ConfiguratorUpdateMessageHeader = Resources.Notification_ConfiguratorUpdate_DialogTitle;
        
        #endregion //Text Properties

        #region Properties

        public bool IsUpdateAvailable
        {
            get { return _isUpdateAvailable; }
            set
            {
                // Returning early means a message goes out only on a real change, so assigning the
                // same flag twice does not notify subscribers twice.
                if(_isUpdateAvailable == value)
                {
                    return;
                }

                _isUpdateAvailable = value;

                RaisePropertyChanged("IsUpdateAvailable");

                // The tuple tells recipients that the configurator, rather than another update
                // type, changed availability, along with the new flag.
                var message = new Tuple<UpdateType, bool>(UpdateType.Configurator, _isUpdateAvailable);
                Messenger.Default.Send(message, "UpdateIsAvailable");
            }
        }


        public Version CurrentCongiguratorVersion
        {
            get { return _currentCongiguratorVersion; }
            set
            {
                // Version overloads ==, so an equal version in a new instance is ignored and
                // raises no notification.
                if(value == _currentCongiguratorVersion)
                {
                    return;
                }

                _currentCongiguratorVersion = value;
                RaisePropertyChanged("CurrentCongiguratorVersion");
            }
        }


        public Version ActualConfiguratorVersion
        {
            get { return _actualConfiguratorVersion; }
            set
            {
                if(value == _actualConfiguratorVersion)
                {
                    return;
                }

                _actualConfiguratorVersion = value;
                RaisePropertyChanged("ActualConfiguratorVersion");
            }
        }


        public bool IsChangeLogDownloaded
        {
            get { return _isChangeLogDownloaded; }
            set
            {
                if(value == _isChangeLogDownloaded)
                {
                    return;
                }

                _isChangeLogDownloaded = value;
                RaisePropertyChanged("IsChangeLogDownloaded");
            }
        }

        
        public bool CanOpenChangeLogView
        {
            get { return _canOpenChangeLogView; }
            set
            {
                if(value == _canOpenChangeLogView)
                {
                    return;
                }

                _canOpenChangeLogView = value;
                RaisePropertyChanged("CanOpenChangeLogView");
            }
        }


        public bool IsAnmiationEnabled
        {
            get { return _isAnmiationEnabled; }
            set
            {
                if(value == _isAnmiationEnabled)
                {
                    return;
                }

                _isAnmiationEnabled = value;
                RaisePropertyChanged("IsAnmiationEnabled");
            }
        }

        #endregion //Properties

        #region Command Properties

        public ICommand UpdateConfiguratorCommand
        {
            get
            {
                // Created on first access and cached, so bindings always get the same command
                // instance; the command parameter is ignored.
                return _updateConfiguratorCommand ?? (_updateConfiguratorCommand = new RelayCommand(o =>
                {
                    UpdateConfigurator();
                }));
            }
        }


        public ICommand ShowChangeLogCommand
        {
            get
            {
                return _showChangeLogCommand ?? (_showChangeLogCommand = new RelayCommand(o =>
                {
                    ShowChangeLog();
                }));
            }
        }

        #endregion //Command Properties

        private readonly ILogger _errorLogger = LogManager.GetLogger("ErrorLogger");

        #region Constructors


        /// <summary>
        ///     Конструктор
        /// </summary>
        /// <param name="applicationService"></param>
        /// <param name="dialogService"></param>
        /// <param name="metroDialogManager"></param>
        /// <param name="configuratorUpdater"></param>
        public ConfiguratorUpdateNotificationViewModel(IApplicationService applicationService, IDialogService dialogService,
                                                       IMetroDialogManager metroDialogManager, IConfiguratorUpdater configuratorUpdater)
        {
            _dialogService = dialogService;
            _metroDialogManager = metroDialogManager;
            _configuratorUpdater = configuratorUpdater;

            // The updater now holds a reference to this view model through the handler, which
            // fires whenever the updater reports an available version.
            _configuratorUpdater.ConfiguratorUpdateIsAvailable += OnConfiguratorUpdateIsAvailable;

            // The same provider instance the updater uses, so the changelog path read here matches
            // the file it downloads.
            _changeLogProvider = _configuratorUpdater.ChangeLogProvider;

            // The field is already null, so this assignment and the false flags below hit the
            // equality check and raise nothing; in particular, no availability message is sent at
            // construction.
            ActualConfiguratorVersion = null;
            CurrentCongiguratorVersion = applicationService.ShortApplicationVersion;
            IsAnmiationEnabled = applicationService.IsAnimationEnabled;

            IsUpdateAvailable = false;
            IsChangeLogDownloaded = false;
            // Starts enabled so the changelog command is usable before any download has happened.
            CanOpenChangeLogView = true;

            // The token restricts this handler to messages sent with the same token and a bool
            // payload.
            Messenger.Default.Register<bool>(this, "AnimationSettingChanged", OnAnimationSettingsChanged);
        }


        #endregion //Constructors


        #region Event Handlers


        /// <summary>
        ///     Обработчик события о доступности обновления конфигуратора
        /// </summary>
        /// <param name="sender">Объект рассылающий сообщение</param>
        /// <param name="configuratorUpdateAvailableArgs">Аргументы события обновления конфигуратора</param>
        private async void OnConfiguratorUpdateIsAvailable(object sender, ConfiguratorUpdateAvailableArgs configuratorUpdateAvailableArgs)
        {
            ActualConfiguratorVersion = configuratorUpdateAvailableArgs.ActualConfiguratorVersion;
            // Uses Version ordering: an actual 2.1 against a current 2.0 gives true, while an
            // equal 2.0 gives false, and the setter then broadcasts only if the flag changed.
            IsUpdateAvailable = ActualConfiguratorVersion > CurrentCongiguratorVersion;

            // Downloads when there is a newer version, or when no local changelog file exists;
            // with no update and an existing file, that file is reused and IsChangeLogDownloaded
            // keeps its previous value.
            if(IsUpdateAvailable || !FileHelper.CheckFileAvailable(_changeLogProvider.ChangeLogDownloadFilePath))
            {
                IsChangeLogDownloaded = await _changeLogProvider.DownloadChangelogAsync();

                if(!IsChangeLogDownloaded)
                {
                    // A failed download is only logged; the flag stays false and the update flow
                    // itself is not blocked.
                    _errorLogger.Warn("Не удалось получить ченжлог конфигуратора с сервера");
                }
            }
        }


        /// <summary>
        ///     Метод обработки изменения значения состояния анимации в настройках приложения
        /// </summary>
        /// <param name="isAnimationEnabled"></param>
        private void OnAnimationSettingsChanged(bool isAnimationEnabled)
        {
            IsAnmiationEnabled = isAnimationEnabled;
        }

        #endregion //Event Handlers


        #region Command Methods

        /// <summary>
        ///     Метод открытия и обновления конфигуратора
        /// </summary>
        private async void UpdateConfigurator()
        {
            // Produces the resource text followed by the version and a question mark, for example
            // "<text> 2.1?".
            string message = string.Format("{0} {1}?", Resources.Notification_ConfiguratorUpdateConfirmation_Message, ActualConfiguratorVersion);

            MessageDialogResult confirmationResult = await _metroDialogManager.ShowMessageDialogAsync(ConfiguratorUpdateMessageHeader, message,
                                                                                                          MessageBoxButton.YesNo);
            // Any result other than Affirmative ends the method before any message is sent or any
            // dialog is opened.
            if(confirmationResult != MessageDialogResult.Affirmative)
            {
                return;
            }

            // Sent only after the user confirms, so declining leaves recipients of this token
            // untouched.
            Messenger.Default.Send<bool?>(false, "ChangeNotificationFlyoutState");

            message = string.Format("{0} {1}...", Resources.Notification_ConfiguratorUpdate_DownloadingProgress_Message, ActualConfiguratorVersion);
            ProgressDialogController progressDialogController = await _metroDialogManager.ShowProgressDialogAsync(ConfiguratorUpdateMessageHeader, message,
                                                                                                                  false);
            // Indeterminate because the download call reports no progress, only its final result.
            progressDialogController.SetIndeterminate();

            string configuratorDownloadResult = await _configuratorUpdater.DownloadActualConfiguratorAsync();

            // Awaited before the branch, so the progress dialog is gone both before the hand-off
            // and before an error dialog appears.
            await progressDialogController.CloseSafeAsync();

            // A null result is treated as a failed download; any other string is passed on
            // unchanged to the updater.
            if(configuratorDownloadResult != null)
            {
                _configuratorUpdater.UpdateConfigurator(configuratorDownloadResult);
            }
            else
            {
                await _metroDialogManager.ShowMessageDialogAsync(ConfiguratorUpdateMessageHeader, Resources.Notification_ConfiguratorUpdate_DownloadError_Message,
                                                                 MessageBoxButton.OK);
            }
        }


        /// <summary>
        ///     Метод открытия файла ченжлога конфигуратора
        /// </summary>
        private async void ShowChangeLog()
        {
            var isError = false;
            // The flag records the failure so that the error dialog is shown only after the
            // finally block has re-enabled the command.
            try
            {

                // Disabled before the await so that repeated clicks during the window's lifetime
                // do not open it again.
                CanOpenChangeLogView = false;

                await _dialogService.ShowChangeLogWindowAsync(UpdateType.Configurator, _changeLogProvider.ChangeLogDownloadFilePath);
            }
            catch(Exception ex)
            {
                _errorLogger.Error(ex, "Ошибка при открытии файла ченжлога из уведомления конфигуратора");
                isError = true;
            }
            finally
            {
                // Runs on both success and failure, so the command cannot stay disabled after an
                // exception.
                CanOpenChangeLogView = true;
            }

            if(isError)
            {
                // Shown only when opening the window threw; the exception has already been logged
                // with its details.
                await _metroDialogManager.ShowMessageDialogAsync(Resources.ApplicationSettings_ChangeLog_DialogHeader,
                                                                 Resources.ApplicationSettings_ChangeLog_Exception_Message, MessageBoxButton.OK);
            }
        }


        #endregion //Command Methods
    }
}
