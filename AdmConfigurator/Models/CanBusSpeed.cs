/*
 * CAN bus speed choices with implicit values 0 to 3 in the listed order, so reordering the members
 * changes the stored numbers.
 */
using System.ComponentModel;

namespace AdmConfigurator.Models
{
    [TypeConverter(typeof(Peldevio.UI.Converters.EnumDescriptionTypeConverter))]
    internal enum CanBusSpeed
    {
        [Description("100K")] Speed100K,
        [Description("125K")] Speed125K,
        [Description("250K")] Speed250K,
        [Description("500K")] Speed500K
    }
}
