/*
 * Protobuf contract for CAN bus setup: the bus speed, the storage information and a table of CAN
 * tags.
 */
using System.Collections.Generic;
using AdmConfigurator.Models.Device.Commands.CanBus;
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.SensorSettings.CanBus
{
    [ProtoContract]
    [ProtoInclude((int)ProtoIncludeTags.CanSettingsTag, typeof(CanBusSettings))]
    internal interface ICanBusSettings
    {
        [ProtoMember(1, IsRequired = true)]
        CanBusSpeed CanBusSpeed { get; set; }

        [ProtoMember(2, IsRequired = true)]
        CanStorageInformation CanStorageInformation { get; set; }

        [ProtoMember(3, IsRequired = true, OverwriteList = true)]
        List<CanTag> CanTagTable { get; set; }

        /// <summary>
        /// Paired with the tag table so that an empty table can be told apart from one left unset
        /// in the data.
        /// </summary>
        [ProtoMember(4, IsRequired = true)]
        bool IsCanTagTableEmpty { get; set; }
    }
}
