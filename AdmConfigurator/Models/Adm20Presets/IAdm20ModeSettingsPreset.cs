/*
 * A read-only ADM20 mode settings bundle: short and detailed text describing it, plus the
 * IAdm20ModeSettings it carries.
 */
using AdmConfigurator.Models.Configuration.SensorSettings.Adm20;

namespace AdmConfigurator.Models.Adm20Presets
{
    internal interface IAdm20ModeSettingsPreset
    {
        string ShortDescription { get; }
        string DetailedDescription { get; }
        IAdm20ModeSettings ModeSettings { get; }
    }
}
