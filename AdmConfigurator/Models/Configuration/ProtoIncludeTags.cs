/*
 * Integer tags for the ProtoInclude attributes that let protobuf-net serialize each configuration
 * interface as its concrete class. Every value is written into serialized data, so changing a
 * value alters how stored configurations are read back. Values sit well above the member field
 * numbers, which go up to 20 in IConfiguration, because an include tag must not clash with a
 * member number on the same type.
 */
namespace AdmConfigurator.Models.Configuration
{
    //Класс содержит константы для ProtoIncludeAttribute
    internal enum ProtoIncludeTags
    {
        //Следует обратить внимание, что теги начинаются со 101

        ConfigurationTag = 101,                         // Configuration.Configuration
        CommunicationSettingsTag = 102,                 // Configuration.CommunicationSettings.CommunicationSettings
        SimSettingsTag = 103,                           // Configuration.CommunicationSettings.SimSettings.SimSettings
        ServerSettingsTag = 104,                        // Configuration.ServerSettings.ServerSettings
        HostSettingsTag = 105,                          // Configuration.ServerSettings.ServerSettings.HostSettings
        ProtocolSettings = 106,                         // Configuration.ServerSettings.ServerSettings.ProtocolSettings
        TrackSettingsTag = 107,                         // Configuration.TrackSettings.TrackSettings
        EventSettingsTag = 108,                         // Configuration.EventSettings.EventSettings
        BeaconSettingsTag = 109,                        // Configuration.BeaconSettings.BeaconSettings
        SensorSettingsTag = 110,                        // Configuration.SensorSettings.SensorSettings
        Rs232SettingsTag = 111,                         // Configuration.SensorSettings.Rs232_Settings.Rs232_Settings
        Rs232CommonSettingsTag = 112,                   // Configuration.SensorSettings.Rs232_Settings.Rs232_CommonSettings.
        Rs485SettingsTag = 113,                         // Configuration.SensorSettings.Rs485_Settings.Rs485_Settings
        LLS_Omnicom_RS_232_SettingsTag = 114,           // Configuration.SensorSettings.LLS_Settings.LLS_Omnicom_RS_232_Settings
        LLS_Omnicom_RS_485_SettingsTag = 115,           // Configuration.SensorSettings.LLS_Settings.LLS_Omnicom_RS_485_Settings
        CanSettingsTag = 116,                           // Configuration.SensorSettings.CanBus.CanBusSettings
        IoSettingsTag = 117,                            // Configuration.IoSettings.IoSettings
        /// <summary>
        /// The three Adm20 entries cover the reader list, one reader, and its mode settings, used
        /// by IAdm20Configuration, IAdm20Settings and IAdm20ModeSettings.
        /// </summary>
        Adm20ConfigurationTag = 118,                    // Configuration.SensorSettings.Adm20.Adm20Configuration
        Adm20SettingsTag = 119,                         // Configuration.SensorSettings.Adm20.Adm20Settings
        Adm20ModeSettingsTag = 120,                     // Configuration.SensorSettings.Adm20.Adm20ModeSettings
        /// <summary>
        /// Applied to IDeepStaticV1Settings even though the name has no V1; the V2 set uses
        /// DeepStaticV2SettingsTag further down.
        /// </summary>
        DeepStaticSettingsTag = 121,                    // Configuration.BeaconSettings.BeaconSettings.DeepStaticSettings
        LowBatteryEventSettingsTag = 122,               // Configuration.EventSettings.LowBatteryEventSettings
        /// <summary>
        /// Some names, like this one, lack the Tag suffix but are used the same way as the rest.
        /// </summary>
        AnalogInputSettings = 123,                      // Configuration.IoSettings.AnalogInputSettings
        CameraSettingsTag = 124,                        // Configuration.SensorSettings.CameraSettings
        TachoSettings = 125,                            // Configuration.SensorSettings.TachoSettings.TachoSettings
        StaticSettings = 126,                           // Configuration.SensorSettings.Adm20.Adm20Settings.StaticSettings
        HeadsetSettings = 127,                          // Configuration.SensorSettings.Headset.HeadsetSettings
        BleSensorSettingsTag = 128,                     // Configuration.SensorSettings.BLE.BleSensorConfiguration
        BleSensorTag = 129,                             // Configuration.SensorSettings.BLE.ADM31.BleSensorSettings
        /// <summary>
        /// Kept in the sequence so its value stays taken, whatever type uses it.
        /// </summary>
        TrackV2SpeedModeSettingsTag = 130,              // Configuration.Config.Track.V2
        AuthorizationSettingsTag = 131,                 // Configuration.AuthorizationSettings.AuthorizationSettings
        AuthorizationPhoneNumberSettingsTag = 132,      // Configuration.AuthorizationSettings.AuthorizationPhoneNumberSettings
        FuelUnitedConfigurationTag = 133,               // Configuration.SensorSettings.FuelUnited.FuelUnitedConfiguration
        FuelUnitedSensorSettingsTag = 134,              // Configuration.SensorSettings.FuelUnited.FuelUnitedSensorSettings.
        /// <summary>
        /// Applied to both IAdm20V2Configuration and IAdm20V2Settings. A tag has to be unique only
        /// within the type it is attached to, so one value can serve two interfaces.
        /// </summary>
        Adm20V2ConfigurationTag = 135,                  // Configuration.SensorSettings.Adm20V2.Adm20V2Configuration
        OwTempConfigurationTag = 136,                   // Configuration.SensorSettings.OneWire.IOwTempSensorConfiguration.OwTempConfiguration
        DeepStaticV2SettingsTag = 137,                  // Configuration.BeaconSettings.DeepStaticV2Settings
        /// <summary>
        /// Likewise shared by IBleIndoorNavigationConfiguration and IBleIndoorNavigationSettings.
        /// </summary>
        IndoorNavigationTag = 138,                      // Configuration.BleIndoorNavigationSettings
        /// <summary>
        /// Highest value so far; a new entry can take 140 to stay clear of every existing tag.
        /// </summary>
        ModbusSettingsTag = 139
    }
}
