/*
 * Protobuf contract for SIM selection: a priority plus the per-SIM settings.
 */
using System.Collections.Generic;
using AdmConfigurator.Models.Configuration.CommunicationSettings.SimSettings;
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.CommunicationSettings
{
    [ProtoContract]
    [ProtoInclude((int)ProtoIncludeTags.CommunicationSettingsTag, typeof(CommunicationSettings))]
    internal interface ICommunicationSettings
    {
        [ProtoMember(1, IsRequired = true)]
        SimPriority SimPriority { get; set; }

        /// <summary>
        /// OverwriteList makes deserialization replace any list the constructor already filled
        /// instead of appending to it.
        /// </summary>
        [ProtoMember(2, IsRequired = true, OverwriteList = true)]   //Для совместимости записей в файлы конфигурации
        List<ISimSettings> SimSettings { get; set; }

        /// <summary>
        /// Set alongside the list because an empty list leaves no trace in protobuf data.
        /// </summary>
        [ProtoMember(3, IsRequired = true)]
        bool IsSimSettingsEmpty { get; set; }
    }
}
