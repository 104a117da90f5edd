/*
 * Protobuf contract for the authorized phone number list, plus a flag that records whether the
 * list was empty, because protobuf writes nothing for an empty list.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.AuthorizationSettings
{
    [ProtoContract]
    [ProtoInclude((int)ProtoIncludeTags.AuthorizationSettingsTag, typeof(AuthorizationSettings))]
    internal interface IAuthorizationSettings
    {
        [ProtoMember(1, IsRequired = true, OverwriteList = true)]
        List<IAuthorizationPhoneNumberSettings> AuthorizedPhoneNumbers { get; set; }

        [ProtoMember(2, IsRequired = true)]
        bool IsAuthorizedPhoneNumbersEmpty { get; set; }
    }
}
