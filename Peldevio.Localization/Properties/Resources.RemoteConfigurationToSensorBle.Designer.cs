namespace Peldevio.Localization.Properties {
    public partial class Resources {
        
        public static string RemoteConfiguration_DeviceWaitTimeoutExpired_ErrorMessage {
            get {
                return ResourceManager.GetString("RemoteConfiguration_DeviceWaitTimeoutExpired_ErrorMessage", resourceCulture);
            }
        }
        
        public static string RemoteConfiguration_Header {
            get {
                return ResourceManager.GetString("RemoteConfiguration_Header", resourceCulture);
            }
        }
        
        public static string RemoteConfiguration_Identification_StatusMessage {
            get {
                return ResourceManager.GetString("RemoteConfiguration_Identification_StatusMessage", resourceCulture);
            }
        }
        
        public static string RemoteConfiguration_IdentificationBadImei_ErrorMessage {
            get {
                return ResourceManager.GetString("RemoteConfiguration_IdentificationBadImei_ErrorMessage", resourceCulture);
            }
        }
        
        public static string RemoteConfiguration_IdentificationDeniedByServer_ErrorMessage {
            get {
                return ResourceManager.GetString("RemoteConfiguration_IdentificationDeniedByServer_ErrorMessage", resourceCulture);
            }
        }
        
        public static string RemoteConfiguration_ImeiField_Label_Text {
            get {
                return ResourceManager.GetString("RemoteConfiguration_ImeiField_Label_Text", resourceCulture);
            }
        }
        
        public static string RemoteConfiguration_ImeiField_Tooltip {
            get {
                return ResourceManager.GetString("RemoteConfiguration_ImeiField_Tooltip", resourceCulture);
            }
        }
        
        public static string RemoteConfiguration_ImeiTextBox_ErrorMessage {
            get {
                return ResourceManager.GetString("RemoteConfiguration_ImeiTextBox_ErrorMessage", resourceCulture);
            }
        }
        
        public static string RemoteConfiguration_Inactive_ModeSwitchButton_Tooltip {
            get {
                return ResourceManager.GetString("RemoteConfiguration_Inactive_ModeSwitchButton_Tooltip", resourceCulture);
            }
        }
        
        public static string RemoteConfiguration_PasswordField_Label_Text {
            get {
                return ResourceManager.GetString("RemoteConfiguration_PasswordField_Label_Text", resourceCulture);
            }
        }
        
        public static string RemoteConfiguration_PasswordField_Tooltip {
            get {
                return ResourceManager.GetString("RemoteConfiguration_PasswordField_Tooltip", resourceCulture);
            }
        }
        
        public static string RemoteConfiguration_PasswordTextBox_ErrorMessage {
            get {
                return ResourceManager.GetString("RemoteConfiguration_PasswordTextBox_ErrorMessage", resourceCulture);
            }
        }
        
        public static string RemoteConfiguration_ServerConnection_ErrorMessage {
            get {
                return ResourceManager.GetString("RemoteConfiguration_ServerConnection_ErrorMessage", resourceCulture);
            }
        }
        
        public static string RemoteConfiguration_ServerConnectionWait_Message {
            get {
                return ResourceManager.GetString("RemoteConfiguration_ServerConnectionWait_Message", resourceCulture);
            }
        }
        
        public static string RemoteConfiguration_ServerReconnect_ErrorMessage {
            get {
                return ResourceManager.GetString("RemoteConfiguration_ServerReconnect_ErrorMessage", resourceCulture);
            }
        }
        
        public static string RemoteConfiguration_SessionComplete_ErrorMessage {
            get {
                return ResourceManager.GetString("RemoteConfiguration_SessionComplete_ErrorMessage", resourceCulture);
            }
        }
        
        public static string RemoteConfiguration_SessionComplete_StatusMessage {
            get {
                return ResourceManager.GetString("RemoteConfiguration_SessionComplete_StatusMessage", resourceCulture);
            }
        }
        
        public static string RemoteConfiguration_Settings_AutomaticaPoll_ToolTip {
            get {
                return ResourceManager.GetString("RemoteConfiguration_Settings_AutomaticaPoll_ToolTip", resourceCulture);
            }
        }
        
        public static string RemoteConfiguration_Settings_AutomaticPoll_Label {
            get {
                return ResourceManager.GetString("RemoteConfiguration_Settings_AutomaticPoll_Label", resourceCulture);
            }
        }
        
        public static string RemoteConfiguration_Settings_Header {
            get {
                return ResourceManager.GetString("RemoteConfiguration_Settings_Header", resourceCulture);
            }
        }
        
        public static string RemoteConfiguration_Settings_PollInterval_Label {
            get {
                return ResourceManager.GetString("RemoteConfiguration_Settings_PollInterval_Label", resourceCulture);
            }
        }
        
        public static string RemoteConfiguration_StartConnectionButton_Text {
            get {
                return ResourceManager.GetString("RemoteConfiguration_StartConnectionButton_Text", resourceCulture);
            }
        }
        
        public static string RemoteConfiguration_StopConnectionButton_Text {
            get {
                return ResourceManager.GetString("RemoteConfiguration_StopConnectionButton_Text", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_AddButton_Caption {
            get {
                return ResourceManager.GetString("Sensor_Adm20_AddButton_Caption", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_AddButton_ToolTip {
            get {
                return ResourceManager.GetString("Sensor_Adm20_AddButton_ToolTip", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_ClearButton_Caption {
            get {
                return ResourceManager.GetString("Sensor_Adm20_ClearButton_Caption", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_ClearButton_ToolTip {
            get {
                return ResourceManager.GetString("Sensor_Adm20_ClearButton_ToolTip", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Description {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Description", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Description_Label {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Description_Label", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_EmptyReaderList_Message {
            get {
                return ResourceManager.GetString("Sensor_Adm20_EmptyReaderList_Message", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Label {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Label", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Preset_CardsFast_DetailedDescription {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Preset_CardsFast_DetailedDescription", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Preset_CardsFast_ShortDescription {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Preset_CardsFast_ShortDescription", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Preset_CardsFastAndTags_DetailedDescription {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Preset_CardsFastAndTags_DetailedDescription", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Preset_CardsFastAndTags_ShortDescription {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Preset_CardsFastAndTags_ShortDescription", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Preset_CardsLong_DetailedDescription {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Preset_CardsLong_DetailedDescription", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Preset_CardsLong_ShortDescription {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Preset_CardsLong_ShortDescription", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Preset_CardsLongAndTags_DetailedDescription {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Preset_CardsLongAndTags_DetailedDescription", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Preset_CardsLongAndTags_ShortDescription {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Preset_CardsLongAndTags_ShortDescription", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Preset_Tags_DetailedDescription {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Preset_Tags_DetailedDescription", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Preset_Tags_ShortDescription {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Preset_Tags_ShortDescription", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Reader_Address_Label {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Reader_Address_Label", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Reader_Address_ToolTip {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Reader_Address_ToolTip", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Reader_CardDetection_Label {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Reader_CardDetection_Label", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Reader_CardDetection_Mode_Label {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Reader_CardDetection_Mode_Label", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Reader_CardDetection_RfidGarantSending_Description {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Reader_CardDetection_RfidGarantSending_Description", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Reader_CardDetection_RfidPeriodicPolling_Description {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Reader_CardDetection_RfidPeriodicPolling_Description", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Reader_CardDetectionInputIndex_ToolTip {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Reader_CardDetectionInputIndex_ToolTip", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Reader_CardDetectionUseInputToTransmit_Label {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Reader_CardDetectionUseInputToTransmit_Label", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Reader_CardDetectionUseOutput_Label {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Reader_CardDetectionUseOutput_Label", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Reader_CardDetectionUseOutput_ToolTip {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Reader_CardDetectionUseOutput_ToolTip", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Reader_DeleteButton_ToolTip {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Reader_DeleteButton_ToolTip", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Reader_EqualInputs_Warning {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Reader_EqualInputs_Warning", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Reader_Header {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Reader_Header", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Reader_InputIndex_Label {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Reader_InputIndex_Label", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Reader_OutputIndex_Label {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Reader_OutputIndex_Label", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Reader_OutputIndex_ToolTip {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Reader_OutputIndex_ToolTip", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Reader_OutputMode_Label {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Reader_OutputMode_Label", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Reader_OutputModeSignalState_Label {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Reader_OutputModeSignalState_Label", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Reader_Period_Label {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Reader_Period_Label", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Reader_Period_ToolTip {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Reader_Period_ToolTip", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Reader_Preset_Label {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Reader_Preset_Label", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Reader_SendSnInsteadOfUid {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Reader_SendSnInsteadOfUid", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Reader_TagDetection_Label {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Reader_TagDetection_Label", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20_Reader_TagInputIndex_ToolTip {
            get {
                return ResourceManager.GetString("Sensor_Adm20_Reader_TagInputIndex_ToolTip", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20V2_DataView_Cards_Header {
            get {
                return ResourceManager.GetString("Sensor_Adm20V2_DataView_Cards_Header", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20V2_DataView_Cards_Uid_Label {
            get {
                return ResourceManager.GetString("Sensor_Adm20V2_DataView_Cards_Uid_Label", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20V2_DataView_Tags_BatteryVoltage_Label {
            get {
                return ResourceManager.GetString("Sensor_Adm20V2_DataView_Tags_BatteryVoltage_Label", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20V2_DataView_Tags_BroadcastPeriod_Label {
            get {
                return ResourceManager.GetString("Sensor_Adm20V2_DataView_Tags_BroadcastPeriod_Label", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20V2_DataView_Tags_Header {
            get {
                return ResourceManager.GetString("Sensor_Adm20V2_DataView_Tags_Header", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20V2_DataView_Tags_Id_Label {
            get {
                return ResourceManager.GetString("Sensor_Adm20V2_DataView_Tags_Id_Label", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20V2_DataView_Tags_Rssi_Label {
            get {
                return ResourceManager.GetString("Sensor_Adm20V2_DataView_Tags_Rssi_Label", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20V2_DataView_Tags_Sn_Label {
            get {
                return ResourceManager.GetString("Sensor_Adm20V2_DataView_Tags_Sn_Label", resourceCulture);
            }
        }
        
        public static string Sensor_Adm20V2_Description {
            get {
                return ResourceManager.GetString("Sensor_Adm20V2_Description", resourceCulture);
            }
        }
        
        public static string Sensor_AnalogInputs_AveragingFilterTime_Label {
            get {
                return ResourceManager.GetString("Sensor_AnalogInputs_AveragingFilterTime_Label", resourceCulture);
            }
        }
        
        public static string Sensor_AnalogInputs_InputSettingsGroupTitle_Base {
            get {
                return ResourceManager.GetString("Sensor_AnalogInputs_InputSettingsGroupTitle_Base", resourceCulture);
            }
        }
        
        public static string Sensor_AnalogInputs_IsInputInUse_Label {
            get {
                return ResourceManager.GetString("Sensor_AnalogInputs_IsInputInUse_Label", resourceCulture);
            }
        }
        
        public static string Sensor_AnalogInputs_LogicalOne_Label {
            get {
                return ResourceManager.GetString("Sensor_AnalogInputs_LogicalOne_Label", resourceCulture);
            }
        }
        
        public static string Sensor_AnalogInputs_LogicalZero_Label {
            get {
                return ResourceManager.GetString("Sensor_AnalogInputs_LogicalZero_Label", resourceCulture);
            }
        }
        
        public static string Sensor_AnalogInputs_RangeIntercection_Label {
            get {
                return ResourceManager.GetString("Sensor_AnalogInputs_RangeIntercection_Label", resourceCulture);
            }
        }
        
        public static string Sensor_AnalogInputs_RangeIntersection_ToolTip {
            get {
                return ResourceManager.GetString("Sensor_AnalogInputs_RangeIntersection_ToolTip", resourceCulture);
            }
        }
        
        public static string Sensor_AnalogInputs_Voltage_Label {
            get {
                return ResourceManager.GetString("Sensor_AnalogInputs_Voltage_Label", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Address_ToolTip {
            get {
                return ResourceManager.GetString("Sensor_BLE_Address_ToolTip", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_ADM_Angle_Label {
            get {
                return ResourceManager.GetString("Sensor_BLE_ADM_Angle_Label", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_ADM_HallSensor_Label {
            get {
                return ResourceManager.GetString("Sensor_BLE_ADM_HallSensor_Label", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_ADM_Humidity_Label {
            get {
                return ResourceManager.GetString("Sensor_BLE_ADM_Humidity_Label", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_ADM_Light_Label {
            get {
                return ResourceManager.GetString("Sensor_BLE_ADM_Light_Label", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_ADM_List_Empty_Message {
            get {
                return ResourceManager.GetString("Sensor_BLE_ADM_List_Empty_Message", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_ADM_List_Header {
            get {
                return ResourceManager.GetString("Sensor_BLE_ADM_List_Header", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_ADM_Temperature_Label {
            get {
                return ResourceManager.GetString("Sensor_BLE_ADM_Temperature_Label", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Autoconf_CompleteConfigurationAndUpdate_Message {
            get {
                return ResourceManager.GetString("Sensor_BLE_Autoconf_CompleteConfigurationAndUpdate_Message", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Autoconf_Dialog_Header {
            get {
                return ResourceManager.GetString("Sensor_BLE_Autoconf_Dialog_Header", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Autoconf_Expander_Header {
            get {
                return ResourceManager.GetString("Sensor_BLE_Autoconf_Expander_Header", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Autoconf_FindAll_RadioButton_Text {
            get {
                return ResourceManager.GetString("Sensor_BLE_Autoconf_FindAll_RadioButton_Text", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Autoconf_FindMode_Header {
            get {
                return ResourceManager.GetString("Sensor_BLE_Autoconf_FindMode_Header", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Autoconf_FindNearest_RadioButton_Text {
            get {
                return ResourceManager.GetString("Sensor_BLE_Autoconf_FindNearest_RadioButton_Text", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Autoconf_Progress_Label {
            get {
                return ResourceManager.GetString("Sensor_BLE_Autoconf_Progress_Label", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Autoconf_StartAutoconf_Dialog_Message {
            get {
                return ResourceManager.GetString("Sensor_BLE_Autoconf_StartAutoconf_Dialog_Message", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Autoconf_StartButton_Text {
            get {
                return ResourceManager.GetString("Sensor_BLE_Autoconf_StartButton_Text", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Autoconf_StopAutoconf_Dialog_Message {
            get {
                return ResourceManager.GetString("Sensor_BLE_Autoconf_StopAutoconf_Dialog_Message", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Autoconf_StopButton_Text {
            get {
                return ResourceManager.GetString("Sensor_BLE_Autoconf_StopButton_Text", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_ClearAll_Button_ToolTip_Text {
            get {
                return ResourceManager.GetString("Sensor_BLE_ClearAll_Button_ToolTip_Text", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_EscortCompanyName {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_EscortCompanyName", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_EscortDu_Angle_Label_Text {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_EscortDu_Angle_Label_Text", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_EscortDu_BatteryVoltage_Label_Text {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_EscortDu_BatteryVoltage_Label_Text", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_EscortDu_LowerAngle_Label_Text {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_EscortDu_LowerAngle_Label_Text", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_EscortDu_Mode_Label_Text {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_EscortDu_Mode_Label_Text", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_EscortDu_TriggerEvent_Label_Text {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_EscortDu_TriggerEvent_Label_Text", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_EscortDu_UpperAngle_Label_Text {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_EscortDu_UpperAngle_Label_Text", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_EscortDuSensor_DefaultName {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_EscortDuSensor_DefaultName", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_EscortGcam_DefaultName {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_EscortGcam_DefaultName", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_EscortSensor_DefaultName {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_EscortSensor_DefaultName", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_EscortThBle_AtmosphereOrInputsMask_Label {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_EscortThBle_AtmosphereOrInputsMask_Label", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_EscortThBle_Humidity_Label {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_EscortThBle_Humidity_Label", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_EscortThBle_Input1_Label_Text {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_EscortThBle_Input1_Label_Text", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_EscortThBle_Input2_Label_Text {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_EscortThBle_Input2_Label_Text", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_EscortThBle_Light_Label {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_EscortThBle_Light_Label", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_EscortThBle_Temperature_Label {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_EscortThBle_Temperature_Label", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_EscortThBle_Voltage_Label {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_EscortThBle_Voltage_Label", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_EscortThBleSensor_DefaultName {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_EscortThBleSensor_DefaultName", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_Eurosens_BatteryPercent_Label_Text {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_Eurosens_BatteryPercent_Label_Text", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_Eurosens_SerialNumber_Label_Text {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_Eurosens_SerialNumber_Label_Text", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_EurosensSensor_DefaultName {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_EurosensSensor_DefaultName", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_List_Empty_Message {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_List_Empty_Message", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_List_Header {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_List_Header", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_MieltaFantom_Angle_Label_Text {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_MieltaFantom_Angle_Label_Text", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_MieltaFantom_BatteryVoltage_Label_Text {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_MieltaFantom_BatteryVoltage_Label_Text", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_MieltaFantom_FlagsMask_Label_Text {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_MieltaFantom_FlagsMask_Label_Text", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_MieltaFantom_FuelLevelPercent_Label_Text {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_MieltaFantom_FuelLevelPercent_Label_Text", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_MieltaFantomSensor_DefaultName {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_MieltaFantomSensor_DefaultName", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_SensorDefaultName {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_SensorDefaultName", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_Technocom_TKLS_AIR_DefaultName {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_Technocom_TKLS_AIR_DefaultName", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_Technoton_DeviceID_Label_Text {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_Technoton_DeviceID_Label_Text", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_Technotone_AdcLevel_Label {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_Technotone_AdcLevel_Label", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_Technotone_Voltage_Label {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_Technotone_Voltage_Label", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_TechnotoneDTCMask_Label {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_TechnotoneDTCMask_Label", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_TechnotoneDutESensor_DefaultName {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_TechnotoneDutESensor_DefaultName", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_TechnotoneGnomSensor_DefaultName {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_TechnotoneGnomSensor_DefaultName", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_TrackfuelCap_BatteryVoltage_Label_Text {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_TrackfuelCap_BatteryVoltage_Label_Text", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_TrackfuelCap_IsCapAttached_Label_Text {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_TrackfuelCap_IsCapAttached_Label_Text", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_TrackfuelCap_IsCapRotated_Label_Text {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_TrackfuelCap_IsCapRotated_Label_Text", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_TrackfuelCap_IsCapUnlocked_Label_Text {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_TrackfuelCap_IsCapUnlocked_Label_Text", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Fuel_TrakfuelCap_DefaultName {
            get {
                return ResourceManager.GetString("Sensor_BLE_Fuel_TrakfuelCap_DefaultName", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_FuelLevel_Label {
            get {
                return ResourceManager.GetString("Sensor_BLE_FuelLevel_Label", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_FuelTemerature_Label {
            get {
                return ResourceManager.GetString("Sensor_BLE_FuelTemerature_Label", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_Index_Name_Firmware_ToolTip {
            get {
                return ResourceManager.GetString("Sensor_BLE_Index_Name_Firmware_ToolTip", resourceCulture);
            }
        }
        
        public static string Sensor_BLE_LastMessageTime_NotAvailable_Message {
            get {
                return ResourceManager.GetString("Sensor_BLE_LastMessageTime_NotAvailable_Message", resourceCulture);
            }
        }
    }
}
