/*
 * Tells updates of the application itself apart from device firmware updates.
 */
namespace AdmConfigurator.Models.Update
{
    enum UpdateType
    {
        Configurator,
        Firmware
    }
}
