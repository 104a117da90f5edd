/*
 * Runs repeated Bluetooth device discovery on background tasks and reports progress through three
 * events. StartScan sets a volatile flag and launches a task that raises ScannerIsPreparedForWork,
 * runs one blocking inquiry, raises DeviceFound for each result and then ScanIsCompleted. While
 * the flag stays set, a new round starts about one second later. StopScan only clears the flag,
 * which the running round checks after the inquiry and before each device, so a stop does not
 * interrupt an inquiry already in progress. The events are raised on thread-pool threads, not on
 * the caller's thread.
 */
using System;
using AdmConfigurator.Models.Logging;
using InTheHand.Net.Sockets;
using NLog;
using ThreadingTasks = System.Threading.Tasks;


namespace AdmConfigurator.Models.Device.Bluetooth
{
    internal class BluetoothScanner : IBluetoothScanner
    {
        public event EventHandler ScannerIsPreparedForWork;
        public event EventHandler ScanIsCompleted;
        public event EventHandler<BluetoothDeviceFoundEventArgs> DeviceFound;

        /// <summary>
        /// Pause in milliseconds between the end of one discovery round and the start of the next.
        /// </summary>
        private const int ScanRestartTimeout = 1000;
        /// <summary>
        /// Inquiry length per round, so each DiscoverDevices call can block for about five seconds.
        /// </summary>
        private const int ScanTimeMilliseconds = 5000;

        private readonly ILogger _bluetoothLogger = LogManager.GetLogger("BluetoothLogger");
        /// <summary>
        /// Written by StartScan and StopScan on the caller's thread and read by the discovery
        /// tasks, hence volatile; it is the only cancellation signal the loop has.
        /// </summary>
        private volatile bool _isScanning;
        private readonly string _scannerName;
        private readonly bool _showOnlyOnlineDevices;
        private readonly bool _needLogFoundDevices;

        public BluetoothScanner(string scannerName, bool showOnlyOnlineDevices, bool needLogFoundDevices = false)
        {
            _scannerName = scannerName;
            _showOnlyOnlineDevices = showOnlyOnlineDevices;
            _needLogFoundDevices = needLogFoundDevices;
        }

        public void StartScan()
        {
            // A repeat call while the flag is set returns here, so calling StartScan twice in a
            // row does not start a second loop.
            if (_isScanning)
            {
                return;
            }
            using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
            {
                LogInfoMessage("Start Bluetooth device discovery...");
            }
            _isScanning = true;
            RunDeviceDiscoveryTask();
        }

        public void StopScan()
        {
            using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
            {
                LogInfoMessage("Stop Bluetooth device discovery...");
            }
            // This does not wait for the running round; the round ends at its next flag check, and
            // a round already past its last check still raises ScanIsCompleted.
            _isScanning = false;
        }

        private void RunDeviceDiscoveryTask()
        {
            ThreadingTasks.Task.Run(() =>
            {
                try
                {
                    this.RaiseScannerIsPrepared();
                    this.LogInfoMessage("Discovery started successfully");

                    using (var bluetoothClient = new BluetoothClient())
                    {
                        // Both filter flags follow _showOnlyOnlineDevices; the unused-device
                        // cleaner passes false here.
                        var unknown = _showOnlyOnlineDevices;
                        var discoverableOnly = _showOnlyOnlineDevices;
                        bluetoothClient.InquiryLength = TimeSpan.FromMilliseconds(ScanTimeMilliseconds);
                        var discoDevices = bluetoothClient.DiscoverDevices(null, true, true, unknown, discoverableOnly);

                        // A stop during the blocking inquiry is caught here; returning skips both
                        // ScanIsCompleted and the restart.
                        if (!this._isScanning)
                        {
                            this.LogInfoMessage("Discovery cancelled #1");
                            return;
                        }

                        foreach (var bluetoothDeviceInfo in discoDevices)
                        {
                            if (!this._isScanning)
                            {
                                this.LogInfoMessage("Discovery cancelled #2");
                                return;
                            }
                            if (this._needLogFoundDevices)
                            {
                                BluetoothLoggerHelper.LogFoundDevice(bluetoothDeviceInfo.DeviceName, bluetoothDeviceInfo.DeviceAddress.ToString(),
                                    this._scannerName);
                            }
                            this.RaiseDeviceFound(new BluetoothDeviceFoundEventArgs(bluetoothDeviceInfo));
                        }
                    }

                    // Handlers run before the restart check below, so a handler that calls
                    // StopScan, as the cleaner does, prevents the next round.
                    RaiseScanIsCompleted();
                    LogInfoMessage("Discovery completed");

                    if (_isScanning)
                    {
                        // The restart runs on a separate task after the delay, and the flag is
                        // checked again so that a stop during the pause ends the loop.
                        ThreadingTasks.Task.Run(async () =>
                        {
                            await ThreadingTasks.Task.Delay(ScanRestartTimeout);
                            if (_isScanning)
                            {
                                RunDeviceDiscoveryTask();
                            }
                        });
                    }
                }
                catch (Exception ex)
                {
                    // A failure ends the loop with no ScanIsCompleted and no restart, while the
                    // flag stays set, so StartScan returns early until StopScan is called.
                    LogErrorMessage(ex, "Error when running discovery");
                }
            });
        }

        private void LogInfoMessage(string message)
        {
            using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
            {
                _bluetoothLogger.Info("Scanner: {0}. {1}", _scannerName, message);
            }
        }

        private void LogErrorMessage(Exception ex, string message)
        {
            using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
            {
                _bluetoothLogger.Error(ex, "Scanner: " + _scannerName + ". " + message);
            }
        }

        /// <summary>
        /// The ?. skips the call when nobody is subscribed; these raisers are virtual and can be
        /// overridden.
        /// </summary>
        protected virtual void RaiseScannerIsPrepared()
        {
            ScannerIsPreparedForWork?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void RaiseScanIsCompleted()
        {
            ScanIsCompleted?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void RaiseDeviceFound(BluetoothDeviceFoundEventArgs e)
        {
            DeviceFound?.Invoke(this, e);
        }
    }
}
