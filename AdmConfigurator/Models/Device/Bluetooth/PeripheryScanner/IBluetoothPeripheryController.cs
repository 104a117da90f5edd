/*
 * Contract for the device's Bluetooth periphery: a scan is started and stopped by call, with found
 * devices and completion reported through events, and headset connect and disconnect take an
 * address and report their result through a separate event.
 */
using System;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device.Commands.BluetoothPeriphery;

namespace AdmConfigurator.Models.Device.Bluetooth.PeripheryScanner
{
    internal enum BluetoothPeripheryConnectionState
    {
        NotConfigured,
        NotPaired,
        Paired,
        Connected
    }

    internal interface IBluetoothPeripheryController
    {
        Task<bool> StartScanAsync();
        Task<bool> StopScanAsync();
        Task<bool> ConnectHeadsetAsync(string headsetAddress);
        Task<bool> DisconnectHeadsetAsync(string headsetAddress);
        Task<BluetoothDeviceInformation> GetBluetoothDeviceInfoAsync();

        event EventHandler<BluetoothPeripheryDeviceFoundArgs> BluetoothPeripheryDeviceFound;
        event EventHandler BluetoothPeripheryScanIsCompleted;
        event EventHandler<HeadsetConnectionOperationResultArgs> HeadsetConnectionOperationIsFinished;
    }
}
