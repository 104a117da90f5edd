/*
 * Protobuf contract for one BLE sensor: its index, its address held as a string, and its
 * BleSensorType stored as the enum's integer value.
 */
using AdmConfigurator.Models.Device.Bluetooth.BLE;
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.SensorSettings.BLE.ADM31
{
    [ProtoContract]
    [ProtoInclude((int)ProtoIncludeTags.BleSensorTag, typeof(BleSensorSettings))]
    internal interface IBleSensorSettings
    {
        [ProtoMember(1, IsRequired = true)]
        int Index { get; set; }

        [ProtoMember(2, IsRequired = true)]
        string Address { get; set; }

        [ProtoMember(3, IsRequired = true)]
        BleSensorType SensorType { get; set; }
    }
}
