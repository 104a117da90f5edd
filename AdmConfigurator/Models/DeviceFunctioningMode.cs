/*
 * Device operating mode: Beacon is 0 and the default, while Tracker is 1 and Hybrid is 2 by
 * position. Description keys pair with the attached converter.
 */
using System.ComponentModel;

namespace AdmConfigurator.Models
{
    [TypeConverter(typeof(Peldevio.UI.Converters.EnumDescriptionTypeConverter))]
    internal enum DeviceFunctioningMode
    {
        [Description("Enum_DeviceFunctioningMode_Beacon")] Beacon = 0,
        [Description("Enum_DeviceFunctioningMode_Tracker")] Tracker,
        [Description("Enum_DeviceFunctioningMode_Hybrid")] Hybrid
    }
}
