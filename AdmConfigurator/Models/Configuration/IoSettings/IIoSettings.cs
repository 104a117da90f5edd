/*
 * Protobuf contract for input/output setup: pulse input modes, analog inputs, output states and
 * the iButton state, each with its own emptiness flag at fields 5 to 8.
 */
using System.Collections.Generic;
using AdmConfigurator.Models.Device;
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.IoSettings
{
    [ProtoContract]
    [ProtoInclude((int)ProtoIncludeTags.IoSettingsTag, typeof(IoSettings))]
    internal interface IIoSettings
    {
        /// <summary>
        /// Pulse modes are enum values stored as integers, so the number of an enum member must not
        /// change.
        /// </summary>
        [ProtoMember(1, IsRequired = true, OverwriteList = true)]
        List<PulseInputMode> PulseInputModes { get; set; }

        [ProtoMember(2, IsRequired = true, OverwriteList = true)]
        List<IAnalogInputSettings> AnalogInputs { get; set; }

        /// <summary>
        /// Output states are a list of booleans whose position in the list identifies the output.
        /// </summary>
        [ProtoMember(3, IsRequired = true, OverwriteList = true)]
        List<bool> OutputsStates { get; set; }

        [ProtoMember(4, IsRequired = true, OverwriteList = true)]
        int IbuttonState { get; set; }

        [ProtoMember(5, IsRequired = true)]
        bool IsPulseInputModesEmpty { get; set; }

        [ProtoMember(6, IsRequired = true)]
        bool IsAnalogInputsEmpty { get; set; }

        [ProtoMember(7, IsRequired = true)]
        bool IsOutputsStatesEmpty { get; set; }

        [ProtoMember(8, IsRequired = true)]
        bool IsIbuttonStateEmpty { get; set; }
    }
}
