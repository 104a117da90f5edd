/*
 * Holds one Technocom TKLS Air sensor's readings: voltage and ADC level on top of the shared fuel
 * data.
 */
using AdmConfigurator.ViewModels.Device;

namespace AdmConfigurator.Models.Device.Commands.BluetoothPeriphery.BleSensorAdm3x
{
    internal class BleTechnocomTklsAirSensorInfo : BleFuelSensorInfoBase
    {
        public double Voltage { get; set; }
        public uint AdcLevel { get; set; }

        /// <summary>
        /// The fuelLevelPercent argument is stored as the base FuelLevel.
        /// </summary>
        public BleTechnocomTklsAirSensorInfo(int index, string address, BleAutoCatchDeviceType bleDeviceType, uint firmwareVersion, int rssi, int lastMessageTimeSec,
            ushort fuelLevelPercent, int fuelTemperature, double voltage, uint adcLevel)
            : base(index, address, bleDeviceType, firmwareVersion, rssi, lastMessageTimeSec, fuelLevelPercent, fuelTemperature)
        {
            this.Voltage = voltage;
            this.AdcLevel = adcLevel;
        }
    }
}
