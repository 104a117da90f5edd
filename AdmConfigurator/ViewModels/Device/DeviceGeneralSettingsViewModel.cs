/*
 * Backs the general device settings page. When messenger tokens announce configuration loading and
 * saving, it copies the device name and functioning mode between an IConfiguration and bindable
 * properties, plus the USB-power and power-button flags when the device supports power management.
 * It also runs password change and removal: it reads the two PasswordBox controls passed as a
 * command parameter, asks for the current password in a dialog, and authorizes and changes it
 * through IAuthorizationService behind a progress dialog. The device-mode balloon tooltip is
 * driven by a user setting that is loaded and saved with the user application settings. Device
 * connect and disconnect events keep a flag that decides whether result dialogs appear, and
 * CleanUp detaches the service event handlers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Security;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using GalaSoft.MvvmLight.Messaging;

using MahApps.Metro.Controls.Dialogs;

using Peldevio.Localization.Properties;

using AdmConfigurator.MVVM;
using AdmConfigurator.MVVM.Dialogs;
using AdmConfigurator.ViewModels;

using AdmConfigurator.Models;
using AdmConfigurator.Models.Application;
using AdmConfigurator.Models.Application.Service;
using AdmConfigurator.Models.Authorization;
using AdmConfigurator.Models.Authorization.Service;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Core;
using AdmConfigurator.Models.Device.Features;

using Peldevio.UI.Controls;

namespace AdmConfigurator.ViewModels.Device
{
    internal class DeviceGeneralSettingsViewModel : ViewModelBase
    {
        #region Fields

        private string _deviceName;
        private DeviceFunctioningMode _selecteDeviceFunctioningMode;
        private ObservableCollection<DeviceFunctioningMode> _availableDeviceFunctioningMode;
        private bool _isUsbPowerEnabled;
        private bool _isButtonPowerOffProhibited;
        private bool _needOldPassword;
        private bool _needShowDeviceModeToolTip;
        private string _passwordInformationTooltip;
        private bool _isDeviceModeBalloonToolTipOpen;

        private ICommand _changePasswordCommand;
        private ICommand _removePasswordCommand;

        private ICommand _closeToolTipCommand;
        private ICommand _needShowDeviceModeToolTipChangedByUserCommand;

        private readonly IDeviceService _deviceService;
        private readonly IMetroDialogManager _metroDialogManager;
        private readonly IAuthorizationService _authorizationService;
        private readonly IApplicationService _applicationService;
        private readonly IConfigurationService _configurationService;
        /// <summary>
        /// The services come from the constructor. _featureMap is taken once from the device
        /// service there, so every feature check in the handlers below uses that same map.
        /// </summary>
        private readonly IFeatureMap _featureMap;

        /// <summary>
        /// Holds the mode last known to be on the device. It is set from read configurations and
        /// after each write, then compared with the written mode to decide whether a reset request
        /// is sent. It is only updated when the feature map has DeviceModeConfiguration.
        /// </summary>
        private DeviceFunctioningMode _previousDeviceFunctioningMode;

        /// <summary>
        /// Records whether the one-time notice shown after the user turns off the device-mode
        /// tooltip has already appeared. It is loaded from and saved to the user application
        /// settings.
        /// </summary>
        private bool _resetAllToolTipsMessageWasShown;
        /// <summary>
        /// Latch flags set in the IsDeviceModeBalloonToolTipOpen setter and cleared by
        /// ResetDeviceModeBalloonToolTipOpenConditions. Once both are true, the next close of the
        /// balloon turns the tooltip off.
        /// </summary>
        private bool _wasBalloonToolTipShownForBeaconMode;
        private bool _wasBalloonToolTipShownForTrackerMode;

        /// <summary>
        /// The persisted choice of whether the device-mode tooltip should show.
        /// NeedShowDeviceModeToolTip is the bound value, and it is set from this field in
        /// OnAllToolTipsReset and OnDevicePrepared.
        /// </summary>
        private bool _needShowToolTipsUserSetting;

        /// <summary>
        /// Written only by the device service events. When it is false, ChangePasswordInternal
        /// shows no result dialog and sends no configuration read request.
        /// </summary>
        private bool _isDeviceConnected;

        /// <summary>
        /// Cached on the first password command and reused afterwards. ClearPassword does nothing
        /// to them until they are set.
        /// </summary>
        private PasswordBox _newPasswordBox;
        private PasswordBox _confirmedPasswordBox;

        #endregion

        #region Properties

        [NotifyConfigurationChanged] //Вс - имя устройства
        public string DeviceName
        {
            get { return _deviceName; }
            set
            {
                if (_deviceName == value) { return; }
                _deviceName = value;
                RaisePropertyChanged();
            }
        }

        [NotifyConfigurationChanged] //Вс -  режим работы устрйства (читатель)
        public DeviceFunctioningMode SelecteDeviceFunctioningMode
        {
            get { return _selecteDeviceFunctioningMode; }
            set
            {
                if (_selecteDeviceFunctioningMode == value) { return; }

                _selecteDeviceFunctioningMode = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<DeviceFunctioningMode> AvailableDeviceFunctioningMode //доступные режимы работы устройства (читатели)
        {
            get { return _availableDeviceFunctioningMode; }
            set
            {
                if (_availableDeviceFunctioningMode == value) { return; }
                _availableDeviceFunctioningMode = value;
                RaisePropertyChanged();
            }
        }

        [NotifyConfigurationChanged] // вкл/выкл usb в качестве источника питания
        public bool IsUsbPowerEnabled
        {
            get { return _isUsbPowerEnabled; }
            set
            {
                if (value == _isUsbPowerEnabled) { return; }
                _isUsbPowerEnabled = value;
                RaisePropertyChanged();
            }
        }

        [NotifyConfigurationChanged] //вкл/выкл кнопка запрета выключения устройства
        public bool IsButtonPowerOffProhibited
        {
            get { return _isButtonPowerOffProhibited; }
            set
            {
                if (value == _isButtonPowerOffProhibited) { return; }
                _isButtonPowerOffProhibited = value;
                RaisePropertyChanged();
            }
        }

        public bool NeedOldPassword
        {
            get { return _needOldPassword; }
            set
            {
                if (_needOldPassword == value) { return; }
                _needOldPassword = value;
                RaisePropertyChanged();
            }
        }

        public bool NeedShowDeviceModeToolTip
        {
            get { return _needShowDeviceModeToolTip; }
            set
            {
                if (value == _needShowDeviceModeToolTip) { return; }
                _needShowDeviceModeToolTip = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Подсказка с указанием допустимого количества символов в поле "Пароль" (поле редактируемое для р920 (10 символов)).
        /// </summary>
        public string PasswordInformationTooltip
        {
            get { return _passwordInformationTooltip; }
            set
            {
                if (value == _passwordInformationTooltip) { return; }
                _passwordInformationTooltip = value;
                RaisePropertyChanged();
            }
        }

        public bool IsDeviceModeBalloonToolTipOpen
        {
            get { return _isDeviceModeBalloonToolTipOpen; }
            set
            {
                if (value == _isDeviceModeBalloonToolTipOpen) { return; }
                _isDeviceModeBalloonToolTipOpen = value;
                RaisePropertyChanged();

                // On opening, the beacon flag latches true if Tracker is selected, and the tracker
                // flag latches true if Beacon is selected. With Hybrid selected neither changes,
                // and once true a flag stays true until it is reset.
                if (_isDeviceModeBalloonToolTipOpen == true)
                {
                    if (_wasBalloonToolTipShownForBeaconMode == false)
                    {
                        _wasBalloonToolTipShownForBeaconMode = (SelecteDeviceFunctioningMode == DeviceFunctioningMode.Tracker);
                    }

                    if (_wasBalloonToolTipShownForTrackerMode == false)
                    {
                        _wasBalloonToolTipShownForTrackerMode = (SelecteDeviceFunctioningMode == DeviceFunctioningMode.Beacon);
                    }
                }
                else
                {
                    // On closing, the tooltip is switched off only after the balloon has been
                    // opened under both Tracker and Beacon since the last reset. Example: opened
                    // with Beacon and closed, which sets only the tracker flag, so nothing
                    // happens; then the mode is changed to Tracker and the balloon is opened and
                    // closed again, both flags are now true, and NeedShowDeviceModeToolTip becomes
                    // false after the delay.
                    if (_wasBalloonToolTipShownForBeaconMode == true && _wasBalloonToolTipShownForTrackerMode == true)
                    {
                        // Скрываем балун при сохранении нового режима работы устройства.
                        // Выполняется в следующем цикле диспатчера, чтобы избежать бесконечного вызова сеттера IsDeviceModeBalloonToolTipOpen.
                        Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(async () =>
                        {
                            // The queued action waits 200 ms before clearing the bound flag, so
                            // the setter call that queued it has already returned.
                            await Task.Delay(200);
                            NeedShowDeviceModeToolTip = false;
                        }));
                    }
                }
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Each command is created on its first get and cached in its field, so the view always
        /// gets the same instance.
        /// </summary>
        public ICommand ChangePasswordCommand
        {
            // The parameter is passed through unchanged. ChangePassword and RemovePassword expect
            // an object array holding the new and the confirmed PasswordBox controls.
            get { return _changePasswordCommand ?? (_changePasswordCommand = new RelayCommand(p => ChangePassword(p))); }
        }

        public ICommand RemovePasswordCommand
        {
            get { return _removePasswordCommand ?? (_removePasswordCommand = new RelayCommand(p => RemovePassword(p))); }
        }

        public ICommand CloseToolTipCommand //Вс - закрывает баллонную подсказку
        {
            // The parameter is expected to be an IBalloonToolTip; anything else is ignored.
            get { return _closeToolTipCommand ?? (_closeToolTipCommand = new RelayCommand(p => CloseToolTip(p))); }
        }

        public ICommand NeedShowDeviceModeToolTipChangedByUserCommand
        {
            // Invoked with the balloon as its parameter. It sets the persisted tooltip setting to
            // false and may show the one-time notice.
            get { return _needShowDeviceModeToolTipChangedByUserCommand ?? (_needShowDeviceModeToolTipChangedByUserCommand = new RelayCommand(p => NeedShowDeviceModeToolTipSourceUpdated(p))); }
        }

        #endregion

        #region Construction

        public DeviceGeneralSettingsViewModel(IDeviceService deviceService,
                                              IConfigurationService configurationService,
                                              IAuthorizationService authorizationService,
                                              IApplicationService applicationService,
                                              IMetroDialogManager metroDialogManager) : base(configurationService)
        {
            _metroDialogManager = metroDialogManager;
            _authorizationService = authorizationService;
            _applicationService = applicationService;
            // The AllToolTipsReset, DeviceConnected and DeviceDisconnected handlers attached here
            // are removed again in CleanUp.
            _applicationService.AllToolTipsReset += OnAllToolTipsReset;
            _configurationService = configurationService;

            _deviceService = deviceService;
            _deviceService.DeviceConnected += OnDeviceConnected;
            _deviceService.DeviceDisconnected += OnDeviceDisconnected;
            _featureMap = _deviceService.GetFeatureMap();

            // The AuthorizationStatusChanged message later overwrites this starting value.
            NeedOldPassword = false;
            _resetAllToolTipsMessageWasShown = false;

            // Each registration uses a string token, so a handler receives only messages sent with
            // that exact token. The true argument also delivers messages whose type derives from
            // or implements the registered type.
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationLoading", true, OnConfigurationLoading);
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationSaving", true, OnConfigurationSaving);

            //Вс - Callback-функция, которая вызывается при запросе от представления на смену пароля
            Messenger.Default.Register<IAuthorizationStatusChangedMessage>(this, "AuthorizationStatusChanged", true, OnAuthorizationStatusChanged);
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationReadAndLoaded", true, OnConfigurationReadAndLoaded);
            Messenger.Default.Register<Tuple<IConfiguration, ConfigurationDiff>>(this, "ConfigurationIsWrittenToDevice", true, OnConfigurationIsWrittenToDevice);
            // This token is registered without the derived-types flag, and its payload is ignored.
            Messenger.Default.Register<object>(this, "DeviceIsPreparedForWork", (o) => OnDevicePrepared());
            Messenger.Default.Register<IUserApplicationSettings>(this, "UserApplicationSettingsLoading", true, OnUserApplicationSettingsLoading);
            Messenger.Default.Register<IUserApplicationSettings>(this, "UserApplicationSettingsSaving", true, OnUserApplicationSettingsSaving);
        }

        #endregion

        #region Overrides

        public override void CleanUp()
        {
            base.CleanUp();

            // The null checks guard the unsubscription in case a service reference is missing.
            if (_applicationService != null)
            {
                _applicationService.AllToolTipsReset -= OnAllToolTipsReset;
            }

            if (_deviceService != null)
            {
                _deviceService.DeviceConnected -= OnDeviceConnected;
                _deviceService.DeviceDisconnected -= OnDeviceDisconnected;
            }
        }

        #endregion

        #region Methods

        private void OnDeviceConnected(object sender, EventArgs eventArgs)
        {
            _isDeviceConnected = true;
        }

        private void OnDeviceDisconnected(object sender, EventArgs eventArgs)
        {
            _isDeviceConnected = false;
        }

        private void OnAllToolTipsReset(object sender, EventArgs eventArgs)
        {
            // A reset sets the persisted choice back to showing the tooltip and shows it
            // immediately. It also clears the latch flags, so both modes must be seen again before
            // the tooltip hides itself automatically.
            _needShowToolTipsUserSetting = true;
            NeedShowDeviceModeToolTip = _needShowToolTipsUserSetting;

            ResetDeviceModeBalloonToolTipOpenConditions();
        }

        private void OnConfigurationLoading(IConfiguration configuration) //Вс - нужен
        {
            // The name and mode are copied on every load, and the list of selectable modes is
            // rebuilt each time.
            DeviceName = configuration.Name;
            SelecteDeviceFunctioningMode = configuration.DeviceFunctioningMode;

            // Hybrid is offered only when the feature map has FunctioningModeHybrid; otherwise the
            // list holds just Beacon and Tracker.
            if (_featureMap.HasFeature(FeatureType.FunctioningModeHybrid))
            {
                AvailableDeviceFunctioningMode = new ObservableCollection<DeviceFunctioningMode>() { DeviceFunctioningMode.Beacon, DeviceFunctioningMode.Tracker, DeviceFunctioningMode.Hybrid };
            }
            else
            {
                AvailableDeviceFunctioningMode = new ObservableCollection<DeviceFunctioningMode>() { DeviceFunctioningMode.Beacon, DeviceFunctioningMode.Tracker };
            }

            // The power flags are read only when the device has PowerManagement and the
            // configuration has BeaconSettings. Otherwise the two properties keep the values they
            // already held, including values from an earlier configuration.
            if (_featureMap.HasFeature(FeatureType.PowerManagement) == false) 
            { return; }

            var beaconSettings = configuration.BeaconSettings;
            if (beaconSettings == null) { return; }

            IsUsbPowerEnabled = beaconSettings.IsUsbPowerEnabled;
            IsButtonPowerOffProhibited = beaconSettings.IsButtonPowerOffProhibited;
        }

        private void OnConfigurationSaving(IConfiguration configuration) // Вс - после сохранения (записи) конфигурации
        {
            // This mirrors loading. Name and mode are always written back, while the power flags
            // are written only under the same two conditions, so BeaconSettings stays untouched on
            // a device without PowerManagement.
            configuration.Name = DeviceName;
            configuration.DeviceFunctioningMode = SelecteDeviceFunctioningMode;

            if (_featureMap.HasFeature(FeatureType.PowerManagement) == false) 
            { return; }

            var beaconSettings = configuration.BeaconSettings;
            if (beaconSettings == null) { return; }

            beaconSettings.IsUsbPowerEnabled = IsUsbPowerEnabled;
            beaconSettings.IsButtonPowerOffProhibited = IsButtonPowerOffProhibited;
        }

        private void OnAuthorizationStatusChanged(IAuthorizationStatusChangedMessage message) //Вс - Атворизация по паролю устройства? 
        {
            // IsAuthorizationEnabled decides whether ChangePassword prompts for the current
            // password. When it is false, the "0" from GetCurrentPassword is used instead.
            NeedOldPassword = message.IsAuthorizationEnabled;
        }

        private void OnConfigurationReadAndLoaded(IConfiguration configuration)
        {
            // Records the mode read from the device as the baseline for the next write comparison.
            // A null configuration is ignored.
            if (configuration == null) { return; }

            if (_featureMap.HasFeature(FeatureType.DeviceModeConfiguration))
            {
                _previousDeviceFunctioningMode = configuration.DeviceFunctioningMode;
            }
        }

        private async void OnConfigurationIsWrittenToDevice(Tuple<IConfiguration, ConfigurationDiff> message) //смена режима beacon/tracker
        {
            var configuration = message.Item1;
            // The message pairs the configuration that was written with the kind of difference it
            // carried.
            var diff = message.Item2;

            if (configuration == null)
            {
                return;
            }

            if (_featureMap.HasFeature(FeatureType.DeviceModeConfiguration))
            {
                //смена режима beacon/tracker -> перезагрузка
                if (diff == ConfigurationDiff.ProtocolAndDmodeDiff)
                {
                }
                else if (diff == ConfigurationDiff.DmodeDiff)
                {
                    // Example: baseline Beacon, written Tracker and diff DmodeDiff sends
                    // ResetDeviceRequest. Writing Tracker again sends nothing, because the
                    // baseline is already Tracker. Any other diff value sends nothing.
                    if (configuration.DeviceFunctioningMode != _previousDeviceFunctioningMode)
                    {
                        Messenger.Default.Send<object>(null, "ResetDeviceRequest");
                    }
                }

                // The baseline is updated after every write while the feature is present, whatever
                // the diff.
                _previousDeviceFunctioningMode = configuration.DeviceFunctioningMode;
            }
        }

        private void OnDevicePrepared()
        {
            // Each time a device is prepared, the latch flags are cleared, the tooltip is shown
            // again if the persisted setting allows, the password boxes are emptied, and the hint
            // text is chosen by whether the device has the StringPassword feature.
            ResetDeviceModeBalloonToolTipOpenConditions();

            // If the setting is false, NeedShowDeviceModeToolTip is left as it is rather than set
            // to false.
            if (_needShowToolTipsUserSetting == true)
            {
                NeedShowDeviceModeToolTip = true;
            }

            ClearPassword();

            PasswordInformationTooltip = (_featureMap.HasFeature(FeatureType.StringPassword) == true) ? Peldevio.Localization.Properties.Resources.Settings_Device_General_StringPassword_InformationToolTip :
                                                                                                 Peldevio.Localization.Properties.Resources.Settings_Device_General_NumberPassword_InformationToolTip;
        }

        private void OnUserApplicationSettingsLoading(IUserApplicationSettings userSettings)
        {
            // Both values are copied in here and held by the view model until
            // OnUserApplicationSettingsSaving writes them back.
            _needShowToolTipsUserSetting = userSettings.NeedShowDeviceModeToolTip;
            _resetAllToolTipsMessageWasShown = userSettings.ResetAllToolTipsMessageWasShown;
        }

        private void OnUserApplicationSettingsSaving(IUserApplicationSettings userSettings)
        {
            userSettings.NeedShowDeviceModeToolTip = _needShowToolTipsUserSetting;
            userSettings.ResetAllToolTipsMessageWasShown = _resetAllToolTipsMessageWasShown;
        }

        private async void ChangePassword(object parameter) // Вс - вызывается по нажатию кнопки "сменить пароль"
        {
            // Steps in order: cache the boxes, read both passwords, check the new one's format,
            // check that the two match, prompt for the current password, then run the device
            // change.
            if (CheckAndUpdatePasswordBoxes(parameter) == false) { return; }

            // ExtractPassword turns an empty box into "0", so an empty new password passes the
            // format check and is sent as "0", the same value RemovePassword sends.
            string newPassword = ExtractPassword(_newPasswordBox);
            string confirmedPassword = ExtractPassword(_confirmedPasswordBox);
            
            if (IsInsertedPasswordCorrect(newPassword) == false)
            {
                await _metroDialogManager.ShowMessageDialogAsync(Peldevio.Localization.Properties.Resources.Settings_Device_General_ConfirmedPasswordError_Dialog_Title,
                                                                 Peldevio.Localization.Properties.Resources.Settings_Device_General_NewPasswordError_Dialog_Message,
                                                                 MessageBoxButton.OK);
                return;
            }

            // проверка нового и подтверждённого паролей
            if (newPassword != confirmedPassword)
            {
                await _metroDialogManager.ShowMessageDialogAsync(Peldevio.Localization.Properties.Resources.Settings_Device_General_ConfirmedPasswordError_Dialog_Title,
                                                                 Peldevio.Localization.Properties.Resources.Settings_Device_General_ConfirmedPasswordError_Dialog_Message,
                                                                 MessageBoxButton.OK);
                return;
            }

            // The settings carry the header and the message texts for each outcome of the
            // operation.
            var dialogSettings = PasswordChangeDialogSettings.Create(PasswordOperation.Change);

            // When NeedOldPassword is false, "0" is used as the current password without a prompt.
            // A null result from the input dialog stops the change.
            var currentPassword = await GetCurrentPassword(dialogSettings.DialogHeader, NeedOldPassword);
            if (currentPassword == null) { return; }
            await ChangePasswordInternal(currentPassword, newPassword, dialogSettings);
        }

        private async void RemovePassword(object parameter) //Вс - Удаление пароля ??
        {
            // Removal always prompts for the current password whatever NeedOldPassword says. It
            // clears both boxes before the device call and sends "0" as the new password.
            if (CheckAndUpdatePasswordBoxes(parameter) == false) { return; }

            var dialogSettings = PasswordChangeDialogSettings.Create(PasswordOperation.Remove);

            var currentPassword = await GetCurrentPassword(dialogSettings.DialogHeader, true);
            if (currentPassword == null) { return; }

            ClearPassword();
            await ChangePasswordInternal(currentPassword, "0", dialogSettings);
        }

        private bool IsInsertedPasswordCorrect(string password)
        {
            // A null password counts as acceptable.
            if (password == null)
            {
                return true;
            }

            // сейчас по стандарту 32 символа, но всё равно в устройстве только 10 сохранятся
            if (password.Length >= 9)
            {
                return false;
            }

            foreach (var character in password)
            {
                // The allowed characters are '!' through '~' in character-code order, which is
                // printable ASCII without the space, minus the comma. "pass word" fails at the
                // space, "a,b" fails at the comma, and "Ab3$" passes.
                if ((character < '!') || (character > '~') || (character == ','))
                {
                    return false;
                }
            }

            return true;
        }

        private bool CheckAndUpdatePasswordBoxes(object parameter)
        {
            // The parameter must be an object array with at least two entries. Any other value
            // makes the command return without doing anything.
            var boxes = parameter as object[];
            if ((boxes == null) || (boxes.Length < 2))
            {
                return false;
            }

            // Each box is filled only while still null, so later calls keep the first pair of
            // controls even if they pass different ones.
            if (_newPasswordBox == null)
            {
                _newPasswordBox = ExtractPasswordBoxControl(boxes[0]);
            }

            if (_confirmedPasswordBox == null)
            {
                _confirmedPasswordBox = ExtractPasswordBoxControl(boxes[1]);
            }

            return true;
        }

        private async Task ChangePasswordInternal(string currentPassword, string newPassword, PasswordChangeDialogSettings dialogSettings)
        {
            var progressController = await _metroDialogManager.ShowProgressDialogAsync(dialogSettings.DialogHeader, 
                                                                                       dialogSettings.DialogProgrressMessage, false);
            progressController.SetIndeterminate();
            
            string message;

            // The device must accept the current password before the change is attempted. If it
            // does not, the authorization-fail message is chosen and the status is reported as
            // unauthorized.
            var isAuthorized = await _authorizationService.AuthorizeAsync(currentPassword);

            if (isAuthorized == true)
            {
                // If the change is accepted, the device is authorized again with the new password,
                // and the success message is chosen only when that works. If the change is
                // rejected, the bad-current-password message is used.
                if (await _authorizationService.ChangePassword(currentPassword, newPassword) == true)
                {
                    //для того чтобы ConnectionService и DeviceConnector узнали и инициировали корректное получение конфигурации
                    isAuthorized = await _authorizationService.AuthorizeAsync(newPassword);

                    // если устройство работает в режиме с паролем, то после смены пароля всегда показываем сообщение
                    var needShowMessageAboutAuthorization = (newPassword != "0");

                    _authorizationService.NotifyAuthorizationStatusChanged(isAuthorized, needShowMessageAboutAuthorization);

                    message = isAuthorized ? dialogSettings.DialogOperationSuccessMessage : dialogSettings.DialogAuthorizationFailMessage;
                }
                else
                {
                    message = dialogSettings.DialogBadCurrentPasswordMessage;
                    _authorizationService.NotifyAuthorizationStatusChanged(false, true);
                }
            }
            else
            {
                message = dialogSettings.DialogAuthorizationFailMessage;
                _authorizationService.NotifyAuthorizationStatusChanged(false, true);
            }

            // The progress dialog is closed in every branch before any result dialog appears.
            await progressController.CloseSafeAsync();

            // The result dialog and the follow-up read request depend on the device still being
            // connected; otherwise the outcome is reported only through
            // NotifyAuthorizationStatusChanged.
            if (_isDeviceConnected == true)
            {
                await _metroDialogManager.ShowMessageDialogAsync(dialogSettings.DialogHeader, message, MessageBoxButton.OK);

                // After a successful authorization, a configuration read is requested only if no
                // configuration is loaded yet.
                if (isAuthorized && _configurationService.CurrentConfiguration == null)
                {
                    Messenger.Default.Send<object>(null, "ReadConfigurationAfterSuccessfullAuthorization");
                }
            }
        }

        private async Task<string> GetCurrentPassword(string dialogHeader, bool needOldPassword = true) //запрос пароля
        {
            if (needOldPassword == true)
            {
                var result = await _metroDialogManager.ShowPasswordInputDialog(dialogHeader);
                return result?.Password;
            }
            // "0" is returned without prompting, and ChangePasswordInternal passes it to
            // AuthorizeAsync as the current password.
            return "0";
        }

        private string ExtractPassword(PasswordBox passwordBox)
        {
            // A null or empty box yields "0", which is the value also used as the new password
            // when removing.
            return string.IsNullOrEmpty(passwordBox.Password) ? "0" : passwordBox.Password;
        }

        private void ClearPassword()
        {
            // The null-conditional calls do nothing before the boxes have been cached.
            _newPasswordBox?.Clear();
            _confirmedPasswordBox?.Clear();
        }

        private PasswordBox ExtractPasswordBoxControl(object passwordContainer)
        {
            var result = passwordContainer as PasswordBox;

            if (result == null)
            {
                // Nothing in this class catches this exception, so it leaves the async void
                // command method.
                throw new NullReferenceException("Ошибка при смене пароля. Пароль не инициализирован.");
            }

            return result;
        }

        private void CloseToolTip(object parameter)
        {
            var balloonTip = parameter as IBalloonToolTip;;
            // Parameters that are not balloons are ignored.
            balloonTip?.Hide();
        }

        private async void NeedShowDeviceModeToolTipSourceUpdated(object parameter)
        {
            // The setting is set to false first, whether or not the notice is shown, so the next
            // OnDevicePrepared does not show the tooltip again.
            _needShowToolTipsUserSetting = false;

            if (_resetAllToolTipsMessageWasShown == false)
            {
                // Чтобы был более плавный эффект от сокрытия балуна, закрываем его вручную, не привязываясь изменению IsOpen
                var balloonTip = parameter as IBalloonToolTip;
                // A parameter that is not a balloon returns before the notice, which leaves
                // _resetAllToolTipsMessageWasShown false, so the notice can still appear on a
                // later call.
                if (balloonTip == null) { return; }
                balloonTip.Hide();

                await _metroDialogManager.ShowMessageDialogAsync(Peldevio.Localization.Properties.Resources.Help_ToolTip_Dialog_Title,
                                                                 Peldevio.Localization.Properties.Resources.Help_ToolTip_DontAsk_Message,
                                                                 MessageBoxButton.OK);
                // The flag is set only after the notice dialog completes, so the notice appears at
                // most once per persisted setting.
                _resetAllToolTipsMessageWasShown = true;
            }
        }

        private void ResetDeviceModeBalloonToolTipOpenConditions()
        {
            // Called when a device is prepared and when all tooltips are reset. Both modes must
            // then be seen again before the balloon's close hides the tooltip.
            _wasBalloonToolTipShownForTrackerMode = false;
            _wasBalloonToolTipShownForBeaconMode = false;
        }

        #endregion
    }
}
