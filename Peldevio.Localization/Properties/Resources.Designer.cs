#pragma warning disable 1591

namespace Peldevio.Localization.Properties {
    
    
    public partial class Resources {
        
        public static string Enum_PulseInputMode_DifferentialFlowMeter {
            get {
                return ResourceManager.GetString("Enum_PulseInputMode_DifferentialFlowMeter", resourceCulture);
            }
        }
        
        public static string Enum_PulseInputMode_Disabled {
            get {
                return ResourceManager.GetString("Enum_PulseInputMode_Disabled", resourceCulture);
            }
        }
        
        public static string Enum_PulseInputMode_Discrete {
            get {
                return ResourceManager.GetString("Enum_PulseInputMode_Discrete", resourceCulture);
            }
        }
        
        public static string Enum_PulseInputMode_FlowMeter {
            get {
                return ResourceManager.GetString("Enum_PulseInputMode_FlowMeter", resourceCulture);
            }
        }
        
        public static string Enum_PulseInputMode_FrequencyMeter {
            get {
                return ResourceManager.GetString("Enum_PulseInputMode_FrequencyMeter", resourceCulture);
            }
        }
        
        public static string Enum_PulseInputMode_InstantFlowMeter {
            get {
                return ResourceManager.GetString("Enum_PulseInputMode_InstantFlowMeter", resourceCulture);
            }
        }
        
        public static string Enum_PulseInputMode_Phased {
            get {
                return ResourceManager.GetString("Enum_PulseInputMode_Phased", resourceCulture);
            }
        }
        
        public static string Enum_Rs232_SensorType_Camera {
            get {
                return ResourceManager.GetString("Enum_Rs232_SensorType_Camera", resourceCulture);
            }
        }
        
        public static string Enum_Rs232_SensorType_CanLog {
            get {
                return ResourceManager.GetString("Enum_Rs232_SensorType_CanLog", resourceCulture);
            }
        }
        
        public static string Enum_Rs232_SensorType_LlsAutotracker {
            get {
                return ResourceManager.GetString("Enum_Rs232_SensorType_LlsAutotracker", resourceCulture);
            }
        }
        
        public static string Enum_Rs232_SensorType_LlsOmnicom {
            get {
                return ResourceManager.GetString("Enum_Rs232_SensorType_LlsOmnicom", resourceCulture);
            }
        }
        
        public static string Enum_Rs232_SensorType_Tachograph_VDO {
            get {
                return ResourceManager.GetString("Enum_Rs232_SensorType_Tachograph_VDO", resourceCulture);
            }
        }
        
        public static string Enum_Rs485_SensorType_Adm20Reader {
            get {
                return ResourceManager.GetString("Enum_Rs485_SensorType_Adm20Reader", resourceCulture);
            }
        }
        
        public static string Enum_Rs485_SensorType_Adm20V2Reader {
            get {
                return ResourceManager.GetString("Enum_Rs485_SensorType_Adm20V2Reader", resourceCulture);
            }
        }
        
        public static string Enum_Rs485_SensorType_CanLog {
            get {
                return ResourceManager.GetString("Enum_Rs485_SensorType_CanLog", resourceCulture);
            }
        }
        
        public static string Enum_Rs485_SensorType_LlsOmnicom {
            get {
                return ResourceManager.GetString("Enum_Rs485_SensorType_LlsOmnicom", resourceCulture);
            }
        }
        
        public static string Enum_Rs485_SensorType_Modbus {
            get {
                return ResourceManager.GetString("Enum_Rs485_SensorType_Modbus", resourceCulture);
            }
        }
        
        public static string Enum_Rs485_SensorType_Tacho {
            get {
                return ResourceManager.GetString("Enum_Rs485_SensorType_Tacho", resourceCulture);
            }
        }
        
        public static string Enum_SimPreset_Beeline {
            get {
                return ResourceManager.GetString("Enum_SimPreset_Beeline", resourceCulture);
            }
        }
        
        public static string Enum_SimPreset_M2M_Express {
            get {
                return ResourceManager.GetString("Enum_SimPreset_M2M_Express", resourceCulture);
            }
        }
        
        public static string Enum_SimPreset_Megafon {
            get {
                return ResourceManager.GetString("Enum_SimPreset_Megafon", resourceCulture);
            }
        }
        
        public static string Enum_SimPreset_Mts {
            get {
                return ResourceManager.GetString("Enum_SimPreset_Mts", resourceCulture);
            }
        }
        
        public static string Enum_SimPreset_Tele2 {
            get {
                return ResourceManager.GetString("Enum_SimPreset_Tele2", resourceCulture);
            }
        }
        
        public static string Enum_SimPriority_NoPriority {
            get {
                return ResourceManager.GetString("Enum_SimPriority_NoPriority", resourceCulture);
            }
        }
        
        public static string Enum_SimPriority_Sim0 {
            get {
                return ResourceManager.GetString("Enum_SimPriority_Sim0", resourceCulture);
            }
        }
        
        public static string Enum_SimPriority_Sim1 {
            get {
                return ResourceManager.GetString("Enum_SimPriority_Sim1", resourceCulture);
            }
        }
        
        public static string Enum_SosButtonPolarity_Close {
            get {
                return ResourceManager.GetString("Enum_SosButtonPolarity_Close", resourceCulture);
            }
        }
        
        public static string Enum_SosButtonPolarity_Open {
            get {
                return ResourceManager.GetString("Enum_SosButtonPolarity_Open", resourceCulture);
            }
        }
        
        public static string Enum_StaticMode_Accelerometer {
            get {
                return ResourceManager.GetString("Enum_StaticMode_Accelerometer", resourceCulture);
            }
        }
        
        public static string Enum_StaticMode_Disabled {
            get {
                return ResourceManager.GetString("Enum_StaticMode_Disabled", resourceCulture);
            }
        }
        
        public static string Enum_StaticMode_Injection {
            get {
                return ResourceManager.GetString("Enum_StaticMode_Injection", resourceCulture);
            }
        }
        
        public static string Enum_StaticMode_Speed {
            get {
                return ResourceManager.GetString("Enum_StaticMode_Speed", resourceCulture);
            }
        }
        
        public static string Enum_TachoType_Atol {
            get {
                return ResourceManager.GetString("Enum_TachoType_Atol", resourceCulture);
            }
        }
        
        public static string Enum_TachoType_Shtrih {
            get {
                return ResourceManager.GetString("Enum_TachoType_Shtrih", resourceCulture);
            }
        }
        
        public static string Enum_TachoType_Vdo {
            get {
                return ResourceManager.GetString("Enum_TachoType_Vdo", resourceCulture);
            }
        }
        
        public static string Feedback_AnonymousSending_CheckBox {
            get {
                return ResourceManager.GetString("Feedback_AnonymousSending_CheckBox", resourceCulture);
            }
        }
        
        public static string Feedback_AntiSpam_Message {
            get {
                return ResourceManager.GetString("Feedback_AntiSpam_Message", resourceCulture);
            }
        }
        
        public static string Feedback_AttachedFile_Label {
            get {
                return ResourceManager.GetString("Feedback_AttachedFile_Label", resourceCulture);
            }
        }
        
        public static string Feedback_Description_Text {
            get {
                return ResourceManager.GetString("Feedback_Description_Text", resourceCulture);
            }
        }
        
        public static string Feedback_Dialog_Title {
            get {
                return ResourceManager.GetString("Feedback_Dialog_Title", resourceCulture);
            }
        }
        
        public static string Feedback_EmailValidation_Correct_Message {
            get {
                return ResourceManager.GetString("Feedback_EmailValidation_Correct_Message", resourceCulture);
            }
        }
        
        public static string Feedback_EmailValidation_Incorrect_Message {
            get {
                return ResourceManager.GetString("Feedback_EmailValidation_Incorrect_Message", resourceCulture);
            }
        }
        
        public static string Feedback_EmptyTextWarning_Message {
            get {
                return ResourceManager.GetString("Feedback_EmptyTextWarning_Message", resourceCulture);
            }
        }
        
        public static string Feedback_Message_Prompt {
            get {
                return ResourceManager.GetString("Feedback_Message_Prompt", resourceCulture);
            }
        }
        
        public static string Feedback_MessageSending_Fail_Message {
            get {
                return ResourceManager.GetString("Feedback_MessageSending_Fail_Message", resourceCulture);
            }
        }
        
        public static string Feedback_MessageSending_Success_Message {
            get {
                return ResourceManager.GetString("Feedback_MessageSending_Success_Message", resourceCulture);
            }
        }
        
        public static string Feedback_ProcessingSending_Message {
            get {
                return ResourceManager.GetString("Feedback_ProcessingSending_Message", resourceCulture);
            }
        }
        
        public static string Feedback_SendButton_Disabled_ToolTip {
            get {
                return ResourceManager.GetString("Feedback_SendButton_Disabled_ToolTip", resourceCulture);
            }
        }
        
        public static string Feedback_SendButton_Enabled_ToolTip {
            get {
                return ResourceManager.GetString("Feedback_SendButton_Enabled_ToolTip", resourceCulture);
            }
        }
        
        public static string FeedBack_SendButton_Text {
            get {
                return ResourceManager.GetString("FeedBack_SendButton_Text", resourceCulture);
            }
        }
        
        public static string Feedback_UserEmail_Label {
            get {
                return ResourceManager.GetString("Feedback_UserEmail_Label", resourceCulture);
            }
        }
        
        public static string Feedback_UserEmail_Prompt {
            get {
                return ResourceManager.GetString("Feedback_UserEmail_Prompt", resourceCulture);
            }
        }
        
        public static string Feedback_Window_Title {
            get {
                return ResourceManager.GetString("Feedback_Window_Title", resourceCulture);
            }
        }
        
        public static string FirmwareTextBox_Actual_ToolTip {
            get {
                return ResourceManager.GetString("FirmwareTextBox_Actual_ToolTip", resourceCulture);
            }
        }
        
        public static string FirmwareTextBox_NotActual_ToolTip {
            get {
                return ResourceManager.GetString("FirmwareTextBox_NotActual_ToolTip", resourceCulture);
            }
        }
        
        public static string FirmwareUpdate_Warning {
            get {
                return ResourceManager.GetString("FirmwareUpdate_Warning", resourceCulture);
            }
        }
        
        public static string Global_App_Settings_ConfigurationFile_Filter {
            get {
                return ResourceManager.GetString("Global_App_Settings_ConfigurationFile_Filter", resourceCulture);
            }
        }
        
        public static string Global_App_Settings_TextFile_Filter {
            get {
                return ResourceManager.GetString("Global_App_Settings_TextFile_Filter", resourceCulture);
            }
        }
        
        public static string Help_Manual_Label {
            get {
                return ResourceManager.GetString("Help_Manual_Label", resourceCulture);
            }
        }
        
        public static string Help_Manual_OpenError_Text {
            get {
                return ResourceManager.GetString("Help_Manual_OpenError_Text", resourceCulture);
            }
        }
        
        public static string Help_Manual_OpenError_Text_2 {
            get {
                return ResourceManager.GetString("Help_Manual_OpenError_Text_2", resourceCulture);
            }
        }
        
        public static string Help_Manual_OpenManual_Button_Text {
            get {
                return ResourceManager.GetString("Help_Manual_OpenManual_Button_Text", resourceCulture);
            }
        }
        
        public static string Help_Manual_PdfReaderRequired_Message {
            get {
                return ResourceManager.GetString("Help_Manual_PdfReaderRequired_Message", resourceCulture);
            }
        }
        
        public static string Help_Manual_SelectDevice_Label {
            get {
                return ResourceManager.GetString("Help_Manual_SelectDevice_Label", resourceCulture);
            }
        }
        
        public static string Help_Message {
            get {
                return ResourceManager.GetString("Help_Message", resourceCulture);
            }
        }
        
        public static string Help_SupportContacts_Label {
            get {
                return ResourceManager.GetString("Help_SupportContacts_Label", resourceCulture);
            }
        }
        
        public static string Help_SupportEmail {
            get {
                return ResourceManager.GetString("Help_SupportEmail", resourceCulture);
            }
        }
        
        public static string Help_SupportPhoneNumber_Label {
            get {
                return ResourceManager.GetString("Help_SupportPhoneNumber_Label", resourceCulture);
            }
        }
        
        public static string Help_SupportPhoneNumber_Value {
            get {
                return ResourceManager.GetString("Help_SupportPhoneNumber_Value", resourceCulture);
            }
        }
        
        public static string Help_SupportSkypeId {
            get {
                return ResourceManager.GetString("Help_SupportSkypeId", resourceCulture);
            }
        }
        
        public static string Help_ToolTip_Dialog_Title {
            get {
                return ResourceManager.GetString("Help_ToolTip_Dialog_Title", resourceCulture);
            }
        }
        
        public static string Help_ToolTip_DontAsk_Message {
            get {
                return ResourceManager.GetString("Help_ToolTip_DontAsk_Message", resourceCulture);
            }
        }
        
        public static string Help_ToolTips_Label {
            get {
                return ResourceManager.GetString("Help_ToolTips_Label", resourceCulture);
            }
        }
        
        public static string Help_ToolTipsEnabled_Dialog_Message {
            get {
                return ResourceManager.GetString("Help_ToolTipsEnabled_Dialog_Message", resourceCulture);
            }
        }
        
        public static string Help_ToolTipsSwitch_ButtonText {
            get {
                return ResourceManager.GetString("Help_ToolTipsSwitch_ButtonText", resourceCulture);
            }
        }
        
        public static string Help_ToolTipsSwitch_ButtonToolTip {
            get {
                return ResourceManager.GetString("Help_ToolTipsSwitch_ButtonToolTip", resourceCulture);
            }
        }
        
        public static string Help_Window_Title {
            get {
                return ResourceManager.GetString("Help_Window_Title", resourceCulture);
            }
        }
        
        public static string License_Cancel_Button_Text {
            get {
                return ResourceManager.GetString("License_Cancel_Button_Text", resourceCulture);
            }
        }
        
        public static string License_Header {
            get {
                return ResourceManager.GetString("License_Header", resourceCulture);
            }
        }
        
        public static string License_Update_Button_Text {
            get {
                return ResourceManager.GetString("License_Update_Button_Text", resourceCulture);
            }
        }
        
        public static string MetroDialog_Cancel_Button_Text {
            get {
                return ResourceManager.GetString("MetroDialog_Cancel_Button_Text", resourceCulture);
            }
        }
        
        public static string MetroDialog_No_Button_Text {
            get {
                return ResourceManager.GetString("MetroDialog_No_Button_Text", resourceCulture);
            }
        }
        
        public static string MetroDialog_Ok_Button_Text {
            get {
                return ResourceManager.GetString("MetroDialog_Ok_Button_Text", resourceCulture);
            }
        }
        
        public static string MetroDialog_Yes_Button_Text {
            get {
                return ResourceManager.GetString("MetroDialog_Yes_Button_Text", resourceCulture);
            }
        }
        
        public static string Modbus_BytesOrder_Hint {
            get {
                return ResourceManager.GetString("Modbus_BytesOrder_Hint", resourceCulture);
            }
        }
        
        public static string Monitoring_Adm34Sos_Alarm_DefaultText {
            get {
                return ResourceManager.GetString("Monitoring_Adm34Sos_Alarm_DefaultText", resourceCulture);
            }
        }
        
        public static string Monitoring_Adm34Sos_Quiet_DefaultText {
            get {
                return ResourceManager.GetString("Monitoring_Adm34Sos_Quiet_DefaultText", resourceCulture);
            }
        }
        
        public static string Monitoring_AnalogInputGroupTitle {
            get {
                return ResourceManager.GetString("Monitoring_AnalogInputGroupTitle", resourceCulture);
            }
        }
        
        public static string Monitoring_BatteryVoltage_Label {
            get {
                return ResourceManager.GetString("Monitoring_BatteryVoltage_Label", resourceCulture);
            }
        }
        
        public static string Monitoring_Communication_GsmState_ToolTip_BestLabel {
            get {
                return ResourceManager.GetString("Monitoring_Communication_GsmState_ToolTip_BestLabel", resourceCulture);
            }
        }
        
        public static string Monitoring_Communication_GsmState_ToolTip_CurrentLabel {
            get {
                return ResourceManager.GetString("Monitoring_Communication_GsmState_ToolTip_CurrentLabel", resourceCulture);
            }
        }
        
        public static string Monitoring_Communication_GsmState_ToolTip_Header {
            get {
                return ResourceManager.GetString("Monitoring_Communication_GsmState_ToolTip_Header", resourceCulture);
            }
        }
        
        public static string Monitoring_Communication_Server_Label {
            get {
                return ResourceManager.GetString("Monitoring_Communication_Server_Label", resourceCulture);
            }
        }
        
        public static string Monitoring_CommunicationActiveSim_Label {
            get {
                return ResourceManager.GetString("Monitoring_CommunicationActiveSim_Label", resourceCulture);
            }
        }
        
        public static string Monitoring_CommunicationGroup_Title {
            get {
                return ResourceManager.GetString("Monitoring_CommunicationGroup_Title", resourceCulture);
            }
        }
        
        public static string Monitoring_CommunicationGsmSignalLevel_Label {
            get {
                return ResourceManager.GetString("Monitoring_CommunicationGsmSignalLevel_Label", resourceCulture);
            }
        }
        
        public static string Monitoring_CommunicationHasServerConnection_Text {
            get {
                return ResourceManager.GetString("Monitoring_CommunicationHasServerConnection_Text", resourceCulture);
            }
        }
        
        public static string Monitoring_CommunicationLastRecordIndex_Label {
            get {
                return ResourceManager.GetString("Monitoring_CommunicationLastRecordIndex_Label", resourceCulture);
            }
        }
        
        public static string Monitoring_CommunicationNoServerConnection_Text {
            get {
                return ResourceManager.GetString("Monitoring_CommunicationNoServerConnection_Text", resourceCulture);
            }
        }
        
        public static string Monitoring_CommunicationProtocol_Label {
            get {
                return ResourceManager.GetString("Monitoring_CommunicationProtocol_Label", resourceCulture);
            }
        }
        
        public static string Monitoring_CommunicationServerConnectionState_Label {
            get {
                return ResourceManager.GetString("Monitoring_CommunicationServerConnectionState_Label", resourceCulture);
            }
        }
        
        public static string Monitoring_CoordinateFixed_Label {
            get {
                return ResourceManager.GetString("Monitoring_CoordinateFixed_Label", resourceCulture);
            }
        }
        
        public static string Monitoring_DeviceModel_Label {
            get {
                return ResourceManager.GetString("Monitoring_DeviceModel_Label", resourceCulture);
            }
        }
        
        public static string Monitoring_DeviceName_Label {
            get {
                return ResourceManager.GetString("Monitoring_DeviceName_Label", resourceCulture);
            }
        }
        
        public static string Monitoring_FeatureAccelerometer_Label {
            get {
                return ResourceManager.GetString("Monitoring_FeatureAccelerometer_Label", resourceCulture);
            }
        }
        
        public static string Monitoring_FeatureAnalogInputs_Label {
            get {
                return ResourceManager.GetString("Monitoring_FeatureAnalogInputs_Label", resourceCulture);
            }
        }
        
        public static string Monitoring_FeatureCan_Label {
            get {
                return ResourceManager.GetString("Monitoring_FeatureCan_Label", resourceCulture);
            }
        }
        
        public static string Monitoring_FeatureGlonass_Label {
            get {
                return ResourceManager.GetString("Monitoring_FeatureGlonass_Label", resourceCulture);
            }
        }
        
        public static string Monitoring_FeatureGroup_Title {
            get {
                return ResourceManager.GetString("Monitoring_FeatureGroup_Title", resourceCulture);
            }
        }
        
        public static string Monitoring_FeatureOutput_Label {
            get {
                return ResourceManager.GetString("Monitoring_FeatureOutput_Label", resourceCulture);
            }
        }
        
        public static string Monitoring_FeaturePulseInputs_Label {
            get {
                return ResourceManager.GetString("Monitoring_FeaturePulseInputs_Label", resourceCulture);
            }
        }
        
        public static string Monitoring_FeatureRs232_Label {
            get {
                return ResourceManager.GetString("Monitoring_FeatureRs232_Label", resourceCulture);
            }
        }
        
        public static string Monitoring_FeatureRs485_Label {
            get {
                return ResourceManager.GetString("Monitoring_FeatureRs485_Label", resourceCulture);
            }
        }
        
        public static string Monitoring_FeatureSd_Label {
            get {
                return ResourceManager.GetString("Monitoring_FeatureSd_Label", resourceCulture);
            }
        }
        
        public static string Monitoring_FeatureSosButton_Label {
            get {
                return ResourceManager.GetString("Monitoring_FeatureSosButton_Label", resourceCulture);
            }
        }
        
        public static string Monitoring_FeatureTemperatureSensor_Label {
            get {
                return ResourceManager.GetString("Monitoring_FeatureTemperatureSensor_Label", resourceCulture);
            }
        }
        
        public static string Monitoring_FeatureVoice_Label {
            get {
                return ResourceManager.GetString("Monitoring_FeatureVoice_Label", resourceCulture);
            }
        }
        
        public static string Monitoring_Imei_Label {
            get {
                return ResourceManager.GetString("Monitoring_Imei_Label", resourceCulture);
            }
        }
        
        public static string Monitoring_ImeiCopyButton_Text {
            get {
                return ResourceManager.GetString("Monitoring_ImeiCopyButton_Text", resourceCulture);
            }
        }
        
        public static string Monitoring_InformationGroup_Title {
            get {
                return ResourceManager.GetString("Monitoring_InformationGroup_Title", resourceCulture);
            }
        }
        
        public static string Monitoring_NaviCoordinateSource_Label {
            get {
                return ResourceManager.GetString("Monitoring_NaviCoordinateSource_Label", resourceCulture);
            }
        }
        
        public static string Monitoring_NaviGlonassSatellitesCount_Label {
            get {
                return ResourceManager.GetString("Monitoring_NaviGlonassSatellitesCount_Label", resourceCulture);
            }
        }
        
        public static string Monitoring_NaviGpsSattellitesCount_Label {
            get {
                return ResourceManager.GetString("Monitoring_NaviGpsSattellitesCount_Label", resourceCulture);
            }
        }
        
        public static string Monitoring_NaviGroup_Title {
            get {
                return ResourceManager.GetString("Monitoring_NaviGroup_Title", resourceCulture);
            }
        }
        
        public static string Monitoring_NaviSpeed_Label {
            get {
                return ResourceManager.GetString("Monitoring_NaviSpeed_Label", resourceCulture);
            }
        }
        
        public static string Monitoring_PowerVoltage_Label {
            get {
                return ResourceManager.GetString("Monitoring_PowerVoltage_Label", resourceCulture);
            }
        }
        
        public static string Monitoring_PulseInputGroupTitle {
            get {
                return ResourceManager.GetString("Monitoring_PulseInputGroupTitle", resourceCulture);
            }
        }
        
        public static string Monitoring_Tab_Title {
            get {
                return ResourceManager.GetString("Monitoring_Tab_Title", resourceCulture);
            }
        }
        
        public static string Monitoring_Temperature_Title {
            get {
                return ResourceManager.GetString("Monitoring_Temperature_Title", resourceCulture);
            }
        }
        
        public static string Monitoring_VoltageGroupt_Title {
            get {
                return ResourceManager.GetString("Monitoring_VoltageGroupt_Title", resourceCulture);
            }
        }
        
        public static string NaviLatitudeLabel {
            get {
                return ResourceManager.GetString("NaviLatitudeLabel", resourceCulture);
            }
        }
        
        public static string NaviLongtitudeLabel {
            get {
                return ResourceManager.GetString("NaviLongtitudeLabel", resourceCulture);
            }
        }
        
        public static string NaviUtcTimeLabel {
            get {
                return ResourceManager.GetString("NaviUtcTimeLabel", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap PeldevioMainLogoImage {
            get {
                object obj = ResourceManager.GetObject("PeldevioMainLogoImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Notification_ActualVersion_Label {
            get {
                return ResourceManager.GetString("Notification_ActualVersion_Label", resourceCulture);
            }
        }
        
        public static string Notification_ConfiguratorUpdate_ButtonToolTip {
            get {
                return ResourceManager.GetString("Notification_ConfiguratorUpdate_ButtonToolTip", resourceCulture);
            }
        }
        
        public static string Notification_ConfiguratorUpdate_DialogTitle {
            get {
                return ResourceManager.GetString("Notification_ConfiguratorUpdate_DialogTitle", resourceCulture);
            }
        }
        
        public static string Notification_ConfiguratorUpdate_DownloadError_Message {
            get {
                return ResourceManager.GetString("Notification_ConfiguratorUpdate_DownloadError_Message", resourceCulture);
            }
        }
        
        public static string Notification_ConfiguratorUpdate_DownloadingProgress_Message {
            get {
                return ResourceManager.GetString("Notification_ConfiguratorUpdate_DownloadingProgress_Message", resourceCulture);
            }
        }
        
        public static string Notification_ConfiguratorUpdateAvailable_Title {
            get {
                return ResourceManager.GetString("Notification_ConfiguratorUpdateAvailable_Title", resourceCulture);
            }
        }
        
        public static string Notification_ConfiguratorUpdateConfirmation_Message {
            get {
                return ResourceManager.GetString("Notification_ConfiguratorUpdateConfirmation_Message", resourceCulture);
            }
        }
        
        public static string Notification_CurrentVersion_Label {
            get {
                return ResourceManager.GetString("Notification_CurrentVersion_Label", resourceCulture);
            }
        }
        
        public static string Notification_FirmwareBluetoothUpdate_ButtonToolTip {
            get {
                return ResourceManager.GetString("Notification_FirmwareBluetoothUpdate_ButtonToolTip", resourceCulture);
            }
        }
        
        public static string Notification_FirmwareBluetoothUpdateConfirmation_Message {
            get {
                return ResourceManager.GetString("Notification_FirmwareBluetoothUpdateConfirmation_Message", resourceCulture);
            }
        }
        
        public static string Notification_FirmwareGprsUpdate_ButtonToolTip {
            get {
                return ResourceManager.GetString("Notification_FirmwareGprsUpdate_ButtonToolTip", resourceCulture);
            }
        }
        
        public static string Notification_FirmwareGprsUpdate_Confirmation_Message {
            get {
                return ResourceManager.GetString("Notification_FirmwareGprsUpdate_Confirmation_Message", resourceCulture);
            }
        }
        
        public static string Notification_FirmwareGprsUpdate_StartFail_Message {
            get {
                return ResourceManager.GetString("Notification_FirmwareGprsUpdate_StartFail_Message", resourceCulture);
            }
        }
        
        public static string Notification_FirmwareGprsUpdateStart_Message {
            get {
                return ResourceManager.GetString("Notification_FirmwareGprsUpdateStart_Message", resourceCulture);
            }
        }
        
        public static string Notification_FirmwareUpdate_DialogTitle {
            get {
                return ResourceManager.GetString("Notification_FirmwareUpdate_DialogTitle", resourceCulture);
            }
        }
        
        public static string Notification_FirmwareUpdateAvailable_Title {
            get {
                return ResourceManager.GetString("Notification_FirmwareUpdateAvailable_Title", resourceCulture);
            }
        }
        
        public static string Notification_FirmwareUsbUpdate_ButtonToolTip {
            get {
                return ResourceManager.GetString("Notification_FirmwareUsbUpdate_ButtonToolTip", resourceCulture);
            }
        }
        
        public static string Notification_FirmwareUsbUpdateConfirmation_Message {
            get {
                return ResourceManager.GetString("Notification_FirmwareUsbUpdateConfirmation_Message", resourceCulture);
            }
        }
        
        public static string Notification_FlyoutPanel_Title {
            get {
                return ResourceManager.GetString("Notification_FlyoutPanel_Title", resourceCulture);
            }
        }
        
        public static string Notification_ShowChangeLog_ButtonToolTip {
            get {
                return ResourceManager.GetString("Notification_ShowChangeLog_ButtonToolTip", resourceCulture);
            }
        }
        
        public static string Notification_Update_ButtonText {
            get {
                return ResourceManager.GetString("Notification_Update_ButtonText", resourceCulture);
            }
        }
        
        public static string Notification_UpdateAvailable_ButtonText {
            get {
                return ResourceManager.GetString("Notification_UpdateAvailable_ButtonText", resourceCulture);
            }
        }
        
        public static string Notification_UpdateAvailable_ButtonToolTip {
            get {
                return ResourceManager.GetString("Notification_UpdateAvailable_ButtonToolTip", resourceCulture);
            }
        }
        
        public static string OneWire_Ibutton_SetOperation_ProgressDialog_Message {
            get {
                return ResourceManager.GetString("OneWire_Ibutton_SetOperation_ProgressDialog_Message", resourceCulture);
            }
        }
        
        public static string OneWire_Ibutton_State_Active {
            get {
                return ResourceManager.GetString("OneWire_Ibutton_State_Active", resourceCulture);
            }
        }
        
        public static string OneWire_Ibutton_State_Inactive {
            get {
                return ResourceManager.GetString("OneWire_Ibutton_State_Inactive", resourceCulture);
            }
        }
        
        public static string OneWire_iButtonSwitcher_Label {
            get {
                return ResourceManager.GetString("OneWire_iButtonSwitcher_Label", resourceCulture);
            }
        }
        
        public static string OpenCompanyWebSiteToolTip {
            get {
                return ResourceManager.GetString("OpenCompanyWebSiteToolTip", resourceCulture);
            }
        }
        
        public static string OpenGoogleMapsTooltip {
            get {
                return ResourceManager.GetString("OpenGoogleMapsTooltip", resourceCulture);
            }
        }
        
        public static string Ow_iButton_SetOperation_ErrorDialog_Message {
            get {
                return ResourceManager.GetString("Ow_iButton_SetOperation_ErrorDialog_Message", resourceCulture);
            }
        }
        
        public static string PasswordBox_CapsLockPressed_Message {
            get {
                return ResourceManager.GetString("PasswordBox_CapsLockPressed_Message", resourceCulture);
            }
        }
        
        public static string PostConnectionWarning_Authorization_Text_1 {
            get {
                return ResourceManager.GetString("PostConnectionWarning_Authorization_Text_1", resourceCulture);
            }
        }
        
        public static string PostConnectionWarning_Authorization_Text_2 {
            get {
                return ResourceManager.GetString("PostConnectionWarning_Authorization_Text_2", resourceCulture);
            }
        }
        
        public static string PostConnectionWarning_Authorization_Title {
            get {
                return ResourceManager.GetString("PostConnectionWarning_Authorization_Title", resourceCulture);
            }
        }
        
        public static string PostConnectionWarning_Authorize_Button_Text {
            get {
                return ResourceManager.GetString("PostConnectionWarning_Authorize_Button_Text", resourceCulture);
            }
        }
        
        public static string PostConnectionWarning_ConfigurationLoad_Recommendation_Text_1 {
            get {
                return ResourceManager.GetString("PostConnectionWarning_ConfigurationLoad_Recommendation_Text_1", resourceCulture);
            }
        }
        
        public static string PostConnectionWarning_ConfigurationLoad_Recommendation_Text_2 {
            get {
                return ResourceManager.GetString("PostConnectionWarning_ConfigurationLoad_Recommendation_Text_2", resourceCulture);
            }
        }
        
        public static string PostConnectionWarning_ConfigurationLoad_Recommendation_Text_3 {
            get {
                return ResourceManager.GetString("PostConnectionWarning_ConfigurationLoad_Recommendation_Text_3", resourceCulture);
            }
        }
        
        public static string PostConnectionWarning_ConfigurationLoadWarning_Text_1 {
            get {
                return ResourceManager.GetString("PostConnectionWarning_ConfigurationLoadWarning_Text_1", resourceCulture);
            }
        }
        
        public static string PostConnectionWarning_ConfigurationLoadWarning_Text_2 {
            get {
                return ResourceManager.GetString("PostConnectionWarning_ConfigurationLoadWarning_Text_2", resourceCulture);
            }
        }
        
        public static string PostConnectionWarning_ConfigurationLoadWarning_Title {
            get {
                return ResourceManager.GetString("PostConnectionWarning_ConfigurationLoadWarning_Title", resourceCulture);
            }
        }
        
        public static string PostConnectionWarning_ContinueWork_Button_Text {
            get {
                return ResourceManager.GetString("PostConnectionWarning_ContinueWork_Button_Text", resourceCulture);
            }
        }
        
        public static string RemoteConfiguration_Active_ModeSwitchButton_Tooltip {
            get {
                return ResourceManager.GetString("RemoteConfiguration_Active_ModeSwitchButton_Tooltip", resourceCulture);
            }
        }
        
        public static string RemoteConfiguration_DeviceWait_StatusMessage {
            get {
                return ResourceManager.GetString("RemoteConfiguration_DeviceWait_StatusMessage", resourceCulture);
            }
        }
    }
}
