/*
 * Holds the decoded state of one ADM BLE sensor and always passes the ADM device type to its base.
 */
using AdmConfigurator.ViewModels.Device;

namespace AdmConfigurator.Models.Device.Commands.BluetoothPeriphery.BleSensorAdm3x
{
    /// <summary>
    /// Информация о BLE-датчике ADM
    /// </summary>
    internal class BleAdmSensorInfo : BleSensorInfoBase
    {
        /// <summary>
        /// Temperature, Light, Humidity, Angle and IsAlarmState stay settable because
        /// BleSensorInfoCommand fills them after construction, and only for the matching sensor
        /// types. Otherwise they keep their defaults.
        /// </summary>
        public float Temperature { get; set; }

        public float Light { get; set; }

        public uint Humidity { get; set; }

        public uint Angle { get; set; }

        public float Voltage { get; }

        public bool IsAlarmState { get; set; }

        public BleAdmSensorStatus Status { get; }

        public BleAdmSensorType SensorType { get; }

        public BleAdm31PacketType PacketType { get; }

        /// <summary>
        /// Identity, voltage, status and type are fixed here and cannot change afterwards.
        /// </summary>
        public BleAdmSensorInfo(int index, string address, BleAdmSensorType sensorType, BleAdm31PacketType packetType, uint firmwareVersion,
            int rssi, BleAdmSensorStatus status, float voltage, int lastMessageTimeSec)
            : base(index, address, firmwareVersion, rssi, lastMessageTimeSec, BleAutoCatchDeviceType.ADM)
        {
            SensorType = sensorType;
            PacketType = packetType;
            Status = status;
            Voltage = voltage;
        }
    }
}
