/*
 * Protobuf contract holding a single V2 reader's settings as one object, unlike the V1 reader
 * list.
 */
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.SensorSettings.Adm20V2
{
    [ProtoContract]
    [ProtoInclude((int)ProtoIncludeTags.Adm20V2ConfigurationTag, typeof(Adm20V2Configuration))]
    internal interface IAdm20V2Configuration
    {
        [ProtoMember(1, IsRequired = true, OverwriteList = true)]
        IAdm20V2Settings Adm20V2Reader { get; set; }
    }
}
