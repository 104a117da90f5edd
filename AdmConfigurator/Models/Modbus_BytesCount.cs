/*
 * Register data width in bytes. Each value equals its byte count, e.g. (int)SixBytes == 6, and
 * None is 0, so it is the default.
 */
using System.ComponentModel;

namespace AdmConfigurator.Models
{
    [TypeConverter(typeof(Peldevio.UI.Converters.EnumDescriptionTypeConverter))]
    internal enum Modbus_BytesCount
    {
        [Description("Enum_Modbus_BytesCount_None")] None = 0,

        [Description("Enum_Modbus_BytesCount_2")] TwoBytes = 2,

        [Description("Enum_Modbus_BytesCount_4")] FourBytes = 4,

        [Description("Enum_Modbus_BytesCount_6")] SixBytes = 6,

        [Description("Enum_Modbus_BytesCount_8")] EightBytes = 8
    }
}
