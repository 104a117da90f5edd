/*
 * Holds one Escort DU BLE sensor's data: the shared fuel fields, passed to BleFuelSensorInfoBase,
 * plus a mode and angle-related readings.
 */
using System.ComponentModel;
using AdmConfigurator.ViewModels.Device;
using Peldevio.UI.Converters;

namespace AdmConfigurator.Models.Device.Commands.BluetoothPeriphery.BleSensorAdm3x
{
    internal class BleEscortDuSensorInfo : BleFuelSensorInfoBase
    {
        /// <summary>
        /// Only codes 0 and 6 are named. Any other mode code cast into Mode keeps its number but
        /// has no description.
        /// </summary>
        [TypeConverter(typeof(EnumDescriptionTypeConverter))]
        public enum Mode
        {
            [Description("Enum_BleFuelSensor_EscortDu_SensorMode_None")]
            None = 0,

            // Выход тип "Угол"
            [Description("Enum_BleFuelSensor_EscortDu_SensorMode_Du")]
            AngleSensor = 6,
        }

        public Mode SensorMode { get; set; }
        /// <summary>
        /// Nothing here ties these values to SensorMode; they are stored exactly as passed.
        /// </summary>
        public uint AngleOrRotationCount { get; set; }
        public double VoltageMv { get; set; }
        public uint TrigerEventOrRotSpeed { get; set; }
        public uint LowerAngle { get; set; }
        public uint UpperAngle { get; set; }

        /// <summary>
        /// The last six arguments map one-to-one onto the settable properties, and each property
        /// can still be changed after construction.
        /// </summary>
        public BleEscortDuSensorInfo(int index, string address, BleAutoCatchDeviceType bleDeviceType, uint firmwareVersion, int rssi,
            int lastMessageTimeSec,
            ushort fuelLevel, int fuelTemperature, Mode sensorMode, uint angleOrRotationCount, double voltageMv, uint trigerEventOrRotSpeed,
            uint lowerAngle, uint upperAngle)
            : base(index, address, bleDeviceType, firmwareVersion, rssi, lastMessageTimeSec, fuelLevel, fuelTemperature)
        {
            SensorMode = sensorMode;
            AngleOrRotationCount = angleOrRotationCount;
            VoltageMv = voltageMv;
            TrigerEventOrRotSpeed = trigerEventOrRotSpeed;
            LowerAngle = lowerAngle;
            UpperAngle = upperAngle;
        }
    }
}
