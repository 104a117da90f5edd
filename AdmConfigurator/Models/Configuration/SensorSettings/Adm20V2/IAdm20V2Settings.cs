/*
 * Protobuf contract for the V2 reader: byte address, reader mode, output mode, output signal state
 * and a UseSnMode flag.
 */
using AdmConfigurator.Models.Device;
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.SensorSettings.Adm20V2
{
    [ProtoContract]
    [ProtoInclude((int)ProtoIncludeTags.Adm20V2ConfigurationTag, typeof(Adm20V2Settings))]
    internal interface IAdm20V2Settings
    {
        [ProtoMember(1, IsRequired = true)]
        byte Address { get; set; }

        /// <summary>
        /// Reuses the Adm20ReaderMode enum of the V1 mode settings, so both versions store the same
        /// integer values.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        Adm20ReaderMode ReaderMode { get; set; }

        [ProtoMember(3, IsRequired = true)]
        Adm20OutMode OutputMode { get; set; }

        [ProtoMember(4, IsRequired = true)]
        ActivityState OutputSignalState { get; set; }

        [ProtoMember(5, IsRequired = true)]
        bool UseSnMode { get; set; }
    }
}
