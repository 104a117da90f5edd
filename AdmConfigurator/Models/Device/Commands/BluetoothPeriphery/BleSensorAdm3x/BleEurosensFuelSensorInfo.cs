/*
 * Holds one Eurosens fuel sensor's readings: the shared fuel data plus battery percent and serial
 * number, both read-only after construction.
 */
using AdmConfigurator.ViewModels.Device;

namespace AdmConfigurator.Models.Device.Commands.BluetoothPeriphery.BleSensorAdm3x
{
    internal class BleEurosensFuelSensorInfo : BleFuelSensorInfoBase
    {
        /// <summary>
        /// Stored as a byte, so the value is limited to 0–255.
        /// </summary>
        public byte BatteryPercent { get; }
        public uint SerialNumber { get; }
        public BleEurosensFuelSensorInfo(int index, string address, BleAutoCatchDeviceType bleDeviceType, uint firmwareVersion, int rssi, int lastMessageTimeSec,
            ushort fuelLevel, int fuelTemperature, byte batteryPercent, uint serialNumber)
            : base(index, address, bleDeviceType, firmwareVersion, rssi, lastMessageTimeSec, fuelLevel, fuelTemperature)
        {
            BatteryPercent = batteryPercent;
            SerialNumber = serialNumber;
        }
    }
}
