/*
 * Protobuf contract for one fuel sensor, which carries an AddressType plus a string Address
 * alongside separate byte RS-485 and string BLE address fields.
 */
using AdmConfigurator.Models.Device;
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.SensorSettings.FuelUnited
{
    [ProtoContract]
    [ProtoInclude((int)ProtoIncludeTags.FuelUnitedSensorSettingsTag, typeof (FuelUnitedSensorSettings))]
    internal interface IFuelUnitedSensorSettings
    {
        [ProtoMember(1, IsRequired = true)]
        int Index { get; set; }

        [ProtoMember(2, IsRequired = true)]
        AddressType AddressType { get; set; }

        [ProtoMember(3, IsRequired = true)]
        string Address { get; set; }

        [ProtoMember(4, IsRequired = true)]
        byte Rs485Address { get; set; }

        [ProtoMember(5, IsRequired = true)]
        string BleAddress { get; set; }

        /// <summary>
        /// SetAddress and ClearAddress are methods, so protobuf-net does not serialize them; only
        /// the five properties travel.
        /// </summary>
        void SetAddress(AddressType newAaddressType, string newAddress);

        void ClearAddress();
    }
}
