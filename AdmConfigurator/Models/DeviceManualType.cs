/*
 * Selects a device manual, numbered 0 to 9 from Adm007 in the listed order. Each Description is
 * the upper-case model name without the underscore, so Adm700_3G maps to "ADM7003G".
 */
using System.ComponentModel;

namespace AdmConfigurator.Models
{
    [TypeConverter(typeof(Peldevio.UI.Converters.EnumDescriptionTypeConverter))]
    internal enum DeviceManualType
    {
        [Description("ADM007")] Adm007 = 0,
        [Description("ADM50")] Adm50,
        [Description("ADM100")] Adm100,
        [Description("ADM300")] Adm300,
        [Description("ADM600")] Adm600,
        [Description("ADM700")] Adm700,
        [Description("ADM7003G")] Adm700_3G,
        [Description("ADM20")] Adm20,
        [Description("ADM21")] Adm21,
        [Description("ADM1")] Adm1
    }
}
