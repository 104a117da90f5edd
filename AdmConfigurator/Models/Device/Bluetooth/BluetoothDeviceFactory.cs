/*
 * Builds a new BluetoothDevice, with its own connection, for each address passed to CreateDevice.
 */
using AdmConfigurator.Models.Device.Core;

namespace AdmConfigurator.Models.Device.Bluetooth
{
    internal class BluetoothDeviceFactory : IDeviceFactory
    {
        public IDevice CreateDevice(string address)
        {
            return new BluetoothDevice(address);
        }
    }
}
