/*
 * Codes for stopping (0) or starting (1) a CAN bus scan.
 */
namespace AdmConfigurator.Models.Device.Commands.CanBus
{
    internal enum CanBusScanCommandCode
    {
        StopScan = 0x00,
        StartScan = 0x01,
    }
}
