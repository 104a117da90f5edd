/*
 * Single access point for the firmware, configurator and manual updaters, with one Close for the
 * whole service.
 */
namespace AdmConfigurator.Models.Update.Service
{
    using Configurator;
    using Firmware;
    using Manual;

    interface IUpdateService
    {
        IFirmwareUpdater GetFirmwareUpdater();
        IConfiguratorUpdater GetConfiguratorUpdater();
        IManualUpdater GetManualUpdater();

        void Close();
    }
}
