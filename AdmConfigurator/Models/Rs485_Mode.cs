/*
 * Use of the RS-485 port: RS-485 bus (0) or CANLog (1). Both descriptions are literal text, not
 * keys.
 */
using System.ComponentModel;

namespace AdmConfigurator.Models
{
    [TypeConverter(typeof(Peldevio.UI.Converters.EnumDescriptionTypeConverter))]
    internal enum Rs485_Mode
    {
        [Description("Шина RS-485")] Rs485_Bus = 0,
        [Description("CANLog")] CanLog = 1
    }
}
