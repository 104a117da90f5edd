/*
 * Protocol choice with explicit values 0 to 3. Each Description is the member name itself rather
 * than an Enum_ key.
 */
using System.ComponentModel;

namespace AdmConfigurator.Models
{
    [TypeConverter(typeof(Peldevio.UI.Converters.EnumDescriptionTypeConverter))]
    internal enum ProtocolType
    {
        [Description("ADM")] ADM = 0,
        [Description("EGTS")] EGTS = 1,
        [Description("M2M")] M2M = 2,
        [Description("WIPS")] WIPS = 3
    }
}
