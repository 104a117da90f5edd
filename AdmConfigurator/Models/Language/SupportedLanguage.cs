/*
 * Interface languages. Each Description holds the language's own name, and the type is bound to
 * EnumDescriptionTypeConverter for conversion.
 */
namespace AdmConfigurator.Models.Language
{
    using System.ComponentModel;
    using Peldevio.UI.Converters;

    [TypeConverter(typeof(EnumDescriptionTypeConverter))]
    public enum SupportedLanguage
    {
        [Description("Русский")]
        Russian,

        [Description("English")]
        English,

        [Description("Español")]
        Spanish,
    }
}
