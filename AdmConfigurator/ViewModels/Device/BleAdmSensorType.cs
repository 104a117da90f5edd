// ReSharper disable InconsistentNaming
namespace AdmConfigurator.ViewModels.Device
{
    using System.ComponentModel;
    using Peldevio.UI.Converters;

    /// <summary>
    /// Member values are the sensor type codes shown. Descriptions are key-style strings, and some
    /// members share one.
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter))]
    enum BleAdmSensorType
    {
        [Description("Enum_BleAdmSensorType_AdmUnknown")]
        AdmUnknown = 0x00,
        [Description("Enum_BleAdmSensorType_Adm31")]
        Adm31 = 0x01,
        [Description("Enum_BleAdmSensorType_Adm32")]
        Adm32 = 0x02,
        /// <summary>
        /// Has the same Description as Adm31, so converted text cannot tell 0x03 from 0x01.
        /// </summary>
        [Description("Enum_BleAdmSensorType_Adm31")]
        Adm31BlackBox = 0x03,
        [Description("Enum_BleAdmSensorType_Adm35")]
        Adm35 = 0x05,
        [Description("Enum_BleAdmSensorType_Adm34Sos")]
        Adm34Sos = 0x08,
        /// <summary>
        /// 0xff, with all bits set, shares its Description with AdmUnknown at 0x00.
        /// </summary>
        [Description("Enum_BleAdmSensorType_AdmUnknown")]
        AdmUnknownCfg = 0xff,
    }
}
