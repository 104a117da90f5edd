/*
 * Headset connection stage with explicit values 0 to 3, rising from NotConfigured to Connected, so
 * a numeric comparison ranks the stages in the listed order. NotConfigured is the default.
 */
using System.ComponentModel;

namespace AdmConfigurator.Models
{
    [TypeConverter(typeof(Peldevio.UI.Converters.EnumDescriptionTypeConverter))]
    internal enum HeadsetConnectionState
    {
        [Description("Enum_HeadsetConnectionState_NotConfigured")] NotConfigured = 0,
        [Description("Enum_HeadsetConnectionState_NotPaired")] NotPaired = 1,
        [Description("Enum_HeadsetConnectionState_Paired")] Paired = 2,
        [Description("Enum_HeadsetConnectionState_Connected")] Connected = 3
    }
}
