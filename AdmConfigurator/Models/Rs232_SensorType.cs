/*
 * RS-232 sensor selection with values 0 to 4, plus None at -1. Because 0 is LlsOmnicom,
 * default(Rs232_SensorType) is that sensor, not None, so an unselected state must be set to None
 * explicitly.
 */
using System.ComponentModel;

namespace AdmConfigurator.Models
{
    [TypeConverter(typeof(Peldevio.UI.Converters.EnumDescriptionTypeConverter))]
    internal enum Rs232_SensorType
    {
        [Description("Enum_Rs232_SensorType_LlsOmnicom")] LlsOmnicom = 0,
        [Description("Enum_Rs232_SensorType_LlsAutotracker")] LlsAutotracker = 1,
        [Description("Enum_Rs232_SensorType_CanLog")] CanLog = 2,
        [Description("Enum_Rs232_SensorType_Camera")] Camera = 3,
        [Description("Enum_Rs232_SensorType_Tachograph_VDO")] Tachograph_VDO = 4,

        /// <summary>
        /// Датчик не выбран
        /// </summary>
        None = -1
    }
}
