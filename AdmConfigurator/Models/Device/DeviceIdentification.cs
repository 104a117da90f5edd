using AdmConfigurator.Models.Configuration;

namespace AdmConfigurator.Models.Device
{
    /// <summary>
    /// Идентификация подключенного устройства: тип и версии прошивки
    /// </summary>
    internal class DeviceIdentification : IDeviceIdentification
    {
        /// <summary>
        /// Тип устройства
        /// </summary>
        public DeviceType DeviceType { get; }

        /// <summary>
        /// Версия прошивки
        /// </summary>
        public uint FirmwareVersion { get; }

        /// <summary>
        /// Минорная версия прошивки (0, пока не считана с устройства)
        /// </summary>
        public uint MinorFirmwareVersion { get; private set; }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="deviceType">Тип устройства</param>
        /// <param name="firmwareVersion">Версия прошивки</param>
        public DeviceIdentification(DeviceType deviceType, uint firmwareVersion)
        {
            // The type and major version are fixed here. The minor version stays 0 until
            // SetDeviceMinorFirmwareVersion is called.
            DeviceType = deviceType;
            FirmwareVersion = firmwareVersion;
        }

        /// <summary>
        /// Установить минорную версию прошивки, считанную с устройства
        /// </summary>
        /// <param name="minorFirmwareVersion">Минорная версия прошивки</param>
        public void SetDeviceMinorFirmwareVersion(uint minorFirmwareVersion)
        {
            // Can be called again; the last value read replaces the earlier one.
            MinorFirmwareVersion = minorFirmwareVersion;
        }
    }
}
