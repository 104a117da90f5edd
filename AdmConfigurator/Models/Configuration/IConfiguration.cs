/*
 * Root protobuf contract for a whole device configuration. Each nested interface is serialized as
 * its concrete class through a ProtoInclude tag, and field numbers identify members in the
 * serialized data. Lists travel with paired Is...Empty flags because protobuf writes nothing for
 * an empty list, so a reader could not otherwise tell empty from unset.
 */
using System.Collections.Generic;
using AdmConfigurator.Models.Configuration.AuthorizationSettings;
using AdmConfigurator.Models.Configuration.BeaconSettings;
using AdmConfigurator.Models.Configuration.BleIndoorNavigation;
using AdmConfigurator.Models.Configuration.CommunicationSettings;
using AdmConfigurator.Models.Configuration.EventSettings;
using AdmConfigurator.Models.Configuration.IoSettings;
using AdmConfigurator.Models.Configuration.SensorSettings;
using AdmConfigurator.Models.Configuration.ServerSettings;
using AdmConfigurator.Models.Configuration.TrackSettings;
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration
{
    //ВАЖНО: не использовать свойста вида { get; } для типов, у которых производится десериализация через protobuf
    [ProtoContract]  //Используется protobuf https://code.google.com/p/protobuf-net/wiki/GettingStarted
    [ProtoInclude((int)ProtoIncludeTags.ConfigurationTag, typeof(Configuration))]
    internal interface IConfiguration
    {
        /// <summary>
        /// Field numbers run 1, then 4 to 20. A new member needs a number not listed here and
        /// different from the include tag 101 on this type, because include tags and member numbers
        /// share one number space per type.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        uint Version { get; set; }

        [ProtoMember(4, IsRequired = true)]
        string Name { get; set; }

        [ProtoMember(5, IsRequired = true)]
        ICommunicationSettings CommunicationSettings { get; set; }

        /// <summary>
        /// Each server entry is an IServerSettings. OverwriteList replaces the list on load instead
        /// of appending, and field 18 records whether the list was empty.
        /// </summary>
        [ProtoMember(6, IsRequired = true, OverwriteList = true)]
        List<IServerSettings> ServerSettingsList { get; set; }

        [ProtoMember(7, IsRequired = true)]
        ITrackSettings TrackSettings { get; set; }

        [ProtoMember(8, IsRequired = true)]
        IEventSettings EventSettings { get; set; }

        [ProtoMember(9, IsRequired = true)]
        IBeaconSettings BeaconSettings { get; set; }

        /// <summary>
        /// protobuf-net stores enums as their integer values, so renumbering a member of this enum
        /// or of SosButtonPolarity changes what saved data means.
        /// </summary>
        [ProtoMember(10, IsRequired = true)]
        DeviceFunctioningMode DeviceFunctioningMode { get; set; }

        [ProtoMember(11, IsRequired = true)]
        SosButtonPolarity SosButtonPolarity { get; set; }

        /// <summary>
        /// The sensor settings hold many nested groups of their own, each with its own include tag.
        /// </summary>
        [ProtoMember(12, IsRequired = true)]
        SensorSettings.ISensorSettings SensorSettings { get; set; }

        [ProtoMember(13, IsRequired = true)]
        IIoSettings IoSettings { get; set; }

        [ProtoMember(14, IsRequired = true)]
        IAuthorizationSettings AuthorizationSettings { get; set; }

        [ProtoMember(15, IsRequired = true)]
        bool SosButtonEnableState { get; set; }

        [ProtoMember(16, IsRequired = true)]
        CoordinateSource TrackerModeCoordinateSource { get; set; }

        [ProtoMember(17, IsRequired = true)]
        bool IsGnssAlwaysLocateModeEnabled { get; set; }

        [ProtoMember(18, IsRequired = true)]
        bool IsServerSettingsListEmpty { get; set; }

        /// <summary>
        /// Stored as the settings object itself, not through the IBleIndoorNavigationConfiguration
        /// wrapper.
        /// </summary>
        [ProtoMember(19, IsRequired = true)]
        IBleIndoorNavigationSettings BleIndoorNavigationSettings { get; set; }

        [ProtoMember(20, IsRequired = true)]
        bool IsBatterySaveEnabled { get; set; }      //Значение из статического кэша настроек
    }
}
