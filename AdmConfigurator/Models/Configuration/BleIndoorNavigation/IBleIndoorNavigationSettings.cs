/*
 * Protobuf contract holding two integer states, beacon and indoor, for BLE indoor navigation;
 * IConfiguration stores this object directly as its field 19.
 */
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.BleIndoorNavigation
{
    [ProtoContract]
    [ProtoInclude((int)ProtoIncludeTags.IndoorNavigationTag, typeof(BleIndoorNavigationSettings))]
    internal interface IBleIndoorNavigationSettings
    {
        [ProtoMember(1, IsRequired = true, OverwriteList = true)]
        int BeaconState { get; set; }

        [ProtoMember(2, IsRequired = true, OverwriteList = true)]
        int IndoorState { get; set; }
    }
}
