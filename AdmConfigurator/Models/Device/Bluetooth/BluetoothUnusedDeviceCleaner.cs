/*
 * Unpairs Bluetooth devices that pass the name filter and were last used more than seven days ago.
 * The constructor builds a private scanner that logs found devices, and Start stores the pairing
 * signal and starts that scanner. Each found device is checked and its address collected; when the
 * first round completes, the handler stops the scanner and a background task removes the collected
 * addresses one at a time. Each removal waits up to a minute on the shared AutoResetEvent, so it
 * runs between pairing operations, and sets the event again afterwards.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using AdmConfigurator.Models.Logging;
using InTheHand.Net;
using InTheHand.Net.Bluetooth;
using NLog;

using ThreadingTasks = System.Threading.Tasks;

namespace AdmConfigurator.Models.Device.Bluetooth
{
    internal class BluetoothUnusedDeviceCleaner : IBluetoothUnusedDeviceCleaner
    {
        /// <summary>
        /// Age in days, compared with a strict greater-than against the device's LastUsed value.
        /// </summary>
        private const double DeviceLastUsedDaysThreshold = 7;
        /// <summary>
        /// 60 000 ms, one minute of waiting per device before that device is skipped.
        /// </summary>
        private const int PairOperationFinishingWaitTimeoutMilliseconds = 1000 * 60;

        private readonly ILogger _bluetoothLogger = LogManager.GetLogger("BluetoothLogger");
        private readonly IBluetoothScanner _bluetoothScanner;
        private readonly IBluetoothDeviceFilter _bluetoothDeviceFilter;
        /// <summary>
        /// Filled on scanner threads by OnDeviceFound and read by ExecuteCleaning; it is never
        /// cleared, so addresses remain after cleaning.
        /// </summary>
        private readonly List<BluetoothAddress> _unusedDeviceAddresses;
        /// <summary>
        /// Shared with pairing code and must be assigned by Start before any removal runs; waiting
        /// on it keeps unpairing from overlapping pairing.
        /// </summary>
        private AutoResetEvent _pairingOperationIsFinishedSignal;

        public BluetoothUnusedDeviceCleaner(IBluetoothDeviceFilter bluetoothDeviceFilter)
        {
            _bluetoothScanner = new BluetoothScanner("UnusedDeviceScanner", false, true);
            _bluetoothScanner.DeviceFound += OnDeviceFound;
            _bluetoothScanner.ScanIsCompleted += OnScanIsCompleted;

            _bluetoothDeviceFilter = bluetoothDeviceFilter;
            _unusedDeviceAddresses = new List<BluetoothAddress>();
        }

        public void Start(AutoResetEvent pairingOperationIsFinishedSignal)
        {
            if (pairingOperationIsFinishedSignal == null)
            {
                throw new ArgumentNullException(nameof(pairingOperationIsFinishedSignal));
            }
            _pairingOperationIsFinishedSignal = pairingOperationIsFinishedSignal;
            _bluetoothScanner.StartScan();
        }

        private void OnDeviceFound(object sender, BluetoothDeviceFoundEventArgs bluetoothDeviceFoundEventArgs)
        {
            var deviceInfo = bluetoothDeviceFoundEventArgs.BluetoothDeviceInformation;

            // A null name after normalisation drops the device before the prefix check.
            var normalizedDeviceName = _bluetoothDeviceFilter.NormalizeDeviceName(deviceInfo.DeviceName);
            if (normalizedDeviceName == null)
            {
                return;
            }
            if (!_bluetoothDeviceFilter.FilterDeviceByNamePrefix(normalizedDeviceName))
            {
                return;
            }

            // Example: a LastUsed eight days before UtcNow gives TotalDays 8 > 7, so the device is
            // queued for removal, while exactly seven days is not.
            var deviceIsUnused = this.CheckDeviceIsUnused(deviceInfo.LastUsed);
            if (!deviceIsUnused)
            {
                return;
            }

            var deviceAddress = deviceInfo.DeviceAddress;
            if (deviceAddress != null)
            {
                using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
                {
                    _bluetoothLogger.Trace("Unused device added to clean list. Address: {0}", deviceAddress);
                }
                _unusedDeviceAddresses.Add(deviceAddress);
            }
        }

        private void OnScanIsCompleted(object sender, EventArgs eventArgs)
        {
            // Stopping inside the handler clears the scanner's flag before its restart check, so
            // no further round starts; cleaning is then moved off the scanner's thread.
            _bluetoothScanner.StopScan();
            ThreadingTasks.Task.Run(new Func<ThreadingTasks.Task>(this.ExecuteCleaning));
        }

        private async ThreadingTasks.Task ExecuteCleaning()
        {
            // Awaiting each removal keeps them strictly sequential, so five addresses can take up
            // to five minutes if the signal never arrives.
            foreach (var unusedDeviceAddress in this._unusedDeviceAddresses)
            {
                await this.RemoveUnusedDeviceAsync(unusedDeviceAddress);
            }
        }

        private async ThreadingTasks.Task RemoveUnusedDeviceAsync(BluetoothAddress unusedDeviceAddress)
        {
            await ThreadingTasks.Task.Run(async () =>
            {
                this._bluetoothLogger.Trace("Starting remove unused device. Address: {0}...", unusedDeviceAddress);
                // On timeout this yields false and the device is only logged, not retried.
                var signalReceived = await _pairingOperationIsFinishedSignal.WaitOneAsync(PairOperationFinishingWaitTimeoutMilliseconds);
                if (signalReceived)
                {
                    this._bluetoothLogger.Trace("Removing unused device: connection available signal received. Address: {0}...", unusedDeviceAddress);
                    this.RemoveUnusedDevice(unusedDeviceAddress);
                    // Re-signals the event after removal so the next waiter, either the next
                    // address or a pairing operation, is not left blocked.
                    this._pairingOperationIsFinishedSignal.Set();
                }
                else
                {
                    using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
                    {
                        this._bluetoothLogger.Trace("Execute clean wait timeout expired. Address: {0}", unusedDeviceAddress);
                    }
                }
            });
        }

        private void RemoveUnusedDevice(BluetoothAddress unusedDeviceAddress)
        {
            using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
            {
                try
                {
                    _bluetoothLogger.Trace("Unpairing unused device. Address: {0}...", unusedDeviceAddress);
                    // RemoveDevice reports failure by returning false; exceptions are caught and
                    // logged here, so the caller still sets the event and continues with the next
                    // address.
                    if (!BluetoothSecurity.RemoveDevice(unusedDeviceAddress))
                    {
                        _bluetoothLogger.Info("Unpairing unused device failed. Address: {0}.", unusedDeviceAddress);
                    }
                    else
                    {
                        _bluetoothLogger.Info("Unpairing unused device is successfull. Address: {0}.", unusedDeviceAddress);
                    }
                }
                catch (Exception ex)
                {
                    _bluetoothLogger.Error(ex, "Ошибка при удалении неиспользуемого устройства. Адрес: {0}", unusedDeviceAddress);
                }
            }
        }

        private bool CheckDeviceIsUnused(DateTime lastSeenDateTime)
        {
            return DateTime.UtcNow.Subtract(lastSeenDateTime).TotalDays > DeviceLastUsedDaysThreshold;
        }
    }
}
