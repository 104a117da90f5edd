/*
 * Stages of a firmware update, each reported to the status view with its own status.
 */
namespace AdmConfigurator.Models.Update.Firmware
{
    enum FirmwareUpdateStatusType
    {
        Download,
        SelectFile,
        PrepareDevice,
        CopyFile,
    }
}
