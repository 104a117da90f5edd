/*
 * Protobuf-net contract for one speed-mode entry of three integers, Index, Angle and Crosstrack,
 * with the concrete type under tag 130.
 */
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.TrackSettings {
	[ProtoContract]
  [ProtoInclude(130, typeof(TrackV2SpeedModeSettings))]
  internal interface ITrackV2SpeedModeSettings {
    [ProtoMember(1, IsRequired = true)]
    int Index { get; set; }
    [ProtoMember(2, IsRequired = true)]
    int Angle { get; set; }
    [ProtoMember(3, IsRequired = true)]
    int Crosstrack { get; set; }
  }
}
