/*
 * Slow, medium and fast movement modes for TrackV2 settings. Each Description names the matching
 * header key that EnumDescriptionTypeConverter uses.
 */
namespace AdmConfigurator.ViewModels.Track
{
    using System.ComponentModel;
    using Peldevio.UI.Converters;

    [TypeConverter(typeof(EnumDescriptionTypeConverter))]
    enum TrackV2SpeedMode
    {
        [Description("Settings_Track_V2_SlowMoveMode_Header")]
        Slow,

        [Description("Settings_Track_V2_MediumMoveMode_Header")]
        Medium,

        [Description("Settings_Track_V2_FastMoveMode_Header")]
        Fast
    }
}
