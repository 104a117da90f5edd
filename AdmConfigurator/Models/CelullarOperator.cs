/*
 * Operator choice for a SIM preset. Unknown is 0 and carries the Enum_Empty key, and the other
 * five members take implicit values 1 to 5 in the listed order, so reordering them changes the
 * stored numbers.
 */
using System.ComponentModel;

namespace AdmConfigurator.Models
{
    [TypeConverter(typeof(Peldevio.UI.Converters.EnumDescriptionTypeConverter))]
    internal enum CelullarOperator
    {
        [Description("Enum_Empty")] Unknown,
        [Description("Enum_SimPreset_Beeline")] Beeline,
        [Description("Enum_SimPreset_Mts")] Mts,
        [Description("Enum_SimPreset_Megafon")] Megafon,
        [Description("Enum_SimPreset_Tele2")] Tele2,
        [Description("Enum_SimPreset_M2M_Express")] M2M_Express
    }
}
