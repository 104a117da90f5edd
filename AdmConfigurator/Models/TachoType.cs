/*
 * Tachograph model with Vdo at 0 and the next two at 1 and 2. Unknown is 255, so
 * default(TachoType) is Vdo, not Unknown.
 */
using System.ComponentModel;

namespace AdmConfigurator.Models
{
    [TypeConverter(typeof(Peldevio.UI.Converters.EnumDescriptionTypeConverter))]
    internal enum TachoType
    {
        [Description("Enum_TachoType_Vdo")] Vdo = 0,
        [Description("Enum_TachoType_Shtrih")] Shtrih,
        [Description("Enum_TachoType_Atol")] Atol,

        /// <summary>
        /// Тахограф не задан
        /// </summary>
        Unknown = 0xFF
    }
}
