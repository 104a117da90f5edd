/*
 * Protobuf contract for one authorized phone number and the cell it occupies, serialized as the
 * concrete AuthorizationPhoneNumberSettings class through its include tag.
 */
using AdmConfigurator.Models.Configuration.AuthorizationSettings;
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.AuthorizationSettings
{
    [ProtoContract]
    [ProtoInclude((int)ProtoIncludeTags.AuthorizationPhoneNumberSettingsTag, typeof(AuthorizationPhoneNumberSettings))]
    internal interface IAuthorizationPhoneNumberSettings
    {
        [ProtoMember(1, IsRequired = true)]
        int CellIndex { get; set; }

        [ProtoMember(2, IsRequired = true)]
        string PhoneNumber { get; set; }
    }
}
