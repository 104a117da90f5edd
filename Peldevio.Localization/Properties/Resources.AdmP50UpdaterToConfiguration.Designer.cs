#pragma warning disable 1591

namespace Peldevio.Localization.Properties {
    
    
    public partial class Resources {
        
        public static string AdmP50Updater_GoToBootDialog_Text {
            get {
                return ResourceManager.GetString("AdmP50Updater_GoToBootDialog_Text", resourceCulture);
            }
        }
        
        public static string AdmP50Updater_GoToBootDialog_Title {
            get {
                return ResourceManager.GetString("AdmP50Updater_GoToBootDialog_Title", resourceCulture);
            }
        }
        
        public static string ApplicationSettings_ChangeLog_Configurator_FileNotFound_Message {
            get {
                return ResourceManager.GetString("ApplicationSettings_ChangeLog_Configurator_FileNotFound_Message", resourceCulture);
            }
        }
        
        public static string ApplicationSettings_ChangeLog_DialogHeader {
            get {
                return ResourceManager.GetString("ApplicationSettings_ChangeLog_DialogHeader", resourceCulture);
            }
        }
        
        public static string ApplicationSettings_ChangeLog_Exception_Message {
            get {
                return ResourceManager.GetString("ApplicationSettings_ChangeLog_Exception_Message", resourceCulture);
            }
        }
        
        public static string ApplicationSettings_ChangeLog_FileNotFound_Recommendation_Message {
            get {
                return ResourceManager.GetString("ApplicationSettings_ChangeLog_FileNotFound_Recommendation_Message", resourceCulture);
            }
        }
        
        public static string ApplicationSettings_ChangeLog_Firmware_FileNotFound_Message {
            get {
                return ResourceManager.GetString("ApplicationSettings_ChangeLog_Firmware_FileNotFound_Message", resourceCulture);
            }
        }
        
        public static string Authorization_AuthorizationCancelled_Message {
            get {
                return ResourceManager.GetString("Authorization_AuthorizationCancelled_Message", resourceCulture);
            }
        }
        
        public static string Authorization_AuthorizationCancellingFailed_Message {
            get {
                return ResourceManager.GetString("Authorization_AuthorizationCancellingFailed_Message", resourceCulture);
            }
        }
        
        public static string Authorization_Dialog_Title {
            get {
                return ResourceManager.GetString("Authorization_Dialog_Title", resourceCulture);
            }
        }
        
        public static string Authorization_IncorrectPassword_Message {
            get {
                return ResourceManager.GetString("Authorization_IncorrectPassword_Message", resourceCulture);
            }
        }
        
        public static string Authorization_PasswordDialog_Prompt {
            get {
                return ResourceManager.GetString("Authorization_PasswordDialog_Prompt", resourceCulture);
            }
        }
        
        public static string Authorization_PasswordDialog_Text {
            get {
                return ResourceManager.GetString("Authorization_PasswordDialog_Text", resourceCulture);
            }
        }
        
        public static string Authorization_ProcessingAuthorization_Message {
            get {
                return ResourceManager.GetString("Authorization_ProcessingAuthorization_Message", resourceCulture);
            }
        }
        
        public static string Authorization_ProcessingCancelAuthorization_Message {
            get {
                return ResourceManager.GetString("Authorization_ProcessingCancelAuthorization_Message", resourceCulture);
            }
        }
        
        public static string BluetoothDeviceWaiting_Authorization_Message {
            get {
                return ResourceManager.GetString("BluetoothDeviceWaiting_Authorization_Message", resourceCulture);
            }
        }
        
        public static string BluetoothDeviceWaiting_ConnectionTry_Message {
            get {
                return ResourceManager.GetString("BluetoothDeviceWaiting_ConnectionTry_Message", resourceCulture);
            }
        }
        
        public static string BluetoothDeviceWaiting_ReAuthorizationPrepare_Message {
            get {
                return ResourceManager.GetString("BluetoothDeviceWaiting_ReAuthorizationPrepare_Message", resourceCulture);
            }
        }
        
        public static string ChangeLog_ActualConfiguratorVersion_Text {
            get {
                return ResourceManager.GetString("ChangeLog_ActualConfiguratorVersion_Text", resourceCulture);
            }
        }
        
        public static string ChangeLog_ActualFirmwareVersion_Text {
            get {
                return ResourceManager.GetString("ChangeLog_ActualFirmwareVersion_Text", resourceCulture);
            }
        }
        
        public static string ChangeLog_ChangesType_Add_Header {
            get {
                return ResourceManager.GetString("ChangeLog_ChangesType_Add_Header", resourceCulture);
            }
        }
        
        public static string ChangeLog_ChangesType_Fix_Header {
            get {
                return ResourceManager.GetString("ChangeLog_ChangesType_Fix_Header", resourceCulture);
            }
        }
        
        public static string ChangeLog_ChangesType_Improve_Header {
            get {
                return ResourceManager.GetString("ChangeLog_ChangesType_Improve_Header", resourceCulture);
            }
        }
        
        public static string ChangeLog_DetailedDescription_Header {
            get {
                return ResourceManager.GetString("ChangeLog_DetailedDescription_Header", resourceCulture);
            }
        }
        
        public static string ChangeLog_OpenDetailedDescriptionError_Dialog_Header {
            get {
                return ResourceManager.GetString("ChangeLog_OpenDetailedDescriptionError_Dialog_Header", resourceCulture);
            }
        }
        
        public static string ChangeLog_OpenDetailedDescriptionError_Dialog_Message {
            get {
                return ResourceManager.GetString("ChangeLog_OpenDetailedDescriptionError_Dialog_Message", resourceCulture);
            }
        }
        
        public static string ChangeLog_ReleaseDate_Header {
            get {
                return ResourceManager.GetString("ChangeLog_ReleaseDate_Header", resourceCulture);
            }
        }
        
        public static string ChangeLog_Version_Header {
            get {
                return ResourceManager.GetString("ChangeLog_Version_Header", resourceCulture);
            }
        }
        
        public static string CommandShell_AnswerTimeoutExpired_Message {
            get {
                return ResourceManager.GetString("CommandShell_AnswerTimeoutExpired_Message", resourceCulture);
            }
        }
        
        public static string CommandShell_DebugMode_Dialog_Header {
            get {
                return ResourceManager.GetString("CommandShell_DebugMode_Dialog_Header", resourceCulture);
            }
        }
        
        public static string CommandShell_DebugMode_Disable_DialogProgressMessage {
            get {
                return ResourceManager.GetString("CommandShell_DebugMode_Disable_DialogProgressMessage", resourceCulture);
            }
        }
        
        public static string CommandShell_DebugMode_Disabled_Message {
            get {
                return ResourceManager.GetString("CommandShell_DebugMode_Disabled_Message", resourceCulture);
            }
        }
        
        public static string CommandShell_DebugMode_Enable_DialogProgressMessage {
            get {
                return ResourceManager.GetString("CommandShell_DebugMode_Enable_DialogProgressMessage", resourceCulture);
            }
        }
        
        public static string CommandShell_DebugMode_Enabled_Message {
            get {
                return ResourceManager.GetString("CommandShell_DebugMode_Enabled_Message", resourceCulture);
            }
        }
        
        public static string CommandShell_DeviceConnected_Message {
            get {
                return ResourceManager.GetString("CommandShell_DeviceConnected_Message", resourceCulture);
            }
        }
        
        public static string CommandShell_DeviceDisconnected_Message {
            get {
                return ResourceManager.GetString("CommandShell_DeviceDisconnected_Message", resourceCulture);
            }
        }
        
        public static string CommandShell_LogsArchiving_Dialog_Title {
            get {
                return ResourceManager.GetString("CommandShell_LogsArchiving_Dialog_Title", resourceCulture);
            }
        }
        
        public static string CommandShell_ProcessingCommand_Error_Message {
            get {
                return ResourceManager.GetString("CommandShell_ProcessingCommand_Error_Message", resourceCulture);
            }
        }
        
        public static string CommandShell_SendLogsToSupport_ArchiveFail_Dialog_Message {
            get {
                return ResourceManager.GetString("CommandShell_SendLogsToSupport_ArchiveFail_Dialog_Message", resourceCulture);
            }
        }
        
        public static string CommandShell_SendLogsToSupport_ArchiveProgress_Dialog_Message {
            get {
                return ResourceManager.GetString("CommandShell_SendLogsToSupport_ArchiveProgress_Dialog_Message", resourceCulture);
            }
        }
        
        public static string CommandShell_SendLogsToSupport_Dialog_Title {
            get {
                return ResourceManager.GetString("CommandShell_SendLogsToSupport_Dialog_Title", resourceCulture);
            }
        }
        
        public static string CommandShell_SendLogsToSupport_SendFail_Dialog_Message {
            get {
                return ResourceManager.GetString("CommandShell_SendLogsToSupport_SendFail_Dialog_Message", resourceCulture);
            }
        }
        
        public static string CommandShell_SendingFailed_Message {
            get {
                return ResourceManager.GetString("CommandShell_SendingFailed_Message", resourceCulture);
            }
        }
        
        public static string Common_ApplicationName {
            get {
                return ResourceManager.GetString("Common_ApplicationName", resourceCulture);
            }
        }
        
        public static string Common_CompanyCopyright {
            get {
                return ResourceManager.GetString("Common_CompanyCopyright", resourceCulture);
            }
        }
        
        public static string Common_MeasureUnits_Hz {
            get {
                return ResourceManager.GetString("Common_MeasureUnits_Hz", resourceCulture);
            }
        }
        
        public static string Common_MeasureUnits_Units {
            get {
                return ResourceManager.GetString("Common_MeasureUnits_Units", resourceCulture);
            }
        }
        
        public static string Common_No {
            get {
                return ResourceManager.GetString("Common_No", resourceCulture);
            }
        }
        
        public static string Company_WebSite_Address {
            get {
                return ResourceManager.GetString("Company_WebSite_Address", resourceCulture);
            }
        }
        
        public static string Configuration_SettingsGroup_Adm20IdModeSettings {
            get {
                return ResourceManager.GetString("Configuration_SettingsGroup_Adm20IdModeSettings", resourceCulture);
            }
        }
        
        public static string Configuration_SettingsGroup_Adm20OutSettings {
            get {
                return ResourceManager.GetString("Configuration_SettingsGroup_Adm20OutSettings", resourceCulture);
            }
        }
        
        public static string Configuration_SettingsGroup_Adm20Reader {
            get {
                return ResourceManager.GetString("Configuration_SettingsGroup_Adm20Reader", resourceCulture);
            }
        }
        
        public static string Configuration_SettingsGroup_Adm20ReaderList {
            get {
                return ResourceManager.GetString("Configuration_SettingsGroup_Adm20ReaderList", resourceCulture);
            }
        }
        
        public static string Configuration_SettingsGroup_Adm20Settings {
            get {
                return ResourceManager.GetString("Configuration_SettingsGroup_Adm20Settings", resourceCulture);
            }
        }
        
        public static string Configuration_SettingsGroup_AnalogInputs {
            get {
                return ResourceManager.GetString("Configuration_SettingsGroup_AnalogInputs", resourceCulture);
            }
        }
        
        public static string Configuration_SettingsGroup_BLE_Sensors {
            get {
                return ResourceManager.GetString("Configuration_SettingsGroup_BLE_Sensors", resourceCulture);
            }
        }
        
        public static string Configuration_SettingsGroup_BeaconMode {
            get {
                return ResourceManager.GetString("Configuration_SettingsGroup_BeaconMode", resourceCulture);
            }
        }
        
        public static string Configuration_SettingsGroup_Beacon_ReadConfigureState {
            get {
                return ResourceManager.GetString("Configuration_SettingsGroup_Beacon_ReadConfigureState", resourceCulture);
            }
        }
        
        public static string Configuration_SettingsGroup_Beacon_WriteConfigureState {
            get {
                return ResourceManager.GetString("Configuration_SettingsGroup_Beacon_WriteConfigureState", resourceCulture);
            }
        }
        
        public static string Configuration_SettingsGroup_Camera {
            get {
                return ResourceManager.GetString("Configuration_SettingsGroup_Camera", resourceCulture);
            }
        }
        
        public static string Configuration_SettingsGroup_CanBus {
            get {
                return ResourceManager.GetString("Configuration_SettingsGroup_CanBus", resourceCulture);
            }
        }
        
        public static string Configuration_SettingsGroup_CanTag {
            get {
                return ResourceManager.GetString("Configuration_SettingsGroup_CanTag", resourceCulture);
            }
        }
        
        public static string Configuration_SettingsGroup_Communication {
            get {
                return ResourceManager.GetString("Configuration_SettingsGroup_Communication", resourceCulture);
            }
        }
        
        public static string Configuration_SettingsGroup_Device {
            get {
                return ResourceManager.GetString("Configuration_SettingsGroup_Device", resourceCulture);
            }
        }
        
        public static string Configuration_SettingsGroup_Event {
            get {
                return ResourceManager.GetString("Configuration_SettingsGroup_Event", resourceCulture);
            }
        }
        
        public static string Configuration_SettingsGroup_FuelSensorUnited {
            get {
                return ResourceManager.GetString("Configuration_SettingsGroup_FuelSensorUnited", resourceCulture);
            }
        }
        
        public static string Configuration_SettingsGroup_Indoor_ReadConfigureState {
            get {
                return ResourceManager.GetString("Configuration_SettingsGroup_Indoor_ReadConfigureState", resourceCulture);
            }
        }
        
        public static string Configuration_SettingsGroup_Indoor_WriteConfigureState {
            get {
                return ResourceManager.GetString("Configuration_SettingsGroup_Indoor_WriteConfigureState", resourceCulture);
            }
        }
        
        public static string Configuration_SettingsGroup_LlsOmicom {
            get {
                return ResourceManager.GetString("Configuration_SettingsGroup_LlsOmicom", resourceCulture);
            }
        }
        
        public static string Configuration_SettingsGroup_Modbus {
            get {
                return ResourceManager.GetString("Configuration_SettingsGroup_Modbus", resourceCulture);
            }
        }
        
        public static string Configuration_SettingsGroup_OneWire_CommonSettingsName {
            get {
                return ResourceManager.GetString("Configuration_SettingsGroup_OneWire_CommonSettingsName", resourceCulture);
            }
        }
        
        public static string Configuration_SettingsGroup_OneWire_DeleteAllSensors {
            get {
                return ResourceManager.GetString("Configuration_SettingsGroup_OneWire_DeleteAllSensors", resourceCulture);
            }
        }
        
        public static string Configuration_SettingsGroup_OneWire_ReadConfiguredSensorsCount {
            get {
                return ResourceManager.GetString("Configuration_SettingsGroup_OneWire_ReadConfiguredSensorsCount", resourceCulture);
            }
        }
        
        public static string Configuration_SettingsGroup_PulseInputs {
            get {
                return ResourceManager.GetString("Configuration_SettingsGroup_PulseInputs", resourceCulture);
            }
        }
        
        public static string Configuration_SettingsGroup_Rs232 {
            get {
                return ResourceManager.GetString("Configuration_SettingsGroup_Rs232", resourceCulture);
            }
        }
        
        public static string Configuration_SettingsGroup_Sensors {
            get {
                return ResourceManager.GetString("Configuration_SettingsGroup_Sensors", resourceCulture);
            }
        }
        
        public static string Configuration_SettingsGroup_Server {
            get {
                return ResourceManager.GetString("Configuration_SettingsGroup_Server", resourceCulture);
            }
        }
        
        public static string Configuration_SettingsGroup_Sim {
            get {
                return ResourceManager.GetString("Configuration_SettingsGroup_Sim", resourceCulture);
            }
        }
        
        public static string Configuration_SettingsGroup_Tacho {
            get {
                return ResourceManager.GetString("Configuration_SettingsGroup_Tacho", resourceCulture);
            }
        }
        
        public static string Configuration_SettingsGroup_Track {
            get {
                return ResourceManager.GetString("Configuration_SettingsGroup_Track", resourceCulture);
            }
        }
    }
}
