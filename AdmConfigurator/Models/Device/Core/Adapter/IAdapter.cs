/*
 * Contract for one connection channel: Initialize takes the pairing-finished signal, discovery
 * starts and stops by call, found and lost devices arrive through events, DeviceFactory creates
 * devices, and name and IMEI filter settings can be passed in.
 */
using System;
using System.Threading;
using System.Windows.Controls;
using NLog;

namespace AdmConfigurator.Models.Device.Core.Adapter
{
    internal interface IAdapter
    {
        event EventHandler<AdapterDeviceEventArgs> DeviceFound;
        event EventHandler<AdapterDeviceEventArgs> DeviceLost;

        AdapterType AdapterType { get; }
        IDeviceFactory DeviceFactory { get; }
        bool IsInitialized { get; }

        void Initialize(AutoResetEvent pairingOperationIsFinishedSignal);
        void Close();
        
        void StartDiscovery();
        void StopDiscovery();
        void ClearActiveDevices();
        void SetDeviceNameImeiPart(string deviceNameImeiPart);
        void SetImeiFilterState(bool isImeiFilterEnabled);
    }
}
