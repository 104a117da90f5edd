/*
 * Protobuf contract wrapping a single indoor-navigation settings object, serialized as the
 * concrete BleIndoorNavigationConfiguration class through IndoorNavigationTag.
 */
using AdmConfigurator.Models.Configuration.BleIndoorNavigation;
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.BleIndoorNavigation
{
    [ProtoContract]
    [ProtoInclude((int)ProtoIncludeTags.IndoorNavigationTag,typeof(BleIndoorNavigationConfiguration))]
    internal interface IBleIndoorNavigationConfiguration
    {
        [ProtoMember(1, IsRequired = true, OverwriteList = true)]
        IBleIndoorNavigationSettings BleIndoorNavigationRead { get; set; }
    }
}
