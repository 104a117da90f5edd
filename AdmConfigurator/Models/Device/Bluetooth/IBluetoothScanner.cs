/*
 * Bluetooth scanner contract: started and stopped by call, with readiness, found devices and scan
 * completion reported through events.
 */
using System;

namespace AdmConfigurator.Models.Device.Bluetooth
{
    internal interface IBluetoothScanner
    {
        event EventHandler ScannerIsPreparedForWork;
        event EventHandler ScanIsCompleted;
        event EventHandler<BluetoothDeviceFoundEventArgs> DeviceFound;

        void StartScan();
        void StopScan();
    }
}
