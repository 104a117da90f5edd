/*
 * Protobuf-net contract for static-state settings: integer thresholds and times plus two boolean
 * states under field numbers 1 to 8, read and written through StaticSettings under include tag
 * 126. IsRequired makes each value written even when it equals its default, such as 0 or false.
 */
using ProtoBuf;
namespace AdmConfigurator.Models.Configuration.TrackSettings {
	[ProtoContract]
  [ProtoInclude(126, typeof(StaticSettings))]
	internal interface IStaticSettings {
    [ProtoMember(1, IsRequired = true)]
    int InjectionInputIndex { get; set; }

    [ProtoMember(2, IsRequired = true)]
    bool ActiveStaticInputState { get; set; }

    [ProtoMember(3, IsRequired = true)]
    int MaxAccelerationThreshold { get; set; }

    [ProtoMember(4, IsRequired = true)]
    int SpeedStaticThreshold { get; set; }

    [ProtoMember(5, IsRequired = true)]
    int StaticEnterTimeSec { get; set; }

    [ProtoMember(6, IsRequired = true)]
    int StaticExitAccThreshold { get; set; }

    [ProtoMember(7, IsRequired = true)]
    int StaticExitAccTime { get; set; }

    [ProtoMember(8, IsRequired = true)]
    bool PersonalTrackerStaticState { get; set; }
	}
}
