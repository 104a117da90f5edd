/*
 * Holds one Bluetooth peripheral's type, name, address and connection state as read from a
 * BTDEVINFO reply, with get-only properties set once by the constructor. Name and address are null
 * when the reply reports no configured address.
 */
using System;
using AdmConfigurator.Models.Device.Bluetooth.PeripheryScanner;

namespace AdmConfigurator.Models.Device.Commands.BluetoothPeriphery
{
    [CLSCompliant(false)]
    internal class BluetoothDeviceInformation
    {
        public BluetoothPeripheryType Type { get; }

        public string Name { get; }

        public string Address { get; }
        public BluetoothPeripheryConnectionState ConnectionState { get; }

        public BluetoothDeviceInformation(BluetoothPeripheryType type, string name, string address,
            BluetoothPeripheryConnectionState connectionState)
        {
            Type = type;
            Name = name;
            Address = address;
            ConnectionState = connectionState;
        }
    }
}
