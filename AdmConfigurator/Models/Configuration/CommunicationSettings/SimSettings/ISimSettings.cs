/*
 * Protobuf contract for one SIM's index and access-point credentials. Fields 5 and 6 stay declared
 * so that their numbers remain occupied in serialized data.
 */
using System;
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.CommunicationSettings.SimSettings
{
    [ProtoContract]
    [ProtoInclude((int)ProtoIncludeTags.SimSettingsTag, typeof(SimSettings))]
    internal interface ISimSettings
    {
        [ProtoMember(1, IsRequired = true)]
        int SimIndex { get; set; }

        [ProtoMember(2, IsRequired = true)]
        string ApnName { get; set; }

        [ProtoMember(3, IsRequired = true)]
        string Login { get; set; }

        [ProtoMember(4, IsRequired = true)]
        string Password { get; set; }

        /// <summary>
        /// Obsolete with error set to true turns any use of this member into a compile error, while
        /// protobuf-net still reads the ProtoMember attribute through reflection.
        /// </summary>
        [ProtoMember(5, IsRequired = true)]
        [Obsolete("Чтение/запись настроек PIN из конфигурации не используется(была добавлена по ошибке). " +
                  "Оставлено для совместимости при сериализации.", true)]
        bool IsPinUsed { get; set; }

        [ProtoMember(6, IsRequired = true)]
        [Obsolete("Чтение/запись настроек PIN из конфигурации не используется(была добавлена по ошибке). " +
                  "Оставлено для совместимости при сериализации.", true)]
        string Pin { get; set; }
    }
}
