using AdmConfigurator.Models.Update.Configurator;

namespace AdmConfigurator.Models.Update.Firmware
{
    /// <summary>
    /// Парсер ченжлога прошивки. Ченжлог прошивки хранится в том же JSON-формате, что и ченжлог конфигуратора.
    /// </summary>
    internal class FirmwareChangeLogParser : ConfiguratorChangeLogParser
    {
    }
}
