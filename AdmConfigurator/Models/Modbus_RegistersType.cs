/*
 * Modbus register table to read. Values 1 to 4 match the standard Modbus read function codes for
 * coils, discrete inputs, holding registers and input registers. There is no 0 member, so
 * default(Modbus_RegistersType) is undefined.
 */
using System.ComponentModel;

namespace AdmConfigurator.Models
{
    [TypeConverter(typeof(Peldevio.UI.Converters.EnumDescriptionTypeConverter))]
    public enum Modbus_RegistersType
    {
        [Description("Enum_Modbus_RegistersType_Coils")]
        Coils = 0x01,

        [Description("Enum_Modbus_RegistersType_DiscreteInputs")]
        DiscreteInputs = 0x02,

        [Description("Enum_Modbus_RegistersType_HoldingRegisters")]
        HoldingRegisters = 0x03,

        [Description("Enum_Modbus_RegistersType_InputRegisters")]
        InputRegisters = 0x04
    }
}
