/*
 * Firmware up-to-date state; NotDefined is 0, so it is the default.
 */
namespace AdmConfigurator.Models
{
    internal enum FirmwareVersionActualityStatus
    {
        NotDefined = 0,
        Actual,
        NotActual
    }
}
