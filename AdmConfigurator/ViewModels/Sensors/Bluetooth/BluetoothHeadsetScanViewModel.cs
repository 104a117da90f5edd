/*
 * Drives the Bluetooth headset scan screen: it starts and stops a periphery scan through the
 * controller that the device service supplies, collects found devices into a bound list and
 * animates scan progress with a 50 ms dispatcher timer. Controller and device-service events and
 * three messenger tokens feed handlers that toggle the start/stop flags, the scan-allowed flag and
 * the status text. A ManualResetEvent, reset on each device connection and set by the
 * headset-state handler, lets the device-ready handler wait briefly for the first headset state
 * before choosing its message. Results from other threads are posted to the application dispatcher
 * before bound state is touched.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using AdmConfigurator.Models;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Bluetooth.PeripheryScanner;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Peldevio.Localization.Properties;

namespace AdmConfigurator.ViewModels.Sensors.Bluetooth
{
    internal class BluetoothHeadsetScanViewModel : ViewModelBase
    {
        #region Constructor

        /// <summary>
        /// Subscribes to two device-service events and two controller events, then registers three
        /// messenger tokens; CleanUp later detaches the four event handlers.
        /// </summary>
        public BluetoothHeadsetScanViewModel(IDeviceService deviceService)
        {
            // Going from the default 0 to 60000 also runs the setter's reset of elapsed time; at
            // 50 ms per tick a full scan is 1200 ticks.
            ScanTimeMilliseconds = 60000;
            BluetoothDeviceFoundCollection = new ObservableCollection<BluetoothFoundDeviceViewModel>();
            CanScanForHeadset = true;
            NeedShowWaitProgressRing = false;
            MessageText = Resources.Sensor_Blutooth_Headset_Scan_PrepareMessage;

            _deviceService = deviceService;
            _deviceService.DeviceConnected += OnDeviceConnected;
            _deviceService.DevicePrepareForDisconnect += OnDevicePrepareForDisconnect;

            _bluetoothPeripheryController = _deviceService.GetBluetoothPeripheryController();
            _bluetoothPeripheryController.BluetoothPeripheryDeviceFound += OnBluetoothPeripheryDeviceFound;
            _bluetoothPeripheryController.BluetoothPeripheryScanIsCompleted += OnBluetoothPeripheryScanIsCompleted;

            _scanTimeElapsedTimer = new DispatcherTimer(DispatcherPriority.Normal)
            {
                Interval = TimeSpan.FromMilliseconds(ScanTimerTickIntervalMilliseconds)
            };
            _scanTimeElapsedTimer.Tick += ScanTimeElapsedTimerTick;

            // Starts unsignalled so a wait before any headset state message blocks until the
            // message arrives or the wait times out.
            _headsetStateIsUpdatedAtDeviceConnection = new ManualResetEvent(false);
            _headsetState = HeadsetConnectionState.NotConfigured;

            Messenger.Default.Register<object>(this, "DeviceIsPreparedForWork", (o) => OnDeviceIsPreparedForWork());
            Messenger.Default.Register<HeadsetConnectionState>(this, "HeadsetConnectionStateChanged", OnHeadsetConnectionStateChanged);
            Messenger.Default.Register<object>(this, "HeadsetConnectionWasStarted", (o) => OnHeadsetConnectionWasStarted());
        }

        #endregion

        #region Parameters

        private ObservableCollection<BluetoothFoundDeviceViewModel> _bluetoothDeviceFoundCollection;

        public ObservableCollection<BluetoothFoundDeviceViewModel> BluetoothDeviceFoundCollection
        {
            get { return _bluetoothDeviceFoundCollection; }
            set
            {
                if (Equals(_bluetoothDeviceFoundCollection, value))
                    return;
                _bluetoothDeviceFoundCollection = value;
                RaisePropertyChanged("BluetoothDeviceFoundCollection");
            }
        }

        private BluetoothFoundDeviceViewModel _selectedBluetoothFoundDevice;

        public BluetoothFoundDeviceViewModel SelectedBluetoothFoundDevice
        {
            get { return _selectedBluetoothFoundDevice; }
            set
            {
                if (Equals(_selectedBluetoothFoundDevice, value))
                    return;
                _selectedBluetoothFoundDevice = value;
                RaisePropertyChanged("SelectedBluetoothFoundDevice");
                // Every change is broadcast, including the null written when a new scan starts, so
                // listeners must accept a null device.
                Messenger.Default.Send(_selectedBluetoothFoundDevice, "SelectedBluetoothHeadsetDeviceChanged");
            }
        }

        private bool _canScanForHeadset;

        public bool CanScanForHeadset
        {
            get { return _canScanForHeadset; }
            set
            {
                if (value == _canScanForHeadset)
                    return;
                _canScanForHeadset = value;
                RaisePropertyChanged("CanScanForHeadset");
            }
        }

        private bool _canStartScan;

        public bool CanStartScan
        {
            get { return _canStartScan; }
            set
            {
                if (_canStartScan == value)
                    return;
                _canStartScan = value;
                RaisePropertyChanged("CanStartScan");
            }
        }

        private bool _canStopScan;

        public bool CanStopScan
        {
            get { return _canStopScan; }
            set
            {
                if (_canStopScan == value)
                    return;
                _canStopScan = value;
                RaisePropertyChanged("CanStopScan");
            }
        }

        private int _scanTimeMilliseconds;

        public int ScanTimeMilliseconds
        {
            get { return _scanTimeMilliseconds; }
            set
            {
                if (value == _scanTimeMilliseconds)
                    return;
                _scanTimeMilliseconds = value;
                RaisePropertyChanged("ScanTimeMilliseconds");

                // Changing the total restarts the progress from zero; assigning the same total
                // returns early and keeps the elapsed value.
                ScanTimeElapsedMilliseconds = 0;
            }
        }

        private int _scanTimeElapsedMilliseconds;

        public int ScanTimeElapsedMilliseconds
        {
            get { return _scanTimeElapsedMilliseconds; }
            set
            {
                if (value == _scanTimeElapsedMilliseconds)
                    return;
                _scanTimeElapsedMilliseconds = value;
                RaisePropertyChanged("ScanTimeElapsedMilliseconds");
            }
        }
 
        private string _messageText;

        public string MessageText
        {
            get { return _messageText; }
            set
            {
                if (value == _messageText)
                    return;
                _messageText = value;
                RaisePropertyChanged("MessageText");
            }
        }

        private bool _needShowWaitProgressRing;

        public bool NeedShowWaitProgressRing
        {
            get { return _needShowWaitProgressRing; }
            set
            {
                if (value == _needShowWaitProgressRing)
                    return;
                _needShowWaitProgressRing = value;
                RaisePropertyChanged("NeedShowWaitProgressRing");   
            }
        }
        #endregion

        #region Commands

        private ICommand _bluetoothStartScanCommand;

        public ICommand BluetoothStartScanCommand
        {
            get { return _bluetoothStartScanCommand ?? (_bluetoothStartScanCommand = new RelayCommand(StartBluetoothPeripheryScan)); }
        }

        private ICommand _bluetoothStopScanCommand;

        public ICommand BluetoothStopScanCommand
        {
            get { return _bluetoothStopScanCommand ?? (_bluetoothStopScanCommand = new RelayCommand(StopBluetoothPeripheryScan)); }
        }

        #endregion

        #region Handlers

        public override void CleanUp()
        {
            base.CleanUp();

            if (_bluetoothPeripheryController != null)
            {
                _bluetoothPeripheryController.BluetoothPeripheryDeviceFound -= OnBluetoothPeripheryDeviceFound;
                _bluetoothPeripheryController.BluetoothPeripheryScanIsCompleted -= OnBluetoothPeripheryScanIsCompleted;
            }

            if (_deviceService != null)
            {
                _deviceService.DeviceConnected -= OnDeviceConnected;
                _deviceService.DevicePrepareForDisconnect -= OnDevicePrepareForDisconnect;
            }
        }

        /// <summary>
        /// Dropping back to NotConfigured and unsignalling the event makes the next device-ready
        /// wait depend on a fresh headset state message rather than one from the previous
        /// connection.
        /// </summary>
        private void OnDeviceConnected(object sender, EventArgs eventArgs)
        {
            _headsetState = HeadsetConnectionState.NotConfigured;
            _headsetStateIsUpdatedAtDeviceConnection.Reset();
        }

        private void OnDevicePrepareForDisconnect(object sender, EventArgs eventArgs)
        {
            BluetoothDeviceFoundCollection.Clear();
        }

        /// <summary>
        /// Runs when the "DeviceIsPreparedForWork" message arrives: it resets buttons, list and
        /// progress, then waits up to 5000 ms for a headset state. The wait's result is ignored, so
        /// on timeout the NotConfigured value set at connection still shows the prepare message. If
        /// a connected state arrived first, its message is left in place.
        /// </summary>
        private async void OnDeviceIsPreparedForWork()
        {
            CanStartScan = true;
            CanStopScan = false;
            BluetoothDeviceFoundCollection.Clear();
            ScanTimeElapsedMilliseconds = 0;
            _scanTimeElapsedTimer.Stop();

            await _headsetStateIsUpdatedAtDeviceConnection.WaitOneAsync(HeadsetStateFirstUpdateWaitTimeout);
            if (_headsetState == HeadsetConnectionState.NotConfigured)
                MessageText = Resources.Sensor_Blutooth_Headset_Scan_PrepareMessage;
        }

        private void OnBluetoothPeripheryDeviceFound(object sender, BluetoothPeripheryDeviceFoundArgs e)
        {
            // Posted to the dispatcher so the bound collection is changed on the UI thread; every
            // found event appends a new entry, with no check for an address already listed.
            BeginEventHandlerInvoke(() =>
            {
                BluetoothDeviceFoundCollection.Add(new BluetoothFoundDeviceViewModel(e.Name, e.Address));
            });
        }

        private const int ScanTimerTickIntervalMilliseconds = 50;

        private void OnBluetoothPeripheryScanIsCompleted(object sender, EventArgs e)
        {
            // Completions count only while a scan is marked as running, so one arriving after
            // StopBluetoothPeripheryScan has reset CanStopScan is dropped and does not overwrite
            // the stop result.
            if (!CanStopScan) return;

            BeginEventHandlerInvoke(() =>
            {
                CanStartScan = true;
                CanStopScan = false;
                MessageText = Resources.Sensor_Blutooth_Headset_Scan_SuccessfulCompleteMessage;
                // Forces the progress to full even when the scan ends before the timer reaches the
                // total.
                ScanTimeElapsedMilliseconds = ScanTimeMilliseconds;
                _scanTimeElapsedTimer.Stop();
            });
        }

        private void OnHeadsetConnectionStateChanged(HeadsetConnectionState headsetConnectionState)
        {
            BeginEventHandlerInvoke(() =>
            {
                // NotConfigured means no headset is set up, so scanning is allowed; any other
                // state blocks scanning and reports the headset as connected.
                if (headsetConnectionState == HeadsetConnectionState.NotConfigured)
                {
                    CanScanForHeadset = true;
                    MessageText = Resources.Sensor_Blutooth_Headset_Scan_PrepareMessage;
                }
                else
                {
                    CanScanForHeadset = false;
                    MessageText = Resources.Sensor_Blutooth_Headset_Scan_HeadsetIsConnected_Message;
                }

                ScanTimeElapsedMilliseconds = 0;
                _headsetState = headsetConnectionState;
                // Signalled only after the new state is stored, so a waiting
                // OnDeviceIsPreparedForWork reads this state when it resumes.
                _headsetStateIsUpdatedAtDeviceConnection.Set();
            });
        }

        private void OnHeadsetConnectionWasStarted()
        {
            // Blocks scanning as soon as a connection attempt begins, before any state message
            // decides the final value.
            CanScanForHeadset = false;
        }

        private const int StartStopOperationMinTimeoutMilliseconds = 800;
        private const int HeadsetStateFirstUpdateWaitTimeout = 5000;

        private async void StartBluetoothPeripheryScan()
        {
            NeedShowWaitProgressRing = true;
            // Created before the controller call so that the await after it is measured from the
            // start of the operation.
            var delayObject = new SmartDelay(StartStopOperationMinTimeoutMilliseconds);
            MessageText = Resources.Sensor_Blutooth_Headset_Scan_StartMessage;

            // Selection, list and buttons change before the await, so a second start cannot be
            // issued and the completion handler accepts results from this scan.
            SelectedBluetoothFoundDevice = null;
            BluetoothDeviceFoundCollection.Clear();
            CanStartScan = false;
            CanStopScan = true;

            var isOk = await _bluetoothPeripheryController.StartScanAsync();
            await delayObject.SleepIfNeedAsync();

            // Progress restarts from zero in both branches; the timer runs only when the
            // controller reports that the scan started, and failure restores the start button.
            ScanTimeElapsedMilliseconds = 0;
            if (isOk)
            {
                MessageText = Resources.Sensor_Blutooth_Headset_Scan_ProcessingMessage;
                _scanTimeElapsedTimer.Start();
            }
            else
            {
                MessageText = Resources.Sensor_Blutooth_Headset_Scan_StartFailMessage;
                CanStartScan = true;
                CanStopScan = false;
            }
            NeedShowWaitProgressRing = false;
        }

        /// <summary>
        /// Whatever the controller reports, the scan ends up treated as finished: timer stopped,
        /// progress full, start enabled and stop disabled.
        /// </summary>
        private async void StopBluetoothPeripheryScan()
        {
            NeedShowWaitProgressRing = true;
            var delayObject = new SmartDelay(StartStopOperationMinTimeoutMilliseconds);
            MessageText = Resources.Sensor_Blutooth_Headset_Scan_StopMessage;

            var successful = await _bluetoothPeripheryController.StopScanAsync();
            // Waits on the delay object created before the stop call, with the same 800 ms figure
            // used when starting.
            await delayObject.SleepIfNeedAsync();

            MessageText = successful ? Resources.Sensor_Blutooth_Headset_Scan_SuccessfulCompleteMessage : Resources.Sensor_Blutooth_Headset_Scan_StopFail;
            NeedShowWaitProgressRing = false;
            _scanTimeElapsedTimer.Stop();
            ScanTimeElapsedMilliseconds = ScanTimeMilliseconds;
            CanStartScan = true;
            CanStopScan = false;
        }

        /// <summary>
        /// Adds 50 ms per tick while below the total: at 59950 one more tick gives 60000, and the
        /// next tick finds 60000 not below 60000 and stops the timer.
        /// </summary>
        private void ScanTimeElapsedTimerTick(object sender, EventArgs eventArgs)
        {
            if (ScanTimeElapsedMilliseconds < ScanTimeMilliseconds)
                ScanTimeElapsedMilliseconds += ScanTimerTickIntervalMilliseconds;
            else _scanTimeElapsedTimer.Stop();
        }

        /// <summary>
        /// BeginInvoke queues the action and returns without waiting, so callers continue before
        /// the bound state changes.
        /// </summary>
        private void BeginEventHandlerInvoke(Action action)
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, action);
        }

        #endregion

        #region Local Members

        private readonly IDeviceService _deviceService;
        private readonly IBluetoothPeripheryController _bluetoothPeripheryController;
        private readonly DispatcherTimer _scanTimeElapsedTimer;
        private readonly ManualResetEvent _headsetStateIsUpdatedAtDeviceConnection;
        private HeadsetConnectionState _headsetState;

        #endregion   
    }
}
