/*
 * Adds fuel level and fuel temperature, both read-only, to the common BLE sensor data, as the base
 * for the fuel-sensor info classes.
 */
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.ViewModels.Device;

namespace AdmConfigurator.Models.Device.Commands.BluetoothPeriphery.BleSensorAdm3x
{
    /// <summary>
    /// Базовый класс для представления информации о датчиках
    /// </summary>
    internal abstract class BleFuelSensorInfoBase : BleSensorInfoBase
	{
	    /// <summary>
		/// Уровень топлива
		/// </summary>
		public ushort FuelLevel { get; }

		/// <summary>
		/// Температура топлива
		/// </summary>
		public int FuelTemperature { get; }

        /// <summary>
        /// The device type comes third here but last in the base constructor. The fuel values are
        /// stored after the base has set the common fields.
        /// </summary>
        protected BleFuelSensorInfoBase(int index, string address, BleAutoCatchDeviceType bleDeviceType, uint firmwareVersion, int rssi, int lastMessageTimeSec,
            ushort fuelLevel, int fuelTemperature)
            : base (index, address, firmwareVersion, rssi, lastMessageTimeSec, bleDeviceType)
        {
            FuelLevel = fuelLevel;
            FuelTemperature = fuelTemperature;
        }
	}
}
