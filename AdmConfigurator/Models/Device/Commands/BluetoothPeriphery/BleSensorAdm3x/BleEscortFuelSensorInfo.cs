/*
 * Holds one Escort fuel sensor's readings: the shared fuel level and temperature from the base
 * plus a voltage.
 */
using AdmConfigurator.ViewModels.Device;

namespace AdmConfigurator.Models.Device.Commands.BluetoothPeriphery.BleSensorAdm3x
{
    internal class BleEscortFuelSensorInfo : BleFuelSensorInfoBase
    {
        public double Voltage { get; }

        public BleEscortFuelSensorInfo(int index, string address, BleAutoCatchDeviceType bleDeviceType, uint firmwareVersion, int rssi,
            int lastMessageTimeSec,
            ushort fuelLevel, int fuelTemperature, double voltage)
            : base(index, address, bleDeviceType, firmwareVersion, rssi, lastMessageTimeSec, fuelLevel, fuelTemperature)
        {
            // Voltage has no setter, so this is the only place it is assigned.
            Voltage = voltage;
        }
    }
}
