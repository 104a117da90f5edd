/*
 * Byte order choice with explicit byte-sized values 0x00, 0x01 and 0xFF. The values are not
 * consecutive, so membership has to be checked by name or Enum.IsDefined, not by range.
 */
using System.ComponentModel;

namespace AdmConfigurator.Models
{
    [TypeConverter(typeof(Peldevio.UI.Converters.EnumDescriptionTypeConverter))]
    public enum Modbus_BytesOrder
    {
        [Description("Enum_Modbus_BytesOrder_LittleEnd_2BytesWord")]
        LittleEnd_2BytesWord = 0x00,

        [Description("Enum_Modbus_BytesOrder_LittleEndian")]
        LittleEndian = 0x01,

        [Description("Enum_Modbus_BytesOrder_BigEndian")]
        BigEndian = 0xFF
    }
}
