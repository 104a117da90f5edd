/*
 * Where position fixes come from. Disabled is explicitly 0, and the following members take 1, 2
 * and 3 by position, so inserting a member shifts every later value.
 */
using System.ComponentModel;

namespace AdmConfigurator.Models
{
    [TypeConverter(typeof(Peldevio.UI.Converters.EnumDescriptionTypeConverter))]
    internal enum CoordinateSource
    {
        [Description("Enum_CoordinateSource_Disabled")] Disabled = 0,
        [Description("Enum_CoordinateSource_GpsGponassSatellites")] GpsGlonassSatellites,
        [Description("Enum_CoordinateSource_GsmBaseStations")] GsmBaseStations,
        [Description("Enum_CoordinateSource_Auto")] Auto
    }
}
