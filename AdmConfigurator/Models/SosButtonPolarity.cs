/*
 * SOS button contact polarity: Close is 0 and the default, and Open is 1.
 */
using System.ComponentModel;

namespace AdmConfigurator.Models
{
    [TypeConverter(typeof(Peldevio.UI.Converters.EnumDescriptionTypeConverter))]
    internal enum SosButtonPolarity
    {
        [Description("Enum_SosButtonPolarity_Close")] Close = 0,
        [Description("Enum_SosButtonPolarity_Open")] Open = 1
    }
}
