/*
 * Drives the headset connect and disconnect panel by mirroring the headset state that the
 * programmer device reports over Bluetooth. It learns of selections, loaded configurations and
 * debug-mode switches through MvvmLight Messenger tokens, and of programmer reconnects through
 * device service events. Connect and disconnect commands call the periphery controller, but the
 * final outcome arrives later through the controller's HeadsetConnectionOperationIsFinished event.
 * Between operations, a dispatcher timer polls the device every 3 seconds and rewrites the state,
 * name, address and hint text. Every state change recomputes which buttons are enabled and
 * broadcasts the new state under the "HeadsetConnectionStateChanged" token.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Threading;
using AdmConfigurator.Models;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Bluetooth.PeripheryScanner;
using AdmConfigurator.Models.Device.Commands.BluetoothPeriphery;
using AdmConfigurator.Models.Device.Features;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Peldevio.Localization.Properties;

namespace AdmConfigurator.ViewModels.Sensors.Bluetooth
{
    /// <summary>
    /// Holds the displayed headset state, and the Name and Address that describe it, as flags bound
    /// to the view; CleanUp must be called to detach its event handlers.
    /// </summary>
    internal class BluetoothHeadsetConnectionViewModel : ViewModelBase
    {
        /// <summary>
        /// Таймаут обновления состояния подключения Bluetooth-гарнитуры (раз в 3 секунды).
        /// </summary>
        private const int UpdateHeadsetStateTimeoutMilliseconds = 3000;

        /// <summary>
        /// Минимальное время операции подключения/отключения Bluetooth-гарнитуры.
        /// Это нужно, чтобы при успешном подключении визуально информация успела не только мелькнуть на экране.
        /// </summary>
        private const int ConnectionOperationMinTimeoutMilliseconds = 800;

        private readonly IBluetoothPeripheryController _bluetoothPeripheryController;
        private readonly IDeviceService _deviceService;
        private readonly IFeatureMap _featureMap;
        /// <summary>
        /// Created in the constructor but started only after a configuration load, a finished
        /// connection or a debug-mode switch.
        /// </summary>
        private readonly DispatcherTimer _updateHeadsetStateTimer;

        /// <summary>
        /// Last headset picked from the scan list; it is null until one arrives by message, and it
        /// gates connecting.
        /// </summary>
        private BluetoothFoundDeviceViewModel _selectedHeadset;

        private HeadsetConnectionState _headsetConnectionState;
        /// <summary>
        /// The setter has no equality check, so assigning the same value still raises
        /// PropertyChanged, recomputes both button flags and sends the message again.
        /// </summary>
        public HeadsetConnectionState HeadsetConnectionState
        {
            get
            {
                return _headsetConnectionState;
            }

            set
            {
                _headsetConnectionState = value;
                RaisePropertyChanged(nameof(HeadsetConnectionState));

                // Disconnect is enabled in every state except NotConfigured, so Paired, NotPaired
                // and Connected all allow it.
                CanDisconnectHeadset = HeadsetConnectionState != HeadsetConnectionState.NotConfigured;
                UpdateCanConnectState();

                // Other view models subscribed to this token learn of every assignment, including
                // repeats of the same value.
                Messenger.Default.Send(_headsetConnectionState, "HeadsetConnectionStateChanged");
            }
        }

        private string _name;
        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                if (value == _name)
                {
                    return;
                }

                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        private string _address;
        public string Address
        {
            get
            {
                return _address;
            }

            set
            {
                if (value == _address)
                {
                    return;
                }

                _address = value;
                RaisePropertyChanged(nameof(Address));
            }
        }

        private bool _canConnectHeadset;
        public bool CanConnectHeadset
        {
            get
            {
                return _canConnectHeadset;
            }

            set
            {
                if (@value == _canConnectHeadset)
                {
                    return;
                }

                _canConnectHeadset = @value;
                RaisePropertyChanged(nameof(CanConnectHeadset));
            }
        }

        private bool _canDisconnectHeadset;
        public bool CanDisconnectHeadset
        {
            get
            {
                return _canDisconnectHeadset;
            }

            set
            {
                if (@value == _canDisconnectHeadset)
                {
                    return;
                }

                _canDisconnectHeadset = @value;
                RaisePropertyChanged(nameof(CanDisconnectHeadset));
            }
        }

        private bool _isExecutingConnectionOperation;
        public bool IsExecutingConnectionOperation
        {
            get
            {
                return _isExecutingConnectionOperation;
            }

            set
            {
                if (value == _isExecutingConnectionOperation)
                {
                    return;
                }

                _isExecutingConnectionOperation = value;
                RaisePropertyChanged(nameof(IsExecutingConnectionOperation));

                // Starting an operation always makes the message panel visible; finishing it
                // (false) leaves the visibility to whichever code resets it.
                if (_isExecutingConnectionOperation)
                {
                    NeedToShowInformatioMessage = true;
                }
            }
        }

        private bool _needToShowInformatioMessage;
        /// <summary>
        /// Controls whether InformationMessage is shown; the text itself is kept even while hidden.
        /// </summary>
        public bool NeedToShowInformatioMessage
        {
            get
            {
                return _needToShowInformatioMessage;
            }

            set
            {
                if (@value == _needToShowInformatioMessage)
                {
                    return;
                }

                _needToShowInformatioMessage = @value;
                RaisePropertyChanged(nameof(NeedToShowInformatioMessage));
            }
        }

        private string _informationMessage;
        public string InformationMessage
        {
            get
            {
                return _informationMessage;
            }

            set
            {
                if (value == _informationMessage)
                {
                    return;
                }

                _informationMessage = value;
                RaisePropertyChanged(nameof(InformationMessage));
            }
        }

        private ICommand _connectHeadsetCommand;
        /// <summary>
        /// Commands are created lazily on first access and cached, so the view always gets the same
        /// instance.
        /// </summary>
        public ICommand ConnectHeadsetCommand => _connectHeadsetCommand ?? (_connectHeadsetCommand = new RelayCommand(ConnectHeadset));

        private ICommand _disconnectHeadsetCommand;
        public ICommand DisconnectHeadsetCommand => _disconnectHeadsetCommand ?? (_disconnectHeadsetCommand = new RelayCommand(DisconnectHeadset));

        /// <summary>
        /// The device service must be usable at construction time, because the feature map is read
        /// from it only once here and is not refreshed when the programmer reconnects.
        /// </summary>
        public BluetoothHeadsetConnectionViewModel(IBluetoothPeripheryController bluetoothPeripheryController, IDeviceService deviceService)
        {
            _deviceService = deviceService;

            // Переподключились к программатору
            _deviceService.DeviceConnected += OnDeviceConnected;

            // Отключаемся от программатора
            _deviceService.DevicePrepareForDisconnect += OnDevicePrepareForDisconnect;

            _bluetoothPeripheryController = bluetoothPeripheryController;
            // The connect and disconnect methods only learn whether an operation started; this
            // event delivers the actual result.
            _bluetoothPeripheryController.HeadsetConnectionOperationIsFinished += OnHeadsetConnectionTryIsFinished;

            _featureMap = _deviceService.GetFeatureMap();

            // A DispatcherTimer raises Tick on the UI dispatcher, so the polling handler may set
            // bound properties directly.
            _updateHeadsetStateTimer = new DispatcherTimer {Interval = TimeSpan.FromMilliseconds(UpdateHeadsetStateTimeoutMilliseconds)};
            _updateHeadsetStateTimer.Tick += UpdateHeadsetStateTimerTick;

            // Setting false on a fresh instance equals the field default, so it raises nothing and
            // does not show the message panel.
            IsExecutingConnectionOperation = false;
            InformationMessage = Resources.Sensor_Blutooth_Headset_Connection_HeadsetIsNotConfigured_Message;

            // The third argument also delivers messages whose type derives from IConfiguration;
            // the configuration itself is ignored, and only its arrival triggers a state read.
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationReadAndLoaded", true, configuration =>
            {
                OnConfigurationReadAndLoaded();
            });

            Messenger.Default.Register<BluetoothFoundDeviceViewModel>(this, "SelectedBluetoothHeadsetDeviceChanged", OnSelectedBluetoothHeadsetChanged);

            Messenger.Default.Register<bool>(this, "DebugModeStateSwitched", OnDebugModeStateSwitched);
        }

        /// <summary>
        /// Detaches the controller, device service and timer handlers, as well as the base class
        /// Messenger registrations.
        /// </summary>
        public override void CleanUp()
        {
            base.CleanUp();

            if (_bluetoothPeripheryController != null)
            {
                _bluetoothPeripheryController.HeadsetConnectionOperationIsFinished -= OnHeadsetConnectionTryIsFinished;
            }

            if (_deviceService != null)
            {
                _deviceService.DevicePrepareForDisconnect -= OnDevicePrepareForDisconnect;
                _deviceService.DeviceConnected -= OnDeviceConnected;
            }

            if (_updateHeadsetStateTimer != null)
            {
                _updateHeadsetStateTimer.Tick -= UpdateHeadsetStateTimerTick;
            }
        }

        /// <summary>
        /// A programmer (re)connect clears the name, address and state, leaving the panel as
        /// NotConfigured until the next configuration load.
        /// </summary>
        private void OnDeviceConnected(object sender, EventArgs e)
        {
            ResetHeadsetUI(needResetHeadsetData: true);
        }

        /// <summary>
        /// Polling stops before the programmer disconnects so no tick queries a device that is
        /// going away.
        /// </summary>
        private void OnDevicePrepareForDisconnect(object sender, EventArgs eventArgs)
        {
            _updateHeadsetStateTimer.Stop();
        }

        /// <summary>
        /// Does nothing on devices without the Headset feature; otherwise it hides the hint, reads
        /// the state once and then decides whether to poll.
        /// </summary>
        private async void OnConfigurationReadAndLoaded()
        {
            if (!_featureMap.HasFeature(FeatureType.Headset))
            {
                return;
            }

            NeedToShowInformatioMessage = false;
            await UpdateHeadsetState();

            // Polling runs only for a configured headset; for example, a device that reports
            // NotConfigured is read once and the timer stays off.
            if (HeadsetConnectionState != HeadsetConnectionState.NotConfigured)
            {
                _updateHeadsetStateTimer.Start();
            }
        }

        /// <summary>
        /// A null selection clears Name and Address; either way, connect availability is
        /// recomputed, since it depends on the selection.
        /// </summary>
        private void OnSelectedBluetoothHeadsetChanged(BluetoothFoundDeviceViewModel selectedHeadset)
        {
            _selectedHeadset = selectedHeadset;

            if (_selectedHeadset == null)
            {
                Name = null;
                Address = null;
            }
            else
            {
                Name = selectedHeadset.Name;
                Address = selectedHeadset.Address;
            }

            UpdateCanConnectState();
        }

        /// <summary>
        /// Polling is paused while the outcome is applied so a tick cannot overwrite the state
        /// mid-update.
        /// </summary>
        private async void OnHeadsetConnectionTryIsFinished(object sender, HeadsetConnectionOperationResultArgs e)
        {
            _updateHeadsetStateTimer.Stop();

            // DesiredConnectionState true means a connect attempt; on success the state is set
            // directly, without a device read, and polling resumes.
            if (e.DesiredConnectionState)
            {
                if (e.Success)
                {
                    _updateHeadsetStateTimer.Start();
                    HeadsetConnectionState = HeadsetConnectionState.Connected;
                    NeedToShowInformatioMessage = false;
                }
                else
                {
                    // On failure the real state is reread first with hasError so the state hint is
                    // not written, then the error text is shown; polling stays stopped.
                    await UpdateHeadsetState(hasError: true);

                    NeedToShowInformatioMessage = true;
                    InformationMessage = Resources.Sensor_Blutooth_Headset_Connection_Connect_ErrorMessage;
                }
            }
            else
            {
                if (e.Success)
                {
                    // After a successful disconnect the name and address are cleared only when
                    // nothing is selected in the scan list; otherwise they keep their values, and
                    // polling stays stopped.
                    var needResetHeadsetData = _selectedHeadset == null;

                    ResetHeadsetUI(needResetHeadsetData);
                }
                else
                {
                    await UpdateHeadsetState(hasError: true);

                    NeedToShowInformatioMessage = true;
                    InformationMessage = Resources.Sensor_Blutooth_Headset_Connection_Disconnect_ErrorMessage;
                }
            }

            // Reached on every branch, ending the operation that ConnectHeadset or
            // DisconnectHeadset started.
            IsExecutingConnectionOperation = false;
        }

        /// <summary>
        /// Debug mode pauses polling; leaving it restarts the timer even if the headset is
        /// NotConfigured, as long as the Headset feature exists.
        /// </summary>
        private void OnDebugModeStateSwitched(bool isDebugModeEnabled)
        {
            if (!_featureMap.HasFeature(FeatureType.Headset))
            {
                return;
            }

            if (isDebugModeEnabled)
            {
                _updateHeadsetStateTimer.Stop();
            }
            else
            {
                _updateHeadsetStateTimer.Start();
            }
        }

        /// <summary>
        /// Runs in two phases: the controller call reports only whether the attempt started, and a
        /// true result leaves IsExecutingConnectionOperation set until the finished event clears
        /// it.
        /// </summary>
        private async void ConnectHeadset()
        {
            if (_selectedHeadset == null)
            {
                return;
            }

            CanConnectHeadset = false;
            IsExecutingConnectionOperation = true;
            InformationMessage = Resources.Sensor_Blutooth_Headset_Connection_ConnectProcess_Message;

            // Sent with a null payload; the token alone tells listeners that connecting has begun.
            Messenger.Default.Send<object>(null, "HeadsetConnectionWasStarted");

            // Created before the controller call so its 800 ms minimum is measured from the start
            // of the request; awaiting SleepIfNeedAsync afterwards keeps the progress text from
            // only flickering on screen.
            var smartDelay = new SmartDelay(ConnectionOperationMinTimeoutMilliseconds);
            var result = await _bluetoothPeripheryController.ConnectHeadsetAsync(Address);
            await smartDelay.SleepIfNeedAsync();

            // A false result means the attempt never started, so the button, progress flag and
            // state are restored here and no finished event is expected.
            if (result == false)
            {
                _updateHeadsetStateTimer.Stop();

                CanConnectHeadset = true;
                IsExecutingConnectionOperation = false;
                InformationMessage = Resources.Sensor_Blutooth_Headset_Connection_ConnectStart_ErrorMessage;
                HeadsetConnectionState = HeadsetConnectionState.NotConfigured;
            }
        }

        /// <summary>
        /// Uses the Address shown on screen, which may come from the device read rather than the
        /// scan selection; a blank address makes the command a no-op.
        /// </summary>
        private async void DisconnectHeadset()
        {
            if (string.IsNullOrWhiteSpace(Address))
            {
                return;
            }

            CanDisconnectHeadset = false;
            IsExecutingConnectionOperation = true;
            InformationMessage = Resources.Sensor_Blutooth_Headset_Connection_DisconnectProcess_Message;

            var smartDelay = new SmartDelay(ConnectionOperationMinTimeoutMilliseconds);
            var result = await _bluetoothPeripheryController.DisconnectHeadsetAsync(Address);
            await smartDelay.SleepIfNeedAsync();

            if (result == false)
            {
                _updateHeadsetStateTimer.Stop();

                // When the disconnect could not start, the real state is reread to restore the
                // buttons, and then the start-error text replaces any hint.
                await UpdateHeadsetState(hasError: true);

                CanDisconnectHeadset = true;
                IsExecutingConnectionOperation = false;
                InformationMessage = Resources.Sensor_Blutooth_Headset_Connection_DisconnectStart_ErrorMessage;
            }
        }

        /// <summary>
        /// Timer ticks only refresh state; they ignore the hasError path, so the state hint text
        /// may be rewritten on each tick.
        /// </summary>
        private async void UpdateHeadsetStateTimerTick(object sender, EventArgs eventArgs)
        {
            await UpdateHeadsetState();
        }

        /// <summary>
        /// Copies the device's name, address and state into the view; a null device info leaves
        /// every property unchanged.
        /// </summary>
        private async Task UpdateHeadsetState(bool hasError = false)
        {
            var bluetoothDeviceInfo = await _bluetoothPeripheryController.GetBluetoothDeviceInfoAsync();
            if (bluetoothDeviceInfo == null)
            {
                return;
            }

            Name = bluetoothDeviceInfo.Name;
            Address = bluetoothDeviceInfo.Address;

            var connectionState = bluetoothDeviceInfo.ConnectionState;
            switch (connectionState)
            {
                case BluetoothPeripheryConnectionState.NotConfigured:
                    HeadsetConnectionState = HeadsetConnectionState.NotConfigured;
                    NeedToShowInformatioMessage = false;
                    break;

                case BluetoothPeripheryConnectionState.NotPaired:
                    HeadsetConnectionState = HeadsetConnectionState.NotPaired;

                    NeedToShowInformatioMessage = true;
                    // With hasError the state hint is not written, so the error text that the
                    // caller sets afterwards is the one left on screen.
                    if (!hasError)
                    {
                        InformationMessage =  Resources.Sensor_Blutooth_Headset_Connection_NotPairedState_Message;
                    }

                    break;

                case BluetoothPeripheryConnectionState.Connected:
                    HeadsetConnectionState = HeadsetConnectionState.Connected;
                    NeedToShowInformatioMessage = false;
                    break;

                case BluetoothPeripheryConnectionState.Paired:
                    HeadsetConnectionState = HeadsetConnectionState.Paired;

                    NeedToShowInformatioMessage = true;
                    if (!hasError)
                    {
                        InformationMessage =  Resources.Sensor_Blutooth_Headset_Connection_PairedState_Message;
                    }

                    break;

                // Any state value outside the four handled ones throws instead of leaving the view
                // in an unknown state.
                default:
                    throw new ArgumentOutOfRangeException($"Неизвестное состояние подключения Bluetooth-гарнитуры: {connectionState}");
            }
        }

        /// <summary>
        /// Connect is allowed only with no configured headset and a selection present; for example,
        /// a Paired state with a selection gives false, while NotConfigured with a selection gives
        /// true.
        /// </summary>
        private void UpdateCanConnectState()
        {
            CanConnectHeadset = HeadsetConnectionState == HeadsetConnectionState.NotConfigured && _selectedHeadset != null;
        }

        /// <summary>
        /// Always returns the panel to NotConfigured with the hint hidden, which through the state
        /// setter enables connect if a headset is selected and disables disconnect.
        /// </summary>
        private void ResetHeadsetUI(bool needResetHeadsetData)
        {
            if (needResetHeadsetData)
            {
                Name = null;
                Address = null;
            }

            HeadsetConnectionState = HeadsetConnectionState.NotConfigured;
            NeedToShowInformatioMessage = false;
        }
    }
}
