/*
 * Event data carrying a found peripheral device's name and address as strings, both fixed once the
 * constructor sets them.
 */
using System;

namespace AdmConfigurator.Models.Device.Bluetooth.PeripheryScanner
{
    internal class BluetoothPeripheryDeviceFoundArgs : EventArgs
    {
        public string Name { get; private set; }

        public string Address { get; private set; }

        public BluetoothPeripheryDeviceFoundArgs(string name, string address)
        {
            Name = name;
            Address = address;
        }
    }
}
