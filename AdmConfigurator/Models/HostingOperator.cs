/*
 * Server hosting preset choice. Unknown is 0 yet pairs with the Enum_HostingPreset_Custom
 * description key. The remaining twelve members take implicit values 1 to 12 in the listed order,
 * starting with Default at 1, so inserting or reordering members changes the number of every later
 * preset. Description keys pair with the EnumDescriptionTypeConverter attached to the type.
 */
using System.ComponentModel;

namespace AdmConfigurator.Models
{
    [TypeConverter(typeof(Peldevio.UI.Converters.EnumDescriptionTypeConverter))]
    internal enum HostingOperator
    {
        [Description("Enum_HostingPreset_Custom")] Unknown = 0,
        [Description("Enum_HostingPreset_Default")] Default,
        [Description("Enum_HostingPreset_Melriza")] Melriza,
        [Description("Enum_HostingPreset_Wialon")] Wialon,
        [Description("Enum_HostingPreset_GlonassSoft")] GlonassSoft,
        [Description("Enum_HostingPreset_Omnicom")] Omnicom,
        [Description("Enum_HostingPreset_Globars")] Globars,
        [Description("Enum_HostingPreset_Rnis")] Rnis,
        [Description("Enum_HostingPreset_Ruhavik")] Ruhavik,
        [Description("Enum_HostingPreset_EraGlonass")] EraGlonass,
        [Description("Enum_HostingPreset_LiveGpsTracking")] LiveGpsTracking,
        [Description("Enum_HostingPreset_Axenta")] Axenta,
        [Description("Enum_HostingPreset_Pilot")] Pilot
    }
}
