/*
 * Input port kinds, analog or pulse, each with a Description key for EnumDescriptionTypeConverter.
 */
namespace AdmConfigurator.ViewModels.IO
{
    using System.ComponentModel;
    using Peldevio.UI.Converters;

    [TypeConverter(typeof(EnumDescriptionTypeConverter))]
    enum IoPortType
    {
        [Description("Enum_IoPortType_AnalogInputs")]
        AnalogInput,

        [Description("Enum_IoPortType_PulseInputs")]
        PulseInput
    }
}
