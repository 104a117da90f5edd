/*
 * RS-485 sensor selection with explicit values 0 to 5. The numbering differs from
 * Rs232_SensorType: CanLog is 3 here but 2 there, so convert between the two by name, not by cast.
 */
using System.ComponentModel;

namespace AdmConfigurator.Models
{
    [TypeConverter(typeof(Peldevio.UI.Converters.EnumDescriptionTypeConverter))]
    internal enum Rs485_SensorType
    {
        [Description("Enum_Rs485_SensorType_LlsOmnicom")] LlsOmnicom = 0,
        [Description("Enum_Rs485_SensorType_Adm20Reader")] Adm20 = 1,
        [Description("Enum_Rs485_SensorType_Adm20V2Reader")] Adm20V2 = 2,
        [Description("Enum_Rs485_SensorType_CanLog")] CanLog = 3,
        [Description("Enum_Rs485_SensorType_Tacho")] Tacho = 4,
        [Description("Enum_Rs485_SensorType_Modbus")] Modbus = 5
    }
}
