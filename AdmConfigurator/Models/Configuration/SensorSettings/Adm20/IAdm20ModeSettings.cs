/*
 * Protobuf contract for an Adm20 reader's mode: the reader mode, the input and output indices used
 * for tag and card detection, and the card poll period.
 */
using AdmConfigurator.Models.Device;
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.SensorSettings.Adm20
{
    [ProtoContract]
    [ProtoInclude((int)ProtoIncludeTags.Adm20ModeSettingsTag, typeof(Adm20ModeSettings))]
    internal interface IAdm20ModeSettings
    {
        [ProtoMember(1, IsRequired = true)]
        Adm20ReaderMode ReaderMode { get; set; }

        [ProtoMember(2, IsRequired = true)]
        int TagDetectionDataInputIndex { get; set; }

        [ProtoMember(3, IsRequired = true)]
        int CardDetectionDataInputIndex { get; set; }

        [ProtoMember(4, IsRequired = true)]
        int CardDetectionDiscreteOutputIndex { get; set; }

        [ProtoMember(5, IsRequired = true)]
        int CardReaderPollPeriod { get; set; }
        
        /// <summary>
        /// A method, so protobuf-net ignores it; only the five ProtoMember properties are
        /// serialized.
        /// </summary>
        void UpdateIndex(int index);
    }
}
