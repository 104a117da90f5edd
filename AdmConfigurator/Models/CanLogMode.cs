/*
 * Selects a CANLog parameter set. None (0) has no description, while the other three carry display
 * text: basic, agricultural machinery and additional parameters.
 */
using System.ComponentModel;

namespace AdmConfigurator.Models
{
    [TypeConverter(typeof(Peldevio.UI.Converters.EnumDescriptionTypeConverter))]
    internal enum CanLogMode
    {
        None = 0,
        [Description("Основные параметры")] COM = 1,
        [Description("Параметры сельскохозяйственной техники")] SH = 2,
        [Description("Дополнительные параметры")] COMPLUS = 3
    }
}
