/*
 * Format for a Modbus response value: integer (0, the default), floating point (1) or hexadecimal
 * (2).
 */
using System.ComponentModel;

namespace AdmConfigurator.Models
{
    [TypeConverter(typeof(Peldevio.UI.Converters.EnumDescriptionTypeConverter))]
    public enum Modbus_ResponseType
    {
        [Description("Enum_Modbus_ResponseType_Int")]
        ResponseInt = 0x00,

        [Description("Enum_Modbus_ResponseType_Double")]
        ResponseDouble = 0x01,

        [Description("Enum_Modbus_ResponseType_Hex")]
        ResponseHex = 0x02
    }
}
