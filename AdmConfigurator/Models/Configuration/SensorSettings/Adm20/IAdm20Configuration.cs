/*
 * Protobuf contract for the Adm20 reader list, replaced as a whole on load through OverwriteList,
 * with a flag that records an empty list because protobuf stores none.
 */
using System.Collections.Generic;
using AdmConfigurator.Models.Configuration.SensorSettings.Adm20;
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.SensorSettings.Adm20
{
    [ProtoContract]
    [ProtoInclude((int)ProtoIncludeTags.Adm20ConfigurationTag, typeof(Adm20Configuration))]
    internal interface IAdm20Configuration
    {
        [ProtoMember(1, IsRequired = true, OverwriteList = true)]
        List<IAdm20Settings> Adm20Readers { get; set; }

        [ProtoMember(2, IsRequired = true)]
        bool IsAdm20ReadersEmpty { get; set; }
    }
}
