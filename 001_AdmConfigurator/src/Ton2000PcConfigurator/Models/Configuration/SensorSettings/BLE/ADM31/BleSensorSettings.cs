using AdmConfigurator.Models.Device.Bluetooth.BLE;
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.SensorSettings.BLE.ADM31
{
    /// <summary>
    /// Настройки одного BLE-датчика, прописанного в устройстве
    /// </summary>
    [ProtoContract(SkipConstructor = true)]
    internal class BleSensorSettings : IBleSensorSettings
    {
        /// <summary>
        /// Индекс датчика в устройстве
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// MAC-адрес датчика (null, если датчик не прописан)
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// Тип датчика
        /// </summary>
        public BleSensorType SensorType { get; set; }

        /// <summary>
        /// Создает настройки датчика без адреса
        /// </summary>
        /// <param name="index">Индекс датчика</param>
        /// <param name="sensorType">Тип датчика</param>
        public BleSensorSettings(int index, BleSensorType sensorType)
        {
            Index = index;
            SensorType = sensorType;
        }
    }
}
