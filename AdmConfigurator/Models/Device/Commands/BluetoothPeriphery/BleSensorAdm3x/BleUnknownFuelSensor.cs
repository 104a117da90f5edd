/*
 * Stands for a paired fuel sensor of unknown kind, with firmware, fuel level and temperature all
 * passed as 0.
 */
namespace AdmConfigurator.Models.Device.Commands.BluetoothPeriphery.BleSensorAdm3x
{
    internal class BleUnknownFuelSensor : BleFuelSensorInfoBase
    {
        public BleUnknownFuelSensor(int index, string address, BleAutoCatchDeviceType bleDeviceType, int rssi, int lastMessageTimeSec)
            : base(index, address, bleDeviceType, 0, rssi, lastMessageTimeSec, 0, 0)
        {
        }
    }
}
