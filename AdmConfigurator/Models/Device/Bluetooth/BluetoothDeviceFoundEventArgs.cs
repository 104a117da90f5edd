/*
 * Carries the BluetoothDeviceInfo of a found device to event handlers; the value is set once in
 * the constructor.
 */
using InTheHand.Net.Sockets;
using System;

namespace AdmConfigurator.Models.Device.Bluetooth
{
    internal class BluetoothDeviceFoundEventArgs : EventArgs
    {
        public BluetoothDeviceInfo BluetoothDeviceInformation { get; private set; }

        public BluetoothDeviceFoundEventArgs(BluetoothDeviceInfo bluetoothDeviceInformation)
        {
            BluetoothDeviceInformation = bluetoothDeviceInformation;
        }
    }
}
