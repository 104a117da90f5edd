namespace Peldevio.Localization.Properties {
    public partial class Resources {

        public static string Configuration_SettingsGroup_TrackerMode => ResourceManager.GetString("Configuration_SettingsGroup_TrackerMode", resourceCulture);

        public static string Configuration_Write_SettingsGroup_iButton_CommonSettingsName => ResourceManager.GetString("Configuration_Write_SettingsGroup_iButton_CommonSettingsName", resourceCulture);

        public static string ConfigurationMenu_ConfigurationFilePath_Label => ResourceManager.GetString("ConfigurationMenu_ConfigurationFilePath_Label", resourceCulture);

        public static string ConfigurationMenu_ConfigurationFilePath_WaterMark => ResourceManager.GetString("ConfigurationMenu_ConfigurationFilePath_WaterMark", resourceCulture);

        public static string ConfigurationMenu_EraseStorage_ButtonText => ResourceManager.GetString("ConfigurationMenu_EraseStorage_ButtonText", resourceCulture);

        public static string ConfigurationMenu_EraseStorage_ButtonToolTip => ResourceManager.GetString("ConfigurationMenu_EraseStorage_ButtonToolTip", resourceCulture);

        public static string ConfigurationMenu_EraseStorage_ConfirmationDialog_Message => ResourceManager.GetString("ConfigurationMenu_EraseStorage_ConfirmationDialog_Message", resourceCulture);

        public static string ConfigurationMenu_EraseStorage_DialogTitle => ResourceManager.GetString("ConfigurationMenu_EraseStorage_DialogTitle", resourceCulture);

        public static string ConfigurationMenu_EraseStorage_FailMessage => ResourceManager.GetString("ConfigurationMenu_EraseStorage_FailMessage", resourceCulture);

        public static string ConfigurationMenu_EraseStorage_ProgressDialog_Message => ResourceManager.GetString("ConfigurationMenu_EraseStorage_ProgressDialog_Message", resourceCulture);

        public static string ConfigurationMenu_ErrorDialog_Title => ResourceManager.GetString("ConfigurationMenu_ErrorDialog_Title", resourceCulture);

        public static string ConfigurationMenu_FactoryResetButton_Text => ResourceManager.GetString("ConfigurationMenu_FactoryResetButton_Text", resourceCulture);

        public static string ConfigurationMenu_FactoryResetButton_ToolTip => ResourceManager.GetString("ConfigurationMenu_FactoryResetButton_ToolTip", resourceCulture);

        public static string ConfigurationMenu_FactoryResetConfirmation_Text => ResourceManager.GetString("ConfigurationMenu_FactoryResetConfirmation_Text", resourceCulture);

        public static string ConfigurationMenu_FactoryResetDialog_Title => ResourceManager.GetString("ConfigurationMenu_FactoryResetDialog_Title", resourceCulture);

        public static string ConfigurationMenu_FactoryResetError_Message => ResourceManager.GetString("ConfigurationMenu_FactoryResetError_Message", resourceCulture);

        public static string ConfigurationMenu_IncorrectFileFormatError_Message => ResourceManager.GetString("ConfigurationMenu_IncorrectFileFormatError_Message", resourceCulture);

        public static string ConfigurationMenu_OpenConfigurationButton_Text => ResourceManager.GetString("ConfigurationMenu_OpenConfigurationButton_Text", resourceCulture);

        public static string ConfigurationMenu_OpenConfigurationError_Message => ResourceManager.GetString("ConfigurationMenu_OpenConfigurationError_Message", resourceCulture);

        public static string ConfigurationMenu_ReadConfiguration_DialogHeader => ResourceManager.GetString("ConfigurationMenu_ReadConfiguration_DialogHeader", resourceCulture);

        public static string ConfigurationMenu_ReadConfigurationButton_Text => ResourceManager.GetString("ConfigurationMenu_ReadConfigurationButton_Text", resourceCulture);

        public static string ConfigurationMenu_ReadConfigurationButton_ToolTip => ResourceManager.GetString("ConfigurationMenu_ReadConfigurationButton_ToolTip", resourceCulture);

        public static string ConfigurationMenu_ReadConfigurationError_Message => ResourceManager.GetString("ConfigurationMenu_ReadConfigurationError_Message", resourceCulture);

        public static string ConfigurationMenu_ReadConfigurationProgress_Text => ResourceManager.GetString("ConfigurationMenu_ReadConfigurationProgress_Text", resourceCulture);

        public static string ConfigurationMenu_ResetButton_Text => ResourceManager.GetString("ConfigurationMenu_ResetButton_Text", resourceCulture);

        public static string ConfigurationMenu_ResetButton_ToolTip => ResourceManager.GetString("ConfigurationMenu_ResetButton_ToolTip", resourceCulture);

        public static string ConfigurationMenu_ResetConfirmation_Text => ResourceManager.GetString("ConfigurationMenu_ResetConfirmation_Text", resourceCulture);

        public static string ConfigurationMenu_ResetDialog_Title => ResourceManager.GetString("ConfigurationMenu_ResetDialog_Title", resourceCulture);

        public static string ConfigurationMenu_ResetError_Message => ResourceManager.GetString("ConfigurationMenu_ResetError_Message", resourceCulture);

        public static string ConfigurationMenu_ResetProgressDialog_Text => ResourceManager.GetString("ConfigurationMenu_ResetProgressDialog_Text", resourceCulture);

        public static string ConfigurationMenu_SaveConfigurationButton_Text => ResourceManager.GetString("ConfigurationMenu_SaveConfigurationButton_Text", resourceCulture);

        public static string ConfigurationMenu_SaveConfigurationError_Message => ResourceManager.GetString("ConfigurationMenu_SaveConfigurationError_Message", resourceCulture);

        public static string ConfigurationMenu_VerificationResult_DialogHeader => ResourceManager.GetString("ConfigurationMenu_VerificationResult_DialogHeader", resourceCulture);

        public static string ConfigurationMenu_VerificationResult_Message => ResourceManager.GetString("ConfigurationMenu_VerificationResult_Message", resourceCulture);

        public static string ConfigurationMenu_VerifyConfiguration_DialogHeader => ResourceManager.GetString("ConfigurationMenu_VerifyConfiguration_DialogHeader", resourceCulture);

        public static string ConfigurationMenu_WriteConfiguration_DialogHeader => ResourceManager.GetString("ConfigurationMenu_WriteConfiguration_DialogHeader", resourceCulture);

        public static string ConfigurationMenu_WriteConfiguration_EqualServers_ErrorMessage => ResourceManager.GetString("ConfigurationMenu_WriteConfiguration_EqualServers_ErrorMessage", resourceCulture);

        public static string ConfigurationMenu_WriteConfiguration_NoServerConfigured_ErrorMessage => ResourceManager.GetString("ConfigurationMenu_WriteConfiguration_NoServerConfigured_ErrorMessage", resourceCulture);

        public static string ConfigurationMenu_WriteConfiguration_Prepare_ErrorMessage => ResourceManager.GetString("ConfigurationMenu_WriteConfiguration_Prepare_ErrorMessage", resourceCulture);

        public static string ConfigurationMenu_WriteConfigurationButton_HasChangedSettings_ToolTip => ResourceManager.GetString("ConfigurationMenu_WriteConfigurationButton_HasChangedSettings_ToolTip", resourceCulture);

        public static string ConfigurationMenu_WriteConfigurationButton_NoChangedSettings_ToolTip => ResourceManager.GetString("ConfigurationMenu_WriteConfigurationButton_NoChangedSettings_ToolTip", resourceCulture);

        public static string ConfigurationMenu_WriteConfigurationButton_Text => ResourceManager.GetString("ConfigurationMenu_WriteConfigurationButton_Text", resourceCulture);

        public static string ConfigurationMenu_WriteConfigurationError_Message => ResourceManager.GetString("ConfigurationMenu_WriteConfigurationError_Message", resourceCulture);

        public static string ConfigurationMenu_WriteConfigurationFromFile_ButtonText => ResourceManager.GetString("ConfigurationMenu_WriteConfigurationFromFile_ButtonText", resourceCulture);

        public static string ConfigurationMenu_WriteConfigurationProgress_Text => ResourceManager.GetString("ConfigurationMenu_WriteConfigurationProgress_Text", resourceCulture);

        public static string Converter_NoData_Error => ResourceManager.GetString("Converter_NoData_Error", resourceCulture);

        public static string Converter_NoData_Text => ResourceManager.GetString("Converter_NoData_Text", resourceCulture);

        public static string Converter_NotAvailable_Text => ResourceManager.GetString("Converter_NotAvailable_Text", resourceCulture);

        public static string CrashReport_Main_Message => ResourceManager.GetString("CrashReport_Main_Message", resourceCulture);

        public static string CrashReport_SendingFailed_Message => ResourceManager.GetString("CrashReport_SendingFailed_Message", resourceCulture);

        public static string CrashReport_SendingReportProgress_Message => ResourceManager.GetString("CrashReport_SendingReportProgress_Message", resourceCulture);

        public static string CrashReport_SendingSuccess_Message => ResourceManager.GetString("CrashReport_SendingSuccess_Message", resourceCulture);

        public static string CrashReport_Window_Title => ResourceManager.GetString("CrashReport_Window_Title", resourceCulture);

        public static string Enum_ActivityState_Active => ResourceManager.GetString("Enum_ActivityState_Active", resourceCulture);

        public static string Enum_ActivityState_InActive => ResourceManager.GetString("Enum_ActivityState_InActive", resourceCulture);

        public static string Enum_Adm20OutMode_ActivateOutFromCards => ResourceManager.GetString("Enum_Adm20OutMode_ActivateOutFromCards", resourceCulture);

        public static string Enum_Adm20OutMode_None => ResourceManager.GetString("Enum_Adm20OutMode_None", resourceCulture);

        public static string Enum_Adm20ReaderMode_ActivateOutFromAll => ResourceManager.GetString("Enum_Adm20ReaderMode_ActivateOutFromAll", resourceCulture);

        public static string Enum_Adm20ReaderMode_ActivateOutFromTags => ResourceManager.GetString("Enum_Adm20ReaderMode_ActivateOutFromTags", resourceCulture);

        public static string Enum_Adm20ReaderMode_Adm21RadioTag => ResourceManager.GetString("Enum_Adm20ReaderMode_Adm21RadioTag", resourceCulture);

        public static string Enum_Adm20ReaderMode_None => ResourceManager.GetString("Enum_Adm20ReaderMode_None", resourceCulture);

        public static string Enum_Adm20ReaderMode_RfidGarantSending => ResourceManager.GetString("Enum_Adm20ReaderMode_RfidGarantSending", resourceCulture);

        public static string Enum_Adm20ReaderMode_RfidPeriodcPolling => ResourceManager.GetString("Enum_Adm20ReaderMode_RfidPeriodcPolling", resourceCulture);

        public static string Enum_BleAdmSensorType_Adm31 => ResourceManager.GetString("Enum_BleAdmSensorType_Adm31", resourceCulture);

        public static string Enum_BleAdmSensorType_Adm32 => ResourceManager.GetString("Enum_BleAdmSensorType_Adm32", resourceCulture);

        public static string Enum_BleAdmSensorType_Adm34Sos => ResourceManager.GetString("Enum_BleAdmSensorType_Adm34Sos", resourceCulture);

        public static string Enum_BleAdmSensorType_Adm35 => ResourceManager.GetString("Enum_BleAdmSensorType_Adm35", resourceCulture);

        public static string Enum_BleAdmSensorType_AdmUnknown => ResourceManager.GetString("Enum_BleAdmSensorType_AdmUnknown", resourceCulture);

        public static string Enum_BleFuelSensor_EscortDu_SensorMode_Du => ResourceManager.GetString("Enum_BleFuelSensor_EscortDu_SensorMode_Du", resourceCulture);

        public static string Enum_BleFuelSensor_EscortDu_SensorMode_None => ResourceManager.GetString("Enum_BleFuelSensor_EscortDu_SensorMode_None", resourceCulture);

        public static string Enum_BluetoothPeripheryType_BLE_Sensors => ResourceManager.GetString("Enum_BluetoothPeripheryType_BLE_Sensors", resourceCulture);

        public static string Enum_BluetoothPeripheryType_Headset => ResourceManager.GetString("Enum_BluetoothPeripheryType_Headset", resourceCulture);

        public static string Enum_CoordinateSource_Auto => ResourceManager.GetString("Enum_CoordinateSource_Auto", resourceCulture);

        public static string Enum_CoordinateSource_Disabled => ResourceManager.GetString("Enum_CoordinateSource_Disabled", resourceCulture);

        public static string Enum_CoordinateSource_GpsGponassSatellites => ResourceManager.GetString("Enum_CoordinateSource_GpsGponassSatellites", resourceCulture);

        public static string Enum_CoordinateSource_GsmBaseStations => ResourceManager.GetString("Enum_CoordinateSource_GsmBaseStations", resourceCulture);

        public static string Enum_DeepStaticV2Mode_FullSleep => ResourceManager.GetString("Enum_DeepStaticV2Mode_FullSleep", resourceCulture);

        public static string Enum_DeepStaticV2Mode_FullSleepWithPeriodicWakeUp => ResourceManager.GetString("Enum_DeepStaticV2Mode_FullSleepWithPeriodicWakeUp", resourceCulture);

        public static string Enum_DeepStaticV2Mode_GnssTurningOff => ResourceManager.GetString("Enum_DeepStaticV2Mode_GnssTurningOff", resourceCulture);

        public static string Enum_DeepStaticV2Mode_GsmTurningOff => ResourceManager.GetString("Enum_DeepStaticV2Mode_GsmTurningOff", resourceCulture);

        public static string Enum_DeepStaticV2Mode_None => ResourceManager.GetString("Enum_DeepStaticV2Mode_None", resourceCulture);

        public static string Enum_DeviceFunctioningMode_Beacon => ResourceManager.GetString("Enum_DeviceFunctioningMode_Beacon", resourceCulture);

        public static string Enum_DeviceFunctioningMode_Hybrid => ResourceManager.GetString("Enum_DeviceFunctioningMode_Hybrid", resourceCulture);

        public static string Enum_DeviceFunctioningMode_Tracker => ResourceManager.GetString("Enum_DeviceFunctioningMode_Tracker", resourceCulture);

        public static string Enum_Empty => ResourceManager.GetString("Enum_Empty", resourceCulture);

        public static string Enum_GsmStateError_DataPacketIsDenied => ResourceManager.GetString("Enum_GsmStateError_DataPacketIsDenied", resourceCulture);

        public static string Enum_GsmStateError_DataPacketIsNotSend => ResourceManager.GetString("Enum_GsmStateError_DataPacketIsNotSend", resourceCulture);

        public static string Enum_GsmStateError_DataPacketSendingFail => ResourceManager.GetString("Enum_GsmStateError_DataPacketSendingFail", resourceCulture);

        public static string Enum_GsmStateError_DataPacketSendingOk => ResourceManager.GetString("Enum_GsmStateError_DataPacketSendingOk", resourceCulture);

        public static string Enum_GsmStateError_FirstPacketIsDeniedByServer => ResourceManager.GetString("Enum_GsmStateError_FirstPacketIsDeniedByServer", resourceCulture);

        public static string Enum_GsmStateError_FirstPacketIsNotSend => ResourceManager.GetString("Enum_GsmStateError_FirstPacketIsNotSend", resourceCulture);

        public static string Enum_GsmStateError_FirstPacketSendingIsInterrupted => ResourceManager.GetString("Enum_GsmStateError_FirstPacketSendingIsInterrupted", resourceCulture);

        public static string Enum_GsmStateError_GprsRegistration => ResourceManager.GetString("Enum_GsmStateError_GprsRegistration", resourceCulture);

        public static string Enum_GsmStateError_GprsRegistrationIsDenied => ResourceManager.GetString("Enum_GsmStateError_GprsRegistrationIsDenied", resourceCulture);

        public static string Enum_GsmStateError_GsmRegistration => ResourceManager.GetString("Enum_GsmStateError_GsmRegistration", resourceCulture);

        public static string Enum_GsmStateError_GsmRegistrationIsDenied => ResourceManager.GetString("Enum_GsmStateError_GsmRegistrationIsDenied", resourceCulture);

        public static string Enum_GsmStateError_NoPowerSupply => ResourceManager.GetString("Enum_GsmStateError_NoPowerSupply", resourceCulture);

        public static string Enum_GsmStateError_NotStarted => ResourceManager.GetString("Enum_GsmStateError_NotStarted", resourceCulture);

        public static string Enum_GsmStateError_ServerIpIsNotDefined => ResourceManager.GetString("Enum_GsmStateError_ServerIpIsNotDefined", resourceCulture);

        public static string Enum_GsmStateError_SimInitialization => ResourceManager.GetString("Enum_GsmStateError_SimInitialization", resourceCulture);

        public static string Enum_GsmStateError_SimIsNotExistsInSlot => ResourceManager.GetString("Enum_GsmStateError_SimIsNotExistsInSlot", resourceCulture);

        public static string Enum_GsmStateError_SimPinCodeCheck => ResourceManager.GetString("Enum_GsmStateError_SimPinCodeCheck", resourceCulture);

        public static string Enum_GsmStateError_TcpClientNotConfigured => ResourceManager.GetString("Enum_GsmStateError_TcpClientNotConfigured", resourceCulture);

        public static string Enum_GsmStateError_TcpConnectionNotExists => ResourceManager.GetString("Enum_GsmStateError_TcpConnectionNotExists", resourceCulture);

        public static string Enum_GsmStateProgress_DataPacketIsDenied => ResourceManager.GetString("Enum_GsmStateProgress_DataPacketIsDenied", resourceCulture);

        public static string Enum_GsmStateProgress_DataPacketIsNotSend => ResourceManager.GetString("Enum_GsmStateProgress_DataPacketIsNotSend", resourceCulture);

        public static string Enum_GsmStateProgress_DataPacketSendingFail => ResourceManager.GetString("Enum_GsmStateProgress_DataPacketSendingFail", resourceCulture);

        public static string Enum_GsmStateProgress_DataPacketSendingOk => ResourceManager.GetString("Enum_GsmStateProgress_DataPacketSendingOk", resourceCulture);

        public static string Enum_GsmStateProgress_FirstPacketIsDeniedByServer => ResourceManager.GetString("Enum_GsmStateProgress_FirstPacketIsDeniedByServer", resourceCulture);

        public static string Enum_GsmStateProgress_FirstPacketIsNotSend => ResourceManager.GetString("Enum_GsmStateProgress_FirstPacketIsNotSend", resourceCulture);

        public static string Enum_GsmStateProgress_FirstPacketSendingIsInterrupted => ResourceManager.GetString("Enum_GsmStateProgress_FirstPacketSendingIsInterrupted", resourceCulture);

        public static string Enum_GsmStateProgress_GprsRegistration => ResourceManager.GetString("Enum_GsmStateProgress_GprsRegistration", resourceCulture);

        public static string Enum_GsmStateProgress_GprsRegistrationIsDenied => ResourceManager.GetString("Enum_GsmStateProgress_GprsRegistrationIsDenied", resourceCulture);

        public static string Enum_GsmStateProgress_GsmRegistration => ResourceManager.GetString("Enum_GsmStateProgress_GsmRegistration", resourceCulture);

        public static string Enum_GsmStateProgress_GsmRegistrationIsDenied => ResourceManager.GetString("Enum_GsmStateProgress_GsmRegistrationIsDenied", resourceCulture);

        public static string Enum_GsmStateProgress_NoPowerSupply => ResourceManager.GetString("Enum_GsmStateProgress_NoPowerSupply", resourceCulture);

        public static string Enum_GsmStateProgress_NotStarted => ResourceManager.GetString("Enum_GsmStateProgress_NotStarted", resourceCulture);

        public static string Enum_GsmStateProgress_ServerIpIsNotDefined => ResourceManager.GetString("Enum_GsmStateProgress_ServerIpIsNotDefined", resourceCulture);

        public static string Enum_GsmStateProgress_SimInitialization => ResourceManager.GetString("Enum_GsmStateProgress_SimInitialization", resourceCulture);

        public static string Enum_GsmStateProgress_SimIsNotExistsInSlot => ResourceManager.GetString("Enum_GsmStateProgress_SimIsNotExistsInSlot", resourceCulture);

        public static string Enum_GsmStateProgress_SimPinCodeCheck => ResourceManager.GetString("Enum_GsmStateProgress_SimPinCodeCheck", resourceCulture);

        public static string Enum_GsmStateProgress_TcpClientNotConfigured => ResourceManager.GetString("Enum_GsmStateProgress_TcpClientNotConfigured", resourceCulture);

        public static string Enum_GsmStateProgress_TcpConnectionNotExists => ResourceManager.GetString("Enum_GsmStateProgress_TcpConnectionNotExists", resourceCulture);

        public static string Enum_HeadsetConnectionState_Connected => ResourceManager.GetString("Enum_HeadsetConnectionState_Connected", resourceCulture);

        public static string Enum_HeadsetConnectionState_NotConfigured => ResourceManager.GetString("Enum_HeadsetConnectionState_NotConfigured", resourceCulture);

        public static string Enum_HeadsetConnectionState_NotPaired => ResourceManager.GetString("Enum_HeadsetConnectionState_NotPaired", resourceCulture);

        public static string Enum_HeadsetConnectionState_Paired => ResourceManager.GetString("Enum_HeadsetConnectionState_Paired", resourceCulture);

        public static string Enum_HostingPreset_Axenta => ResourceManager.GetString("Enum_HostingPreset_Axenta", resourceCulture);

        public static string Enum_HostingPreset_Custom => ResourceManager.GetString("Enum_HostingPreset_Custom", resourceCulture);

        public static string Enum_HostingPreset_Default => ResourceManager.GetString("Enum_HostingPreset_Default", resourceCulture);

        public static string Enum_HostingPreset_EraGlonass => ResourceManager.GetString("Enum_HostingPreset_EraGlonass", resourceCulture);

        public static string Enum_HostingPreset_Globars => ResourceManager.GetString("Enum_HostingPreset_Globars", resourceCulture);

        public static string Enum_HostingPreset_GlonassSoft => ResourceManager.GetString("Enum_HostingPreset_GlonassSoft", resourceCulture);

        public static string Enum_HostingPreset_LiveGpsTracking => ResourceManager.GetString("Enum_HostingPreset_LiveGpsTracking", resourceCulture);

        public static string Enum_HostingPreset_Melriza => ResourceManager.GetString("Enum_HostingPreset_Melriza", resourceCulture);

        public static string Enum_HostingPreset_Omnicom => ResourceManager.GetString("Enum_HostingPreset_Omnicom", resourceCulture);

        public static string Enum_HostingPreset_Pilot => ResourceManager.GetString("Enum_HostingPreset_Pilot", resourceCulture);

        public static string Enum_HostingPreset_Rnis => ResourceManager.GetString("Enum_HostingPreset_Rnis", resourceCulture);

        public static string Enum_HostingPreset_Ruhavik => ResourceManager.GetString("Enum_HostingPreset_Ruhavik", resourceCulture);

        public static string Enum_HostingPreset_Wialon => ResourceManager.GetString("Enum_HostingPreset_Wialon", resourceCulture);

        public static string Enum_IoPortType_AnalogInputs => ResourceManager.GetString("Enum_IoPortType_AnalogInputs", resourceCulture);

        public static string Enum_IoPortType_PulseInputs => ResourceManager.GetString("Enum_IoPortType_PulseInputs", resourceCulture);

        public static string Enum_Modbus_Baudrate_115200 => ResourceManager.GetString("Enum_Modbus_Baudrate_115200", resourceCulture);

        public static string Enum_Modbus_Baudrate_19200 => ResourceManager.GetString("Enum_Modbus_Baudrate_19200", resourceCulture);

        public static string Enum_Modbus_Baudrate_38400 => ResourceManager.GetString("Enum_Modbus_Baudrate_38400", resourceCulture);

        public static string Enum_Modbus_Baudrate_4800 => ResourceManager.GetString("Enum_Modbus_Baudrate_4800", resourceCulture);

        public static string Enum_Modbus_Baudrate_57600 => ResourceManager.GetString("Enum_Modbus_Baudrate_57600", resourceCulture);

        public static string Enum_Modbus_Baudrate_9600 => ResourceManager.GetString("Enum_Modbus_Baudrate_9600", resourceCulture);

        public static string Enum_Modbus_BytesCount_2 => ResourceManager.GetString("Enum_Modbus_BytesCount_2", resourceCulture);

        public static string Enum_Modbus_BytesCount_4 => ResourceManager.GetString("Enum_Modbus_BytesCount_4", resourceCulture);

        public static string Enum_Modbus_BytesCount_6 => ResourceManager.GetString("Enum_Modbus_BytesCount_6", resourceCulture);

        public static string Enum_Modbus_BytesCount_8 => ResourceManager.GetString("Enum_Modbus_BytesCount_8", resourceCulture);

        public static string Enum_Modbus_BytesOrder_BigEndian => ResourceManager.GetString("Enum_Modbus_BytesOrder_BigEndian", resourceCulture);

        public static string Enum_Modbus_BytesOrder_LittleEnd_2BytesWord => ResourceManager.GetString("Enum_Modbus_BytesOrder_LittleEnd_2BytesWord", resourceCulture);

        public static string Enum_Modbus_BytesOrder_LittleEndian => ResourceManager.GetString("Enum_Modbus_BytesOrder_LittleEndian", resourceCulture);

        public static string Enum_Modbus_RegistersType_Coils => ResourceManager.GetString("Enum_Modbus_RegistersType_Coils", resourceCulture);

        public static string Enum_Modbus_RegistersType_DiscreteInputs => ResourceManager.GetString("Enum_Modbus_RegistersType_DiscreteInputs", resourceCulture);

        public static string Enum_Modbus_RegistersType_HoldingRegisters => ResourceManager.GetString("Enum_Modbus_RegistersType_HoldingRegisters", resourceCulture);

        public static string Enum_Modbus_RegistersType_InputRegisters => ResourceManager.GetString("Enum_Modbus_RegistersType_InputRegisters", resourceCulture);

        public static string Enum_Modbus_ResponseType_Double => ResourceManager.GetString("Enum_Modbus_ResponseType_Double", resourceCulture);

        public static string Enum_Modbus_ResponseType_Hex => ResourceManager.GetString("Enum_Modbus_ResponseType_Hex", resourceCulture);

        public static string Enum_Modbus_ResponseType_Int => ResourceManager.GetString("Enum_Modbus_ResponseType_Int", resourceCulture);

        public static string Enum_PortValue_LogicalOne => ResourceManager.GetString("Enum_PortValue_LogicalOne", resourceCulture);

        public static string Enum_PortValue_LogicalZero => ResourceManager.GetString("Enum_PortValue_LogicalZero", resourceCulture);
    }
}
