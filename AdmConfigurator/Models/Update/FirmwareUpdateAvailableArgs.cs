/*
 * Event data that carries the firmware version number, as an unsigned integer, supplied when the
 * event is raised.
 */
using System;

namespace AdmConfigurator.Models.Update
{
    class FirmwareUpdateAvailableArgs: EventArgs
    {
        public uint ActualFirmwareVersion { get; private set; }

        public FirmwareUpdateAvailableArgs(uint actualFirmwareVersion)
        {
            ActualFirmwareVersion = actualFirmwareVersion;
        }
    }
}
