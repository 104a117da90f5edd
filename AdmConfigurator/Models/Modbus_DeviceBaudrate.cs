/*
 * Serial speed for a Modbus device. Each value is the rate itself, so (int)Baudrate19200 gives
 * 19200 directly. default(Modbus_DeviceBaudrate) is 0, which matches no member, so an
 * uninitialised field holds an undefined value.
 */
using System.ComponentModel;

namespace AdmConfigurator.Models
{
    [TypeConverter(typeof(Peldevio.UI.Converters.EnumDescriptionTypeConverter))]
    public enum Modbus_DeviceBaudrate
    {
        [Description("Enum_Modbus_Baudrate_4800")]
        Baudrate4800 = 4800,

        [Description("Enum_Modbus_Baudrate_9600")]
        Baudrate9600 = 9600,

        [Description("Enum_Modbus_Baudrate_19200")]
        Baudrate19200 = 19200,

        [Description("Enum_Modbus_Baudrate_38400")]
        Baudrate38400 = 38400,

        [Description("Enum_Modbus_Baudrate_57600")]
        Baudrate57600 = 57600,

        [Description("Enum_Modbus_Baudrate_115200")]
        Baudrate115200 = 115200
    }
}
