/*
 * Holds the display names of configuration setting groups, each read from the localized resources
 * once when the static fields are initialized, so later changes to the resource culture do not
 * alter them. Fixed groups are exposed as public fields. Groups that repeat per SIM, reader, CAN
 * tag or analog input are built by the Create methods, which append a number sign and an index to
 * a private base name.
 */
using Peldevio.Localization.Properties;

namespace AdmConfigurator.Models.Configuration
{
    internal static class ConfigurationSettingGroupNames
    {
        /// <summary>
        /// Base name for CAN tag groups; it is private and reaches callers only through
        /// CreateCanTagSettingsGroupName.
        /// </summary>
        private static readonly string CanTagSettingsGroupNameBase = Resources.Configuration_SettingsGroup_CanTag;
        public static readonly string Adm20ReaderListSettingsGroupName = Resources.Configuration_SettingsGroup_Adm20ReaderList;
        public static readonly string DeviceSettingsGroupName = Resources.Configuration_SettingsGroup_Device;
        public static readonly string EventSettingsGroupName = Resources.Configuration_SettingsGroup_Event;
        public static readonly string TrackSettingsGroupName = Resources.Configuration_SettingsGroup_Track;
        public static readonly string CommunicationSettingsGroupName = Resources.Configuration_SettingsGroup_Communication;
        public static readonly string ServerSettingsGroupName = Resources.Configuration_SettingsGroup_Server;
        public static readonly string BeaconModeSettingsGroupName = Resources.Configuration_SettingsGroup_BeaconMode;
        public static readonly string TrackerModeSettingsGroupName = Resources.Configuration_SettingsGroup_TrackerMode;
        public static readonly string PulseInputsSettingsGroupName = Resources.Configuration_SettingsGroup_PulseInputs;
        public static readonly string SensorsSettingsGroupName = Resources.Configuration_SettingsGroup_Sensors;
        public static readonly string LlsOmnicomSettingsGroupName = Resources.Configuration_SettingsGroup_LlsOmicom;
        public static readonly string Rs232SettingGroupName = Resources.Configuration_SettingsGroup_Rs232;
        public static readonly string CanBusSettingsGroupName = Resources.Configuration_SettingsGroup_CanBus;
        public static readonly string CameraSettingsGroupName = Resources.Configuration_SettingsGroup_Camera;
        public static readonly string TachoSettingsGroupName = Resources.Configuration_SettingsGroup_Tacho;
        
        /// <summary>
        /// These three bases are also private and are only combined with an index by the Create
        /// methods below.
        /// </summary>
        private static readonly string SimSettingsGroupNameBase = Resources.Configuration_SettingsGroup_Sim;
        private static readonly string Adm20ReaderGroupNameBase = Resources.Configuration_SettingsGroup_Adm20Reader;
        private static readonly string AnalogInputGroupNameBase = Resources.Configuration_SettingsGroup_AnalogInputs;

        public static string CreateSimSettingsGroupName(int index)
        {
            // The index is printed exactly as given, with no offset, so index 1 gives the base
            // name followed by " №1" and a negative int keeps its minus sign.
            return string.Format("{0} №{1}", SimSettingsGroupNameBase, index);
        }

        public static string CreateAdm20ReaderSettingsGroupName(int index)
        {
            return string.Format("{0} №{1}", Adm20ReaderGroupNameBase, index);
        }

        /// <summary>
        /// Unlike the other builders this takes a uint, so a CAN tag group number can never be
        /// negative.
        /// </summary>
        public static string CreateCanTagSettingsGroupName(uint index)
        {
            return string.Format("{0} №{1}", CanTagSettingsGroupNameBase, index);
        }

        public static string CreateAnalogInputSettingsGroupName(int index)
        {
            return string.Format("{0} №{1}", AnalogInputGroupNameBase, index);
        }

        /// <summary>
        /// Declared after the methods but still initialized with the other static fields; none of
        /// these fields reads another, so their order does not matter.
        /// </summary>
        public static readonly string BleSensorConfigurationGroupName = Resources.Configuration_SettingsGroup_BLE_Sensors;
        public static readonly string FuelUnitedConfigurationGroupName = Resources.Configuration_SettingsGroup_FuelSensorUnited;
    }
}
