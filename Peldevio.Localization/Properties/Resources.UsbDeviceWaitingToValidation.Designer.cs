namespace Peldevio.Localization.Properties {
    public partial class Resources {

        public static string UsbDeviceWaiting_BluetoothAdapterInitialization_Recommendation_2 {
            get {
                return ResourceManager.GetString("UsbDeviceWaiting_BluetoothAdapterInitialization_Recommendation_2", resourceCulture);
            }
        }
        
        public static string UsbDeviceWaiting_BluetoothAdapterInitialization_Warining {
            get {
                return ResourceManager.GetString("UsbDeviceWaiting_BluetoothAdapterInitialization_Warining", resourceCulture);
            }
        }
        
        public static string UsbDeviceWaiting_BluetoothConnecion_ErrorMessage {
            get {
                return ResourceManager.GetString("UsbDeviceWaiting_BluetoothConnecion_ErrorMessage", resourceCulture);
            }
        }
        
        public static string UsbDeviceWaiting_BtAdapterFatalError_RecommendationMessage {
            get {
                return ResourceManager.GetString("UsbDeviceWaiting_BtAdapterFatalError_RecommendationMessage", resourceCulture);
            }
        }
        
        public static string UsbDeviceWaiting_BtAdapterFatalError_StatusMessage {
            get {
                return ResourceManager.GetString("UsbDeviceWaiting_BtAdapterFatalError_StatusMessage", resourceCulture);
            }
        }
        
        public static string UsbDeviceWaiting_Connecion_ErrorMessageBase {
            get {
                return ResourceManager.GetString("UsbDeviceWaiting_Connecion_ErrorMessageBase", resourceCulture);
            }
        }
        
        public static string UsbDeviceWaiting_ConnectionError_Message {
            get {
                return ResourceManager.GetString("UsbDeviceWaiting_ConnectionError_Message", resourceCulture);
            }
        }
        
        public static string UsbDeviceWaiting_DeviceConnectionStart_Message {
            get {
                return ResourceManager.GetString("UsbDeviceWaiting_DeviceConnectionStart_Message", resourceCulture);
            }
        }
        
        public static string UsbDeviceWaiting_DeviceIdentificationInProcess_Message {
            get {
                return ResourceManager.GetString("UsbDeviceWaiting_DeviceIdentificationInProcess_Message", resourceCulture);
            }
        }
        
        public static string UsbDeviceWaiting_DeviceNotResponding_InitializationError_Message {
            get {
                return ResourceManager.GetString("UsbDeviceWaiting_DeviceNotResponding_InitializationError_Message", resourceCulture);
            }
        }
        
        public static string UsbDeviceWaiting_DeviceNotResponding_PollingError_Message {
            get {
                return ResourceManager.GetString("UsbDeviceWaiting_DeviceNotResponding_PollingError_Message", resourceCulture);
            }
        }
        
        public static string UsbDeviceWaiting_DeviceNotRespondingStatus_Message {
            get {
                return ResourceManager.GetString("UsbDeviceWaiting_DeviceNotRespondingStatus_Message", resourceCulture);
            }
        }
        
        public static string UsbDeviceWaiting_DeviceReady_Message {
            get {
                return ResourceManager.GetString("UsbDeviceWaiting_DeviceReady_Message", resourceCulture);
            }
        }
        
        public static string UsbDeviceWaiting_DeviceSuccessfulyConnected_Message {
            get {
                return ResourceManager.GetString("UsbDeviceWaiting_DeviceSuccessfulyConnected_Message", resourceCulture);
            }
        }
        
        public static string UsbDeviceWaiting_DeviceWaiting_Message {
            get {
                return ResourceManager.GetString("UsbDeviceWaiting_DeviceWaiting_Message", resourceCulture);
            }
        }
        
        public static string UsbDeviceWaiting_ReadingConfiguration_Message {
            get {
                return ResourceManager.GetString("UsbDeviceWaiting_ReadingConfiguration_Message", resourceCulture);
            }
        }
        
        public static string UsbDeviceWaiting_ReadingDeviceStatus_Message {
            get {
                return ResourceManager.GetString("UsbDeviceWaiting_ReadingDeviceStatus_Message", resourceCulture);
            }
        }
        
        public static string UsbDeviceWaiting_ReconnectPower_Recommendation_Message {
            get {
                return ResourceManager.GetString("UsbDeviceWaiting_ReconnectPower_Recommendation_Message", resourceCulture);
            }
        }
        
        public static string UsbDeviceWaiting_SelectAdapterType_Message {
            get {
                return ResourceManager.GetString("UsbDeviceWaiting_SelectAdapterType_Message", resourceCulture);
            }
        }
        
        public static string UsbDeviceWaiting_SelectDevice_Label {
            get {
                return ResourceManager.GetString("UsbDeviceWaiting_SelectDevice_Label", resourceCulture);
            }
        }
        
        public static string UsbDeviceWaiting_SelectDevice_TextBox_WaterMark {
            get {
                return ResourceManager.GetString("UsbDeviceWaiting_SelectDevice_TextBox_WaterMark", resourceCulture);
            }
        }
        
        public static string UsbDeviceWaiting_UsbAdapter_Active_ButtonTooltip {
            get {
                return ResourceManager.GetString("UsbDeviceWaiting_UsbAdapter_Active_ButtonTooltip", resourceCulture);
            }
        }
        
        public static string UsbDeviceWaiting_UsbAdapter_Inactive_ButtonTooltip {
            get {
                return ResourceManager.GetString("UsbDeviceWaiting_UsbAdapter_Inactive_ButtonTooltip", resourceCulture);
            }
        }
        
        public static string UsbDeviceWaiting_UsbConnecion_ErrorMessage {
            get {
                return ResourceManager.GetString("UsbDeviceWaiting_UsbConnecion_ErrorMessage", resourceCulture);
            }
        }
        
        public static string UsbDeviceWaiting_UsedByAnotherApplication_BluetoothRecommendation {
            get {
                return ResourceManager.GetString("UsbDeviceWaiting_UsedByAnotherApplication_BluetoothRecommendation", resourceCulture);
            }
        }
        
        public static string UsbDeviceWaiting_UsedByAnotherApplication_RecommendationBase {
            get {
                return ResourceManager.GetString("UsbDeviceWaiting_UsedByAnotherApplication_RecommendationBase", resourceCulture);
            }
        }
        
        public static string UsbDeviceWaiting_UsedByAnotherApplication_StatusMessage {
            get {
                return ResourceManager.GetString("UsbDeviceWaiting_UsedByAnotherApplication_StatusMessage", resourceCulture);
            }
        }
        
        public static string UsbDeviceWaiting_UsedByAnotherApplication_UsbRecommendation {
            get {
                return ResourceManager.GetString("UsbDeviceWaiting_UsedByAnotherApplication_UsbRecommendation", resourceCulture);
            }
        }
        
        public static string UsbDeviceWaiting_UsedByAnotherHost_RecomentaionMessage {
            get {
                return ResourceManager.GetString("UsbDeviceWaiting_UsedByAnotherHost_RecomentaionMessage", resourceCulture);
            }
        }
        
        public static string UsbDeviceWaiting_UsedByAnotherHost_StatusMessage {
            get {
                return ResourceManager.GetString("UsbDeviceWaiting_UsedByAnotherHost_StatusMessage", resourceCulture);
            }
        }
        
        public static string Validation_ByteOnlyRule_Message {
            get {
                return ResourceManager.GetString("Validation_ByteOnlyRule_Message", resourceCulture);
            }
        }
        
        public static string Validation_IntOnly_Message {
            get {
                return ResourceManager.GetString("Validation_IntOnly_Message", resourceCulture);
            }
        }
        
        public static string Validation_PhoneNumber_Message {
            get {
                return ResourceManager.GetString("Validation_PhoneNumber_Message", resourceCulture);
            }
        }
        
        public static string Validation_Port_ErrorMessagePart_0 {
            get {
                return ResourceManager.GetString("Validation_Port_ErrorMessagePart_0", resourceCulture);
            }
        }
        
        public static string Validation_Port_ErrorMessagePart_1 {
            get {
                return ResourceManager.GetString("Validation_Port_ErrorMessagePart_1", resourceCulture);
            }
        }
        
        public static string Validation_Port_InputMessagePart_0 {
            get {
                return ResourceManager.GetString("Validation_Port_InputMessagePart_0", resourceCulture);
            }
        }
        
        public static string Validation_Port_InputMessagePart_1 {
            get {
                return ResourceManager.GetString("Validation_Port_InputMessagePart_1", resourceCulture);
            }
        }
        
        public static string Validation_Port_OutputMessagePart_0 {
            get {
                return ResourceManager.GetString("Validation_Port_OutputMessagePart_0", resourceCulture);
            }
        }
        
        public static string Validation_Port_OutputMessagePart_1 {
            get {
                return ResourceManager.GetString("Validation_Port_OutputMessagePart_1", resourceCulture);
            }
        }
        
        public static string Validation_Port_ZeroIndexMessagePart_0 {
            get {
                return ResourceManager.GetString("Validation_Port_ZeroIndexMessagePart_0", resourceCulture);
            }
        }
        
        public static string Validation_Port_ZeroIndexMessagePart_1 {
            get {
                return ResourceManager.GetString("Validation_Port_ZeroIndexMessagePart_1", resourceCulture);
            }
        }
        
        public static string Validation_RangeRule_Message {
            get {
                return ResourceManager.GetString("Validation_RangeRule_Message", resourceCulture);
            }
        }
        
        public static string Validation_UInt16OnlyRule_Message {
            get {
                return ResourceManager.GetString("Validation_UInt16OnlyRule_Message", resourceCulture);
            }
        }
        
        public static string Validation_UIntOnlyMessage {
            get {
                return ResourceManager.GetString("Validation_UIntOnlyMessage", resourceCulture);
            }
        }
    }
}
