/*
 * Manages the firmware-update notification. It compares the firmware version installed on the
 * connected device with the latest version reported by the firmware updater, and exposes whether
 * an update may be offered. Three inputs drive IsUpdateAvailable: the updater's
 * FirmwareUpdateIsAvailable event, device identification messages and authorization messages. The
 * flag is true only when the user is authorized and the reported version is higher, and every
 * change to it is broadcast by message. Confirming an update either starts a remote GPRS update
 * through the device service or asks other components by message to run a USB update. The
 * changelog is downloaded when needed and opened in a dialog window.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using AdmConfigurator.Models.Application.Service;
using AdmConfigurator.Models.Authorization;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Device.Core.Adapter;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.Models.Update;
using AdmConfigurator.Models.Update.ChangeLog;
using AdmConfigurator.Models.Update.Firmware;
using AdmConfigurator.Models.Utilities;
using AdmConfigurator.MVVM;
using AdmConfigurator.MVVM.Dialogs;
using GalaSoft.MvvmLight.Messaging;
using NLog;
using Peldevio.Localization.Properties;
using MahApps.Metro.Controls.Dialogs;

namespace AdmConfigurator.ViewModels.Notifications
{
    internal class FirmwareUpdateNotificationViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Named logger that records changelog download failures and errors when opening the
        /// changelog.
        /// </summary>
        private readonly ILogger _errorLogger = LogManager.GetLogger("ErrorLogger");

        /// <summary>
        /// Backing field of IsUpdateAvailable. Writing through the property also sends the
        /// "UpdateIsAvailable" message, while writing the field directly does not.
        /// </summary>
        private bool _isUpdateAvailable;
        /// <summary>
        /// Firmware version of the connected device, taken from identification data. The updater's
        /// reported version is compared against it.
        /// </summary>
        private uint _currentFirmwareVersion;
        /// <summary>
        /// Latest version from the updater event. It is reset to 0 on every non-null device
        /// identification, so no update shows until the updater reports again.
        /// </summary>
        private uint _actualFirmwareVersion;
        private bool _isChangeLogDownloaded;
        private bool _canOpenChangeLogView;
        private bool _isAnmiationEnabled;
        /// <summary>
        /// Selects the confirmation text in UpdateFirmwareUsb. It stays NotSelected until the first
        /// identification message arrives, and in that state UpdateFirmwareUsb throws.
        /// </summary>
        private AdapterType _selectedAdapterType;
        private ICommand _updateFirmwareUsbCommand;
        private ICommand _showChangeLogCommand;
        private readonly IFirmwareUpdater _firmwareUpdater;
        private readonly IChangeLogProvider _changeLogProvider;
        private readonly IDialogService _dialogService;
        private readonly IMetroDialogManager _metroDialogManager;
        private readonly IFeatureMap _featureMap;
        private readonly IDeviceService _deviceService;
        /// <summary>
        /// Starts false and changes only on authorization messages. It gates IsUpdateAvailable in
        /// both the updater handler and the authorization handler.
        /// </summary>
        private bool _isAuthorized;
        #endregion


        #region Public Members

        public bool IsUpdateAvailable
        {
            get { return _isUpdateAvailable; }
            set
            {
                // The guard means the message below goes out only on a real change, not on every
                // assignment.
                if (_isUpdateAvailable == value)
                {
                    return;
                }
                _isUpdateAvailable = value;
                RaisePropertyChanged("IsUpdateAvailable");
                // Other listeners get a (Firmware, new value) pair under the "UpdateIsAvailable"
                // token, so they can tell which update kind changed state.
                var currentState = new Tuple<UpdateType, bool>(UpdateType.Firmware, _isUpdateAvailable);
                Messenger.Default.Send(currentState, "UpdateIsAvailable");
            }
        }

        public uint CurrentFirmwareVersion
        {
            get { return _currentFirmwareVersion; }
            set
            {
                if (value == _currentFirmwareVersion)
                {
                    return;
                }
                _currentFirmwareVersion = value;
                RaisePropertyChanged("CurrentFirmwareVersion");
            }
        }

        public uint ActualFirmwareVersion
        {
            get { return _actualFirmwareVersion; }
            set
            {
                if (value == _actualFirmwareVersion)
                {
                    return;
                }
                _actualFirmwareVersion = value;
                RaisePropertyChanged("ActualFirmwareVersion");
            }
        }

        public bool IsChangeLogDownloaded
        {
            get { return _isChangeLogDownloaded; }
            set
            {
                if (value == _isChangeLogDownloaded)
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
                if (value == _canOpenChangeLogView)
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
                if (value == _isAnmiationEnabled)
                {
                    return;
                }
                _isAnmiationEnabled = value;
                RaisePropertyChanged("IsAnmiationEnabled");
            }
        }

        public AdapterType SelectedAdapterType
        {
            get { return _selectedAdapterType; }
            set
            {
                if (value == _selectedAdapterType)
                {
                    return;
                }
                _selectedAdapterType = value;
                RaisePropertyChanged("SelectedAdapterType");
            }
        }
        
        public ICommand UpdateFirmwareUsbCommand
        {
            // Created on first access and then reused, so bindings always get the same command
            // instance.
            get { return _updateFirmwareUsbCommand ?? (_updateFirmwareUsbCommand = new RelayCommand(o => { UpdateFirmwareUsb(); })); }
        }

        public ICommand ShowChangeLogCommand
        {
            get { return _showChangeLogCommand ?? (_showChangeLogCommand = new RelayCommand(o => { ShowChangeLog(); })); }
        }
        #endregion


        #region Constructor

        public FirmwareUpdateNotificationViewModel(IFirmwareUpdater firmwareUpdater, IDialogService dialogService,  IApplicationService applicationService,  IMetroDialogManager metroDialogManager, IDeviceService deviceService)
        {
            _metroDialogManager = metroDialogManager;
            _dialogService = dialogService;
            _firmwareUpdater = firmwareUpdater;
            // From here on, the handler may run whenever the updater raises the event, independent
            // of the messages registered below.
            _firmwareUpdater.FirmwareUpdateIsAvailable += OnFirmwareUpdateIsAvailable;
            _changeLogProvider = _firmwareUpdater.ChangeLogProvider;
            _deviceService = deviceService;
            _featureMap = deviceService.GetFeatureMap();
            _isAuthorized = false;
            // Initial values go through the setters and raise change notifications.
            // IsUpdateAvailable is not set here, so construction sends no availability message.
            IsChangeLogDownloaded = false;
            CanOpenChangeLogView = true;
            IsAnmiationEnabled = applicationService.IsAnimationEnabled;
            SelectedAdapterType = AdapterType.NotSelected;
            Messenger.Default.Register<DeviceIdentificationData>(this, "DeviceIdentificationUpdated", OnDeviceIdentificationUpdated);
            // The true argument also delivers messages whose runtime type implements the
            // interface, not only that exact type.
            Messenger.Default.Register<IAuthorizationStatusChangedMessage>(this, "AuthorizationStatusChanged", true, OnAuthorizationStatusChanged);
            Messenger.Default.Register<bool>(this, "AnimationSettingChanged", OnAnimationSettingsChanged);

        }
        
        private async void OnFirmwareUpdateIsAvailable(object sender, FirmwareUpdateAvailableArgs firmwareUpdateAvailableArgs)
        {
            // Worked example: installed 5 and reported 7 gives updateAvailable true. If the user
            // is not authorized, IsUpdateAvailable stays false, but the stored 7 lets a later
            // authorization message turn it on.
            ActualFirmwareVersion = firmwareUpdateAvailableArgs.ActualFirmwareVersion;
            var updateAvailable = (ActualFirmwareVersion > CurrentFirmwareVersion);
            IsUpdateAvailable = _isAuthorized && updateAvailable;
            // The changelog is fetched when a newer version exists, so the file matches it, or
            // when no file is present at the download path, so a missing file is restored.
            if ((updateAvailable) || (!FileHelper.CheckFileAvailable(_changeLogProvider.ChangeLogDownloadFilePath)))
            {
                // The download result becomes the flag. A failure leaves it false and is logged
                // only as a warning, with no user-facing message.
                IsChangeLogDownloaded = await _changeLogProvider.DownloadChangelogAsync();
                if (!IsChangeLogDownloaded)
                {
                    _errorLogger.Warn("Не удалось получить ченжлог прошивки с сервера");
                }
            }
        }

        /// <summary>
        /// A new identification clears any earlier comparison, because the reported version may not
        /// apply to this device. Null data skips that reset, but the adapter type is still
        /// refreshed.
        /// </summary>
        private void OnDeviceIdentificationUpdated(DeviceIdentificationData deviceIdentificationData)
        {
            if (deviceIdentificationData != null)
            {
                IsUpdateAvailable = false;
                ActualFirmwareVersion = 0;
                CurrentFirmwareVersion = deviceIdentificationData.FirmwareVersion;
            }

            if (_deviceService.IsRemoteConfiguration)
            {
                SelectedAdapterType = AdapterType.Remote;
            }
            else
            {
              // Any local adapter other than Bluetooth is treated as USB for the confirmation
              // text.
              SelectedAdapterType = _deviceService.GetActiveAdapterType() == AdapterType.Bluetooth ? AdapterType.Bluetooth : AdapterType.Usb;                 
            }
        }

        /// <summary>
        /// On authorization, the flag is only raised, and only when the stored versions already
        /// show a newer firmware. Losing authorization always clears it.
        /// </summary>
        private void OnAuthorizationStatusChanged(IAuthorizationStatusChangedMessage message)
        {
            _isAuthorized = message.IsAuthorized;
            if (_isAuthorized)
            {
                if (ActualFirmwareVersion > CurrentFirmwareVersion)
                {
                    IsUpdateAvailable = true;
                }
            }
            else
            {                
                IsUpdateAvailable = false;
            }
        }    
        #endregion


        #region Private Members

        private void OnAnimationSettingsChanged(bool isAnimationEnabled)
        {
            IsAnmiationEnabled = isAnimationEnabled;
        }

        private async void UpdateFirmwareUsb()
        {
            // The global warning and the adapter-specific template are combined into one text in
            // the form "warning. template".
            var warning = ApplicationGlobalSettings.FirmwareUpdateWarning;
            string messageTemplate;
            switch (SelectedAdapterType)
            {
                case AdapterType.Usb:
                    messageTemplate = Resources.Notification_FirmwareUsbUpdateConfirmation_Message;
                    break;
                case AdapterType.Bluetooth:
                    messageTemplate = Resources.Notification_FirmwareBluetoothUpdateConfirmation_Message;
                    break;
                case AdapterType.Remote:
                    messageTemplate = Resources.Notification_FirmwareGprsUpdate_Confirmation_Message;
                    break;
                // NotSelected, or any other value, reaches this branch and throws
                // ArgumentOutOfRangeException before any dialog is shown.
                default:
                    throw new ArgumentOutOfRangeException(string.Format("FW Update. Unknown adapter type: {0}", SelectedAdapterType));
            }
            var message = string.Format("{0}. {1}",warning, messageTemplate);
            var dialogResult = await _metroDialogManager.ShowMessageDialogAsync(Resources.Notification_FirmwareUpdate_DialogTitle, message, MessageBoxButton.YesNo);

            // Only an affirmative answer proceeds. Declining leaves all state unchanged.
            if (dialogResult.HasFlag(MessageDialogResult.Affirmative))
            {
                // This branch is chosen from the device service's live remote flag, not from
                // SelectedAdapterType.
                if (_deviceService.IsRemoteConfiguration)
                {
                    await StartGprsFirmwareUpdate();
                    return;
                }

                // The notification flyout is closed first. The USB update itself is then requested
                // by a payload-free message, and this view model does not run it.
                Messenger.Default.Send<bool?>(false, "ChangeNotificationFlyoutState");
                Messenger.Default.Send<object>(null, "UpdateFirmwareToActualByUsb");
            }
        }

        /// <summary>
        /// While the device service sends the update key, an indeterminate progress dialog is
        /// shown. The dialog is closed before either outcome, so the failure message never appears
        /// on top of it.
        /// </summary>
        private async Task StartGprsFirmwareUpdate()
        {
            var title = Resources.Notification_FirmwareUpdate_DialogTitle;            var firmwareUpdateStartMessage = Resources.Notification_FirmwareGprsUpdateStart_Message;
            var progressDialogController = await _metroDialogManager.ShowProgressDialogAsync(title, firmwareUpdateStartMessage, false);
            progressDialogController.SetIndeterminate();

            // Send GSM firmware update key to the device
            var isFirmwareUpdateKeySent = await _deviceService.StartGprsFirmwareUpdateAsync();

            await progressDialogController.CloseSafeAsync();

            // On success, the device is asked to disconnect. On failure, the user sees a
            // start-failure message and the connection is left as it was.
            if (isFirmwareUpdateKeySent)
            {
                // Request device disconnect.
                _deviceService.RequestDeviceDisconnect(false);
            }
            else
            {
                // Show message about remote firmware update start fail.
                var firmwareUpdateStartFailMessage = Resources.Notification_FirmwareGprsUpdate_StartFail_Message;
                await _metroDialogManager.ShowMessageDialogAsync(title, firmwareUpdateStartFailMessage, MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Opens the downloaded changelog file in a window. CanOpenChangeLogView is false while the
        /// window call is pending and is restored in finally whether or not it throws.
        /// </summary>
        private async void ShowChangeLog()
        {
            var isOpenChangeLogError = false;
            try
            {
                CanOpenChangeLogView = false;
                await _dialogService.ShowChangeLogWindowAsync(UpdateType.Firmware, _changeLogProvider.ChangeLogDownloadFilePath);
            }
            catch (Exception exception)
            {
                _errorLogger.Error(exception, "Ошибка при открытии файла ченжлога из уведомления прошивки");
                isOpenChangeLogError = true;
            }
            finally
            {
                CanOpenChangeLogView = true;
            }

            // The error dialog is shown only after the flag is restored, so the view can offer the
            // changelog again.
            if (isOpenChangeLogError)
            {
                await _metroDialogManager.ShowMessageDialogAsync(Resources.ApplicationSettings_ChangeLog_DialogHeader, Resources.ApplicationSettings_ChangeLog_Exception_Message, MessageBoxButton.OK);
            }
        }
        #endregion
    }
}
