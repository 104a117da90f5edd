/*
 * Which SIM is preferred: None is 0 and the default, Sim0 is 1 and Sim1 is 2, so each value is the
 * slot index plus one.
 */
using System.ComponentModel;

namespace AdmConfigurator.Models
{
    [TypeConverter(typeof(Peldevio.UI.Converters.EnumDescriptionTypeConverter))]
    public enum SimPriority
    {
        [Description("Enum_SimPriority_NoPriority")] None = 0,
        [Description("Enum_SimPriority_Sim0")] Sim0 = 1,
        [Description("Enum_SimPriority_Sim1")] Sim1 = 2
    }
}
