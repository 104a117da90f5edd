/*
 * Holds one Mielta Fantom fuel sensor's readings: battery voltage, angle, fuel percent and a flags
 * mask on top of the shared fuel data.
 */
using AdmConfigurator.ViewModels.Device;

namespace AdmConfigurator.Models.Device.Commands.BluetoothPeriphery.BleSensorAdm3x
{
    internal class BleMieltaFantomFuelSensorInfo : BleFuelSensorInfoBase
    {
        public float BatteryVoltage { get; }
        public uint Angle { get; }
        public uint FlagsMask { get; }
        public uint FuelPercent { get; }

        /// <summary>
        /// The last two arguments are fuel percent and then flags, the reverse of the property
        /// order. Swapping them at a call site silently mixes up FuelPercent and FlagsMask.
        /// </summary>
        public BleMieltaFantomFuelSensorInfo(int index, string address, BleAutoCatchDeviceType bleDeviceType, uint firmwareVersion, int rssi, int lastMessageTimeSec,
            ushort fuelLevel, int fuelTemperature,
            float batteryVoltage, uint angle, uint fuelLevelPercent, uint flags)
            : base(index, address, bleDeviceType, firmwareVersion, rssi, lastMessageTimeSec, fuelLevel, fuelTemperature)
        {
            BatteryVoltage = batteryVoltage;
            Angle = angle;
            FlagsMask = flags;
            FuelPercent = fuelLevelPercent;
        }
    }
}
