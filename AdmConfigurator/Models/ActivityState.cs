/*
 * Two-state on/off value; InActive is 0, so a default-initialised value reads as inactive. Its
 * description keys pair with the EnumDescriptionTypeConverter named on the type.
 */
using System.ComponentModel;

namespace AdmConfigurator.Models
{
    [TypeConverter(typeof(Peldevio.UI.Converters.EnumDescriptionTypeConverter))]
    internal enum ActivityState
    {
        [Description("Enum_ActivityState_InActive")] InActive = 0,
        [Description("Enum_ActivityState_Active")] Active = 1
    }
}
