/*
 * Protobuf contract for headset calls: a dial time limit in seconds and the ring threshold for
 * auto-answer.
 */
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.SensorSettings.Headset
{
    [ProtoContract]
    [ProtoInclude((int)ProtoIncludeTags.HeadsetSettings, typeof(HeadsetSettings))]
    internal interface IHeadsetSettings
    {
        [ProtoMember(1, IsRequired = true)]
        int DialTimeLimitSeconds { get; set; }

        [ProtoMember(2, IsRequired = true)]
        int AutoAnswerRingThreshold { get; set; }
    }
}
