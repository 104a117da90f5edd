/*
 * Contract for the dispatcher over adapters: after Initialize it starts discovery on a chosen
 * adapter type, exposes the connected ActiveDevice, reports the lifecycle from adapter setup to
 * disconnect through events, and lets discovery restart on connection loss be switched on or off.
 */
using System;
using AdmConfigurator.Models.Device.Core.Adapter;

namespace AdmConfigurator.Models.Device.Core
{
    internal interface IDeviceDispatcher
    {
        event EventHandler<AdaptersInitializedEventArgs> AdaptersInitialized;
        event EventHandler DeviceConnected;
        event EventHandler<ConnectionAttemptStatusChangedArgs> DeviceConnectionAttemptStatusChanged;
        event EventHandler DevicePrepareForDisconnect;
        event EventHandler<DeviceDisconnectedEventArgs> DeviceDisconnected;
        
        IDevice ActiveDevice { get; }

        void Initialize();
        void Close();
        
        void StartDiscovery(AdapterType adapterType);
        void StopDiscovery();

        AdapterType? GetActiveAdapterType();

        void RequestDeviceDisconnect(bool isErrorOccurred);
        void EnableDiscoveryStartOnConnectionLost();
        void DisableDiscoveryStartOnConnectionLost();
        void SetDeviceNameImeiPart(string deviceNameImeiPart);
        void SetImeiFilterState(bool isImeiFilterEnabled);
    }
}
