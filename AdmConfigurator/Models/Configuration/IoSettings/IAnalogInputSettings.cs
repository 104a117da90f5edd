/*
 * Protobuf contract for one analog input: its index, its averaging filter time, and the voltage
 * windows treated as true and as false.
 */
using AdmConfigurator.Models.Configuration.IoSettings;
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.IoSettings
{
    [ProtoContract]
    [ProtoInclude((int)ProtoIncludeTags.AnalogInputSettings, typeof(AnalogInputSettings))]
    internal interface IAnalogInputSettings
    {
        [ProtoMember(1, IsRequired = true)]
        int Index { get; set; }

        [ProtoMember(2, IsRequired = true)]
        int AveragingFilterTime { get; set; }

        /// <summary>
        /// Each window is a min/max integer pair; the contract checks neither that min is below max
        /// nor that the true and false windows do not overlap.
        /// </summary>
        [ProtoMember(3, IsRequired = true)]
        int TrueMinVoltage { get; set; }

        [ProtoMember(4, IsRequired = true)]
        int TrueMaxVoltage { get; set; }

        [ProtoMember(5, IsRequired = true)]
        int FalseMinVoltage { get; set; }

        [ProtoMember(6, IsRequired = true)]
        int FalseMaxVoltage { get; set; }
    }
}
