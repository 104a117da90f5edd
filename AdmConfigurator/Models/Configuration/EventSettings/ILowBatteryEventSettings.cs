/*
 * Protobuf contract for low-battery alerts: whether SMS sending is on, and the voltage threshold
 * as an unsigned 16-bit value.
 */
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.EventSettings
{
    [ProtoContract]
    [ProtoInclude((int)ProtoIncludeTags.LowBatteryEventSettingsTag, typeof(LowBatteryEventSettings))]
    internal interface ILowBatteryEventSettings
    {
        [ProtoMember(1, IsRequired = true)]
        bool IsSmsSendingEnabled { get; set; }

        [ProtoMember(2, IsRequired = true)]
        ushort VoltageThreshold { get; set; }
    }
}
