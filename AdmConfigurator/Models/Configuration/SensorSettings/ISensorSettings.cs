/*
 * Protobuf contract that gathers every sensor-related group: RS-485, per-port and common RS-232,
 * CAN bus and its log mode, tacho, headset, BLE, fuel, and OneWire temperature and iButton
 * settings. Each nested interface is serialized as its concrete class through its own include tag.
 */
using System.Collections.Generic;
using AdmConfigurator.Models.Configuration.SensorSettings.CanBus;
using AdmConfigurator.Models.Configuration.SensorSettings.Rs232_Settings;
using AdmConfigurator.Models.Configuration.SensorSettings.Rs485_Settings;
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.SensorSettings
{
    [ProtoContract]
    [ProtoInclude((int)ProtoIncludeTags.SensorSettingsTag, typeof(SensorSettings))]
    internal interface ISensorSettings
    {
        [ProtoMember(1, IsRequired = true)]
        IRs485_Settings Rs485_Settings { get; set; }

        /// <summary>
        /// OverwriteList replaces any list the constructor filled instead of appending to it; field
        /// 10 records whether this list was empty.
        /// </summary>
        [ProtoMember(2, IsRequired = true, OverwriteList = true)]
        List<IRs232_Settings> Rs232_PortSettingsList { get; set; }

        [ProtoMember(3, IsRequired = true)]
        ICanBusSettings CanBusSettings { get; set; }

        [ProtoMember(4, IsRequired = true)]
        CanLogMode CanLogMode { get; set; }

        [ProtoMember(5, IsRequired = true)]
        IRs232_CommonSettings Rs232_CommonSettings { get; set; }

        [ProtoMember(6, IsRequired = true)]
        TachoSettings.ITachoSettings TachoSettings { get; set; }

        [ProtoMember(7, IsRequired = true)]
        Headset.IHeadsetSettings HeadsetSettings { get; set; }

        [ProtoMember(8, IsRequired = true)]
        BLE.IBleSensorConfiguration BleSensorConfiguration { get; set; }

        [ProtoMember(9, IsRequired = true)]
        FuelUnited.IFuelUnitedConfiguration FuelUnitedConfiguration { get; set; }

        [ProtoMember(10, IsRequired = true)]
        bool IsRs232_PortSettingsListEmpty { get; set; }

        /// <summary>
        /// The OneWire sets are plain nested objects with no emptiness flags.
        /// </summary>
        [ProtoMember(11, IsRequired = true)]
        OneWire.IOwTempSensorConfiguration OwTempSensorConfiguration { get; set; }

        [ProtoMember(12, IsRequired = true)]
        OneWire.IOwIbuttonConfiguration OwIbuttonConfiguration { get; set; }
    }
}
