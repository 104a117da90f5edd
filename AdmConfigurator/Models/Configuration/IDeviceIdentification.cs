namespace AdmConfigurator.Models.Configuration
{
    /// <summary>
    /// Read-only identity. Nothing in this view sets these values.
    /// </summary>
    internal interface IDeviceIdentification
    {
        DeviceType DeviceType { get; }

        //Заполняется после чтения конфигурации
        uint FirmwareVersion { get; }

        //Заполняется после чтения конфигурации
        uint MinorFirmwareVersion { get; }
    }
}
