namespace Peldevio.Localization.Properties {
    public partial class Resources {
        
        public static string Sensors_LLS_Omnicom_Rs485_Calibration_OpenButton_ToolTip {
            get {
                return ResourceManager.GetString("Sensors_LLS_Omnicom_Rs485_Calibration_OpenButton_ToolTip", resourceCulture);
            }
        }
        
        public static string Sensors_LLS_Omnicom_Rs485_Calibration_SaveButton_Text {
            get {
                return ResourceManager.GetString("Sensors_LLS_Omnicom_Rs485_Calibration_SaveButton_Text", resourceCulture);
            }
        }
        
        public static string Sensors_LLS_Omnicom_Rs485_Calibration_SaveButton_ToolTip {
            get {
                return ResourceManager.GetString("Sensors_LLS_Omnicom_Rs485_Calibration_SaveButton_ToolTip", resourceCulture);
            }
        }
        
        public static string Sensors_LLS_Omnicom_Rs485_Calibration_SensorIndex_Label {
            get {
                return ResourceManager.GetString("Sensors_LLS_Omnicom_Rs485_Calibration_SensorIndex_Label", resourceCulture);
            }
        }
        
        public static string Sensors_LLS_Omnicom_Rs485_Calibration_SensorTableIndex_Label {
            get {
                return ResourceManager.GetString("Sensors_LLS_Omnicom_Rs485_Calibration_SensorTableIndex_Label", resourceCulture);
            }
        }
        
        public static string Sensors_LLS_Omnicom_Rs485_Calibration_ValueColumn_Header {
            get {
                return ResourceManager.GetString("Sensors_LLS_Omnicom_Rs485_Calibration_ValueColumn_Header", resourceCulture);
            }
        }
        
        public static string Sensors_LLS_Omnicom_Rs485_Calibration_Warning {
            get {
                return ResourceManager.GetString("Sensors_LLS_Omnicom_Rs485_Calibration_Warning", resourceCulture);
            }
        }
        
        public static string Sensors_LLS_Omnicom_Rs485_CalibrationFileFilter {
            get {
                return ResourceManager.GetString("Sensors_LLS_Omnicom_Rs485_CalibrationFileFilter", resourceCulture);
            }
        }
        
        public static string Sensors_LLS_Omnicom_Rs485_CalibrationTableFileDefaultName {
            get {
                return ResourceManager.GetString("Sensors_LLS_Omnicom_Rs485_CalibrationTableFileDefaultName", resourceCulture);
            }
        }
        
        public static string Sensors_LLS_Omnicom_Rs485_Configuration {
            get {
                return ResourceManager.GetString("Sensors_LLS_Omnicom_Rs485_Configuration", resourceCulture);
            }
        }
        
        public static string Sensors_LLS_Omnicom_Rs485_Configuration_Address_Label {
            get {
                return ResourceManager.GetString("Sensors_LLS_Omnicom_Rs485_Configuration_Address_Label", resourceCulture);
            }
        }
        
        public static string Sensors_LLS_Omnicom_Rs485_IsUsed_Switch_Label {
            get {
                return ResourceManager.GetString("Sensors_LLS_Omnicom_Rs485_IsUsed_Switch_Label", resourceCulture);
            }
        }
        
        public static string Sensors_LLS_Omnicom_Rs485_Monitoring_FuelLevel_Label {
            get {
                return ResourceManager.GetString("Sensors_LLS_Omnicom_Rs485_Monitoring_FuelLevel_Label", resourceCulture);
            }
        }
        
        public static string Sensors_LLS_Omnicom_Rs485_Monitoring_Label {
            get {
                return ResourceManager.GetString("Sensors_LLS_Omnicom_Rs485_Monitoring_Label", resourceCulture);
            }
        }
        
        public static string Sensors_LLS_Omnicom_Rs485_Monitoring_Temperature_Label {
            get {
                return ResourceManager.GetString("Sensors_LLS_Omnicom_Rs485_Monitoring_Temperature_Label", resourceCulture);
            }
        }
        
        public static string Sensors_Modbus_Label_Configuration {
            get {
                return ResourceManager.GetString("Sensors_Modbus_Label_Configuration", resourceCulture);
            }
        }
        
        public static string Sensors_Modbus_Monitoring_Bytes_Count_Label {
            get {
                return ResourceManager.GetString("Sensors_Modbus_Monitoring_Bytes_Count_Label", resourceCulture);
            }
        }
        
        public static string Sensors_Modbus_Monitoring_Bytes_Order_Label {
            get {
                return ResourceManager.GetString("Sensors_Modbus_Monitoring_Bytes_Order_Label", resourceCulture);
            }
        }
        
        public static string Sensors_Modbus_Monitoring_Device_Address_Label {
            get {
                return ResourceManager.GetString("Sensors_Modbus_Monitoring_Device_Address_Label", resourceCulture);
            }
        }
        
        public static string Sensors_Modbus_Monitoring_Device_Baudrate_Label {
            get {
                return ResourceManager.GetString("Sensors_Modbus_Monitoring_Device_Baudrate_Label", resourceCulture);
            }
        }
        
        public static string Sensors_Modbus_Monitoring_Registers_Address_Label {
            get {
                return ResourceManager.GetString("Sensors_Modbus_Monitoring_Registers_Address_Label", resourceCulture);
            }
        }
        
        public static string Sensors_Modbus_Monitoring_Registers_Type_Label {
            get {
                return ResourceManager.GetString("Sensors_Modbus_Monitoring_Registers_Type_Label", resourceCulture);
            }
        }
        
        public static string Sensors_Modbus_Monitoring_Response_Label {
            get {
                return ResourceManager.GetString("Sensors_Modbus_Monitoring_Response_Label", resourceCulture);
            }
        }
        
        public static string Settings_Device_Activity_CoordinatesDetermining_Label {
            get {
                return ResourceManager.GetString("Settings_Device_Activity_CoordinatesDetermining_Label", resourceCulture);
            }
        }
        
        public static string Settings_Device_Activity_GroupTitle {
            get {
                return ResourceManager.GetString("Settings_Device_Activity_GroupTitle", resourceCulture);
            }
        }
        
        public static string Settings_Device_Activity_MaxActivityTime_Information {
            get {
                return ResourceManager.GetString("Settings_Device_Activity_MaxActivityTime_Information", resourceCulture);
            }
        }
        
        public static string Settings_Device_Activity_MaxActivityTime_Label {
            get {
                return ResourceManager.GetString("Settings_Device_Activity_MaxActivityTime_Label", resourceCulture);
            }
        }
        
        public static string Settings_Device_Activity_MinActivityTime_Information {
            get {
                return ResourceManager.GetString("Settings_Device_Activity_MinActivityTime_Information", resourceCulture);
            }
        }
        
        public static string Settings_Device_Activity_MinActivityTime_Label {
            get {
                return ResourceManager.GetString("Settings_Device_Activity_MinActivityTime_Label", resourceCulture);
            }
        }
        
        public static string Settings_Device_Activity_MultipleCoordinateSource_Mode_Hint {
            get {
                return ResourceManager.GetString("Settings_Device_Activity_MultipleCoordinateSource_Mode_Hint", resourceCulture);
            }
        }
        
        public static string Settings_Device_Activity_SingleCoordinateSource_Mode_Hint {
            get {
                return ResourceManager.GetString("Settings_Device_Activity_SingleCoordinateSource_Mode_Hint", resourceCulture);
            }
        }
        
        public static string Settings_Device_AuthPhones_AddPhoneButton_Tooltip {
            get {
                return ResourceManager.GetString("Settings_Device_AuthPhones_AddPhoneButton_Tooltip", resourceCulture);
            }
        }
        
        public static string Settings_Device_AuthPhones_ClearPhoneListButton_Tooltip {
            get {
                return ResourceManager.GetString("Settings_Device_AuthPhones_ClearPhoneListButton_Tooltip", resourceCulture);
            }
        }
        
        public static string Settings_Device_AuthPhones_EmptyList_Message {
            get {
                return ResourceManager.GetString("Settings_Device_AuthPhones_EmptyList_Message", resourceCulture);
            }
        }
        
        public static string Settings_Device_AuthPhones_Group_Hint {
            get {
                return ResourceManager.GetString("Settings_Device_AuthPhones_Group_Hint", resourceCulture);
            }
        }
        
        public static string Settings_Device_AuthPhones_GroupTitle {
            get {
                return ResourceManager.GetString("Settings_Device_AuthPhones_GroupTitle", resourceCulture);
            }
        }
        
        public static string Settings_Device_AuthPhones_ListHeader_Text {
            get {
                return ResourceManager.GetString("Settings_Device_AuthPhones_ListHeader_Text", resourceCulture);
            }
        }
        
        public static string Settings_Device_AuthPhones_PhoneNumber_Prompt {
            get {
                return ResourceManager.GetString("Settings_Device_AuthPhones_PhoneNumber_Prompt", resourceCulture);
            }
        }
        
        public static string Settings_Device_AuthPhones_RemovePhoneButton_Tooltip {
            get {
                return ResourceManager.GetString("Settings_Device_AuthPhones_RemovePhoneButton_Tooltip", resourceCulture);
            }
        }
        
        public static string Settings_Device_BatterySave_ChargeLimit_Header {
            get {
                return ResourceManager.GetString("Settings_Device_BatterySave_ChargeLimit_Header", resourceCulture);
            }
        }
        
        public static string Settings_Device_BatterySave_GroupTitle {
            get {
                return ResourceManager.GetString("Settings_Device_BatterySave_GroupTitle", resourceCulture);
            }
        }
        
        public static string Settings_Device_BatterySave_Hint {
            get {
                return ResourceManager.GetString("Settings_Device_BatterySave_Hint", resourceCulture);
            }
        }
        
        public static string Settings_Device_BeaconModeOnlySetting_WarningHint {
            get {
                return ResourceManager.GetString("Settings_Device_BeaconModeOnlySetting_WarningHint", resourceCulture);
            }
        }
        
        public static string Settings_Device_DeepStatic_EnterTimeout_Information {
            get {
                return ResourceManager.GetString("Settings_Device_DeepStatic_EnterTimeout_Information", resourceCulture);
            }
        }
        
        public static string Settings_Device_DeepStatic_EnterTimeout_Label {
            get {
                return ResourceManager.GetString("Settings_Device_DeepStatic_EnterTimeout_Label", resourceCulture);
            }
        }
        
        public static string Settings_Device_DeepStatic_GpsGlonassModuleEnabled_Information {
            get {
                return ResourceManager.GetString("Settings_Device_DeepStatic_GpsGlonassModuleEnabled_Information", resourceCulture);
            }
        }
        
        public static string Settings_Device_DeepStatic_GpsGlonassModuleEnabled_Label {
            get {
                return ResourceManager.GetString("Settings_Device_DeepStatic_GpsGlonassModuleEnabled_Label", resourceCulture);
            }
        }
        
        public static string Settings_Device_DeepStatic_GroupTitle {
            get {
                return ResourceManager.GetString("Settings_Device_DeepStatic_GroupTitle", resourceCulture);
            }
        }
        
        public static string Settings_Device_DeepStatic_GsmModuleEnabled_Information {
            get {
                return ResourceManager.GetString("Settings_Device_DeepStatic_GsmModuleEnabled_Information", resourceCulture);
            }
        }
        
        public static string Settings_Device_DeepStatic_GsmModuleEnabled_Label {
            get {
                return ResourceManager.GetString("Settings_Device_DeepStatic_GsmModuleEnabled_Label", resourceCulture);
            }
        }
        
        public static string Settings_Device_DeepStatic_IsAccelerometerEnabled_Label {
            get {
                return ResourceManager.GetString("Settings_Device_DeepStatic_IsAccelerometerEnabled_Label", resourceCulture);
            }
        }
        
        public static string Settings_Device_DeepStatic_IsAccelerometerEnabled_Tooltip {
            get {
                return ResourceManager.GetString("Settings_Device_DeepStatic_IsAccelerometerEnabled_Tooltip", resourceCulture);
            }
        }
        
        public static string Settings_Device_DeepStatic_Mode_Information {
            get {
                return ResourceManager.GetString("Settings_Device_DeepStatic_Mode_Information", resourceCulture);
            }
        }
        
        public static string Settings_Device_DeepStaticV2_Mode_Label {
            get {
                return ResourceManager.GetString("Settings_Device_DeepStaticV2_Mode_Label", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_ButtonPowerOffProhibited_InfoHint {
            get {
                return ResourceManager.GetString("Settings_Device_General_ButtonPowerOffProhibited_InfoHint", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_ButtonPowerOffProhibited_Label {
            get {
                return ResourceManager.GetString("Settings_Device_General_ButtonPowerOffProhibited_Label", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_ChangePassword_AuthorizationFail_Message {
            get {
                return ResourceManager.GetString("Settings_Device_General_ChangePassword_AuthorizationFail_Message", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_ChangePassword_ButtonText {
            get {
                return ResourceManager.GetString("Settings_Device_General_ChangePassword_ButtonText", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_ChangePassword_DialogTitle {
            get {
                return ResourceManager.GetString("Settings_Device_General_ChangePassword_DialogTitle", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_ChangePassword_IncorrectPassword_Message {
            get {
                return ResourceManager.GetString("Settings_Device_General_ChangePassword_IncorrectPassword_Message", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_ChangePassword_Progress_Message {
            get {
                return ResourceManager.GetString("Settings_Device_General_ChangePassword_Progress_Message", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_ChangePassword_Success_Message {
            get {
                return ResourceManager.GetString("Settings_Device_General_ChangePassword_Success_Message", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_ConfirmedPassword_Label {
            get {
                return ResourceManager.GetString("Settings_Device_General_ConfirmedPassword_Label", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_ConfirmedPassword_Prompt {
            get {
                return ResourceManager.GetString("Settings_Device_General_ConfirmedPassword_Prompt", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_ConfirmedPasswordError_Dialog_Message {
            get {
                return ResourceManager.GetString("Settings_Device_General_ConfirmedPasswordError_Dialog_Message", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_ConfirmedPasswordError_Dialog_Title {
            get {
                return ResourceManager.GetString("Settings_Device_General_ConfirmedPasswordError_Dialog_Title", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_CurrentPassword_PromptLabel {
            get {
                return ResourceManager.GetString("Settings_Device_General_CurrentPassword_PromptLabel", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_CurrentPassword_Text {
            get {
                return ResourceManager.GetString("Settings_Device_General_CurrentPassword_Text", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_DeletePassword_ButtonText {
            get {
                return ResourceManager.GetString("Settings_Device_General_DeletePassword_ButtonText", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_DeviceMode_And_Protocol_ResetNotification_DialogTitle {
            get {
                return ResourceManager.GetString("Settings_Device_General_DeviceMode_And_Protocol_ResetNotification_DialogTitle", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_DeviceMode_Beacon_Information {
            get {
                return ResourceManager.GetString("Settings_Device_General_DeviceMode_Beacon_Information", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_DeviceMode_Hybrid_Information {
            get {
                return ResourceManager.GetString("Settings_Device_General_DeviceMode_Hybrid_Information", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_DeviceMode_Label {
            get {
                return ResourceManager.GetString("Settings_Device_General_DeviceMode_Label", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_DeviceMode_ResetNotification_DialogMessage {
            get {
                return ResourceManager.GetString("Settings_Device_General_DeviceMode_ResetNotification_DialogMessage", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_DeviceMode_ResetNotification_DialogTitle {
            get {
                return ResourceManager.GetString("Settings_Device_General_DeviceMode_ResetNotification_DialogTitle", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_DeviceMode_SwitchToolTip_Beacon_Header {
            get {
                return ResourceManager.GetString("Settings_Device_General_DeviceMode_SwitchToolTip_Beacon_Header", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_DeviceMode_SwitchToolTip_Message {
            get {
                return ResourceManager.GetString("Settings_Device_General_DeviceMode_SwitchToolTip_Message", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_DeviceMode_SwitchToolTip_Tracker_Header {
            get {
                return ResourceManager.GetString("Settings_Device_General_DeviceMode_SwitchToolTip_Tracker_Header", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_DeviceMode_Tracker_Information {
            get {
                return ResourceManager.GetString("Settings_Device_General_DeviceMode_Tracker_Information", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_Flash_Button_Tooltip {
            get {
                return ResourceManager.GetString("Settings_Device_General_Flash_Button_Tooltip", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_Flash_ButtonText {
            get {
                return ResourceManager.GetString("Settings_Device_General_Flash_ButtonText", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_Flash_Description {
            get {
                return ResourceManager.GetString("Settings_Device_General_Flash_Description", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_Flash_DialogTitle {
            get {
                return ResourceManager.GetString("Settings_Device_General_Flash_DialogTitle", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_Flash_GroupTitle {
            get {
                return ResourceManager.GetString("Settings_Device_General_Flash_GroupTitle", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_Flash_WarningText {
            get {
                return ResourceManager.GetString("Settings_Device_General_Flash_WarningText", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_GroupTitle {
            get {
                return ResourceManager.GetString("Settings_Device_General_GroupTitle", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_NewPassword_Label {
            get {
                return ResourceManager.GetString("Settings_Device_General_NewPassword_Label", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_NewPassword_Prompt {
            get {
                return ResourceManager.GetString("Settings_Device_General_NewPassword_Prompt", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_NewPasswordError_Dialog_Message {
            get {
                return ResourceManager.GetString("Settings_Device_General_NewPasswordError_Dialog_Message", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_NumberPassword_InformationToolTip {
            get {
                return ResourceManager.GetString("Settings_Device_General_NumberPassword_InformationToolTip", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_ProtocolChange_ResetNotification_DialogMessage {
            get {
                return ResourceManager.GetString("Settings_Device_General_ProtocolChange_ResetNotification_DialogMessage", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_ProtocolChange_ResetNotification_DialogTitle {
            get {
                return ResourceManager.GetString("Settings_Device_General_ProtocolChange_ResetNotification_DialogTitle", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_RemovePassword_AuthorizationFail_Message {
            get {
                return ResourceManager.GetString("Settings_Device_General_RemovePassword_AuthorizationFail_Message", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_RemovePassword_DialogTitle {
            get {
                return ResourceManager.GetString("Settings_Device_General_RemovePassword_DialogTitle", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_RemovePassword_IncorrectPassword_Message {
            get {
                return ResourceManager.GetString("Settings_Device_General_RemovePassword_IncorrectPassword_Message", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_RemovePassword_Progress_Message {
            get {
                return ResourceManager.GetString("Settings_Device_General_RemovePassword_Progress_Message", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_RemovePasswordSuccess_Message {
            get {
                return ResourceManager.GetString("Settings_Device_General_RemovePasswordSuccess_Message", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_SosPolarity_Label {
            get {
                return ResourceManager.GetString("Settings_Device_General_SosPolarity_Label", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_StringPassword_InformationToolTip {
            get {
                return ResourceManager.GetString("Settings_Device_General_StringPassword_InformationToolTip", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_UsbPowerEnabled_InfoHint {
            get {
                return ResourceManager.GetString("Settings_Device_General_UsbPowerEnabled_InfoHint", resourceCulture);
            }
        }
        
        public static string Settings_Device_General_UsbPowerEnabled_Label {
            get {
                return ResourceManager.GetString("Settings_Device_General_UsbPowerEnabled_Label", resourceCulture);
            }
        }
        
        public static string Settings_Device_Navigation_GnssAlwaysLocate_Hint {
            get {
                return ResourceManager.GetString("Settings_Device_Navigation_GnssAlwaysLocate_Hint", resourceCulture);
            }
        }
        
        public static string Settings_Device_Navigation_GnssAlwaysLocate_Label {
            get {
                return ResourceManager.GetString("Settings_Device_Navigation_GnssAlwaysLocate_Label", resourceCulture);
            }
        }
        
        public static string Settings_Device_Navigation_GroupTitle {
            get {
                return ResourceManager.GetString("Settings_Device_Navigation_GroupTitle", resourceCulture);
            }
        }
        
        public static string Settings_Device_Navigation_TrackerMode_CoordinateSource_Hint {
            get {
                return ResourceManager.GetString("Settings_Device_Navigation_TrackerMode_CoordinateSource_Hint", resourceCulture);
            }
        }
        
        public static string Settings_Device_Navigation_TrackerMode_LbsServerSupport_Warning {
            get {
                return ResourceManager.GetString("Settings_Device_Navigation_TrackerMode_LbsServerSupport_Warning", resourceCulture);
            }
        }
        
        public static string Settings_Device_SleepSettings_GroupTitle {
            get {
                return ResourceManager.GetString("Settings_Device_SleepSettings_GroupTitle", resourceCulture);
            }
        }
        
        public static string Settings_Device_SleepSettings_GsmModuleEnabled_Information {
            get {
                return ResourceManager.GetString("Settings_Device_SleepSettings_GsmModuleEnabled_Information", resourceCulture);
            }
        }
        
        public static string Settings_Device_SleepSettings_GsmModuleEnabled_Label {
            get {
                return ResourceManager.GetString("Settings_Device_SleepSettings_GsmModuleEnabled_Label", resourceCulture);
            }
        }
        
        public static string Settings_Device_SleepSettings_SleepTimeAfterSuccess_Information {
            get {
                return ResourceManager.GetString("Settings_Device_SleepSettings_SleepTimeAfterSuccess_Information", resourceCulture);
            }
        }
        
        public static string Settings_Device_SleepSettings_SleepTimeAfterSuccess_Label {
            get {
                return ResourceManager.GetString("Settings_Device_SleepSettings_SleepTimeAfterSuccess_Label", resourceCulture);
            }
        }
        
        public static string Settings_Device_SleepSettings_SleeptTimeAfterError_Information {
            get {
                return ResourceManager.GetString("Settings_Device_SleepSettings_SleeptTimeAfterError_Information", resourceCulture);
            }
        }
        
        public static string Settings_Device_SleepSettings_SleeptTimeAfterError_Label {
            get {
                return ResourceManager.GetString("Settings_Device_SleepSettings_SleeptTimeAfterError_Label", resourceCulture);
            }
        }

		public static string Settings_Device_Tab_Title {
            get {
                return ResourceManager.GetString("Settings_Device_Tab_Title", resourceCulture);
            }
        }
        
        public static string Settings_Event_AddButton_Disabled_ToolTip {
            get {
                return ResourceManager.GetString("Settings_Event_AddButton_Disabled_ToolTip", resourceCulture);
            }
        }
        
        public static string Settings_Event_AddButton_Enabled_ToolTip {
            get {
                return ResourceManager.GetString("Settings_Event_AddButton_Enabled_ToolTip", resourceCulture);
            }
        }
        
        public static string Settings_Event_AlarmNumber_GroupTitle {
            get {
                return ResourceManager.GetString("Settings_Event_AlarmNumber_GroupTitle", resourceCulture);
            }
        }
        
        public static string Settings_Event_AlarmNumber_Prompt {
            get {
                return ResourceManager.GetString("Settings_Event_AlarmNumber_Prompt", resourceCulture);
            }
        }
        
        public static string Settings_Event_AlarmNumber_Prompt_Short {
            get {
                return ResourceManager.GetString("Settings_Event_AlarmNumber_Prompt_Short", resourceCulture);
            }
        }
        
        public static string Settings_Event_AlarmNumber_Prompt_Short_Plus {
            get {
                return ResourceManager.GetString("Settings_Event_AlarmNumber_Prompt_Short_Plus", resourceCulture);
            }
        }
        
        public static string Settings_Event_AlarmNumberGroup_Hint {
            get {
                return ResourceManager.GetString("Settings_Event_AlarmNumberGroup_Hint", resourceCulture);
            }
        }
        
        public static string Settings_Event_AlarmNumberList_Label {
            get {
                return ResourceManager.GetString("Settings_Event_AlarmNumberList_Label", resourceCulture);
            }
        }
        
        public static string Settings_Event_ClearAlarmNumberList_ButtonToolTip {
            get {
                return ResourceManager.GetString("Settings_Event_ClearAlarmNumberList_ButtonToolTip", resourceCulture);
            }
        }
        
        public static string Settings_Event_DeleteAlarmNumber_ButtonToolTip {
            get {
                return ResourceManager.GetString("Settings_Event_DeleteAlarmNumber_ButtonToolTip", resourceCulture);
            }
        }
        
        public static string Settings_Event_Description {
            get {
                return ResourceManager.GetString("Settings_Event_Description", resourceCulture);
            }
        }
        
        public static string Settings_Event_Description_Label {
            get {
                return ResourceManager.GetString("Settings_Event_Description_Label", resourceCulture);
            }
        }
        
        public static string Settings_Event_EmptyAlarmList_Message {
            get {
                return ResourceManager.GetString("Settings_Event_EmptyAlarmList_Message", resourceCulture);
            }
        }
        
        public static string Settings_Event_LowBattery_GroupTitle {
            get {
                return ResourceManager.GetString("Settings_Event_LowBattery_GroupTitle", resourceCulture);
            }
        }
        
        public static string Settings_Event_LowBattery_Header_Information {
            get {
                return ResourceManager.GetString("Settings_Event_LowBattery_Header_Information", resourceCulture);
            }
        }
        
        public static string Settings_Event_LowBattery_SendSms_Label {
            get {
                return ResourceManager.GetString("Settings_Event_LowBattery_SendSms_Label", resourceCulture);
            }
        }
        
        public static string Settings_Event_LowBattery_VoltageThreshold_Label {
            get {
                return ResourceManager.GetString("Settings_Event_LowBattery_VoltageThreshold_Label", resourceCulture);
            }
        }
        
        public static string Settings_Event_SosButton_Enabled_Label {
            get {
                return ResourceManager.GetString("Settings_Event_SosButton_Enabled_Label", resourceCulture);
            }
        }
        
        public static string Settings_Event_SosButton_GroupTitle {
            get {
                return ResourceManager.GetString("Settings_Event_SosButton_GroupTitle", resourceCulture);
            }
        }
        
        public static string Settings_Event_SosButton_Header_Information {
            get {
                return ResourceManager.GetString("Settings_Event_SosButton_Header_Information", resourceCulture);
            }
        }
        
        public static string Settings_Event_Tab_Title {
            get {
                return ResourceManager.GetString("Settings_Event_Tab_Title", resourceCulture);
            }
        }
        
        public static string Settings_Server_Hosting_Address_Label {
            get {
                return ResourceManager.GetString("Settings_Server_Hosting_Address_Label", resourceCulture);
            }
        }
        
        public static string Settings_Server_Hosting_Address_Prompt {
            get {
                return ResourceManager.GetString("Settings_Server_Hosting_Address_Prompt", resourceCulture);
            }
        }
        
        public static string Settings_Server_Hosting_Group_Title {
            get {
                return ResourceManager.GetString("Settings_Server_Hosting_Group_Title", resourceCulture);
            }
        }
        
        public static string Settings_Server_Hosting_IsHostingEnabled_Label {
            get {
                return ResourceManager.GetString("Settings_Server_Hosting_IsHostingEnabled_Label", resourceCulture);
            }
        }
        
        public static string Settings_Server_Hosting_M2M_ProtocolType_Warning {
            get {
                return ResourceManager.GetString("Settings_Server_Hosting_M2M_ProtocolType_Warning", resourceCulture);
            }
        }
        
        public static string Settings_Server_Hosting_Port_Label {
            get {
                return ResourceManager.GetString("Settings_Server_Hosting_Port_Label", resourceCulture);
            }
        }
        
        public static string Settings_Server_Hosting_PortValidation_Message {
            get {
                return ResourceManager.GetString("Settings_Server_Hosting_PortValidation_Message", resourceCulture);
            }
        }
        
        public static string Settings_Server_Hosting_Presets_Label {
            get {
                return ResourceManager.GetString("Settings_Server_Hosting_Presets_Label", resourceCulture);
            }
        }
        
        public static string Settings_Server_Hosting_Protocol_Label {
            get {
                return ResourceManager.GetString("Settings_Server_Hosting_Protocol_Label", resourceCulture);
            }
        }
        
        public static string Settings_Server_Protocol_AdditionalParameters_Label {
            get {
                return ResourceManager.GetString("Settings_Server_Protocol_AdditionalParameters_Label", resourceCulture);
            }
        }
        
        public static string Settings_Server_Protocol_ADM20_ADM21_Label {
            get {
                return ResourceManager.GetString("Settings_Server_Protocol_ADM20_ADM21_Label", resourceCulture);
            }
        }
        
        public static string Settings_Server_Protocol_AnalogInputs_Label {
            get {
                return ResourceManager.GetString("Settings_Server_Protocol_AnalogInputs_Label", resourceCulture);
            }
        }
        
        public static string Settings_Server_Protocol_BlackBox_Description {
            get {
                return ResourceManager.GetString("Settings_Server_Protocol_BlackBox_Description", resourceCulture);
            }
        }
        
        public static string Settings_Server_Protocol_BlackBox_Header {
            get {
                return ResourceManager.GetString("Settings_Server_Protocol_BlackBox_Header", resourceCulture);
            }
        }
        
        public static string Settings_Server_Protocol_BlackBoxCapacity_RecordNumber_Suffix {
            get {
                return ResourceManager.GetString("Settings_Server_Protocol_BlackBoxCapacity_RecordNumber_Suffix", resourceCulture);
            }
        }
        
        public static string Settings_Server_Protocol_BlackBoxFormatting_Label {
            get {
                return ResourceManager.GetString("Settings_Server_Protocol_BlackBoxFormatting_Label", resourceCulture);
            }
        }
        
        public static string Settings_Server_Protocol_BlackBoxFormatting_Warning {
            get {
                return ResourceManager.GetString("Settings_Server_Protocol_BlackBoxFormatting_Warning", resourceCulture);
            }
        }
        
        public static string Settings_Server_Protocol_BlackBoxSize_Label {
            get {
                return ResourceManager.GetString("Settings_Server_Protocol_BlackBoxSize_Label", resourceCulture);
            }
        }
    }
}
