/*
 * Firmware source: the downloaded actual firmware or a file the user selected.
 */
namespace AdmConfigurator.Models.Update.Firmware
{
    enum FirmwareUpdateMethod
    {
        Actual,
        Selected
    }
}
