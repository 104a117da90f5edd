namespace Peldevio.Localization.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    public partial class Resources {
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Падение зерна.
        /// </summary>
        public static string Sensor_CanLog_AgriculturalVehicleState_GrainDrop {
            get {
                return ResourceManager.GetString("Sensor_CanLog_AgriculturalVehicleState_GrainDrop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на S/N контроллера:.
        /// </summary>
        public static string Sensor_CanLog_AgriculturalVehicleState_GroupTitle {
            get {
                return ResourceManager.GetString("Sensor_CanLog_AgriculturalVehicleState_GroupTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Кросс / Измельчитель.
        /// </summary>
        public static string Sensor_CanLog_AgriculturalVehicleState_Reaper {
            get {
                return ResourceManager.GetString("Sensor_CanLog_AgriculturalVehicleState_Reaper", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Версия прошивки терминала отличается от рекомендуемой (минимального требования для выбранного режима), возможно некорректное отображение данных временно доступных с терминала..
        /// </summary>
        public static string Sensor_CanLog_DepricatedFirmwareVersion_Warning {
            get {
                return ResourceManager.GetString("Sensor_CanLog_DepricatedFirmwareVersion_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбранный режим больше не поддерживается. Рекомендуется использовать поддерживаемые режимы..
        /// </summary>
        public static string Sensor_CanLog_DepricatedMode_Warning {
            get {
                return ResourceManager.GetString("Sensor_CanLog_DepricatedMode_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Рекомендуемые режимы работы:.
        /// </summary>
        public static string Sensor_CanLog_Description_1 {
            get {
                return ResourceManager.GetString("Sensor_CanLog_Description_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Режим CAN 500.
        /// </summary>
        public static string Sensor_CanLog_Description_2 {
            get {
                return ResourceManager.GetString("Sensor_CanLog_Description_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Режим FMS.
        /// </summary>
        public static string Sensor_CanLog_Description_3 {
            get {
                return ResourceManager.GetString("Sensor_CanLog_Description_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Режим КИСС.
        /// </summary>
        public static string Sensor_CanLog_Description_4 {
            get {
                return ResourceManager.GetString("Sensor_CanLog_Description_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Режимы:.
        /// </summary>
        public static string Sensor_CanLog_Description_Label {
            get {
                return ResourceManager.GetString("Sensor_CanLog_Description_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выключение работы CAN невозможно, пока включен обогреватель..
        /// </summary>
        public static string Sensor_CanLog_Disable_ApplyConfiguration_Warning {
            get {
                return ResourceManager.GetString("Sensor_CanLog_Disable_ApplyConfiguration_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Включение работы CAN невозможно, пока активны LLS-датчики RS485/RS232..
        /// </summary>
        public static string Sensor_CanLog_Enable_ApplyConfiguration_Warning {
            get {
                return ResourceManager.GetString("Sensor_CanLog_Enable_ApplyConfiguration_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Объем раствора AdBlue (л).
        /// </summary>
        public static string Sensor_CanLog_Parameters_AdBlue_Label {
            get {
                return ResourceManager.GetString("Sensor_CanLog_Parameters_AdBlue_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Убрано за смену (га).
        /// </summary>
        public static string Sensor_CanLog_Parameters_AreaCleaned_Label {
            get {
                return ResourceManager.GetString("Sensor_CanLog_Parameters_AreaCleaned_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нагрузка на двигатель (%).
        /// </summary>
        public static string Sensor_CanLog_Parameters_EngineLoad_Label {
            get {
                return ResourceManager.GetString("Sensor_CanLog_Parameters_EngineLoad_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обороты двигателя (об/мин).
        /// </summary>
        public static string Sensor_CanLog_Parameters_EngineSpeed_Label {
            get {
                return ResourceManager.GetString("Sensor_CanLog_Parameters_EngineSpeed_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Температура охлаждающей жидкости (°C).
        /// </summary>
        public static string Sensor_CanLog_Parameters_EngineTemperature_Label {
            get {
                return ResourceManager.GetString("Sensor_CanLog_Parameters_EngineTemperature_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Суммарное моточасов (ч).
        /// </summary>
        public static string Sensor_CanLog_Parameters_EngineWorkingTime_Label {
            get {
                return ResourceManager.GetString("Sensor_CanLog_Parameters_EngineWorkingTime_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Суммарный расход (л).
        /// </summary>
        public static string Sensor_CanLog_Parameters_FuelConsumption_Label {
            get {
                return ResourceManager.GetString("Sensor_CanLog_Parameters_FuelConsumption_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Уровень топлива (%).
        /// </summary>
        public static string Sensor_CanLog_Parameters_FuelLevel_Label {
            get {
                return ResourceManager.GetString("Sensor_CanLog_Parameters_FuelLevel_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Влажность зерна (%).
        /// </summary>
        public static string Sensor_CanLog_Parameters_GrainWet_Label {
            get {
                return ResourceManager.GetString("Sensor_CanLog_Parameters_GrainWet_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Параметры:.
        /// </summary>
        public static string Sensor_CanLog_Parameters_GroupTitle {
            get {
                return ResourceManager.GetString("Sensor_CanLog_Parameters_GroupTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Кол-во циклов жатвы (шт).
        /// </summary>
        public static string Sensor_CanLog_Parameters_HarvestCount_Label {
            get {
                return ResourceManager.GetString("Sensor_CanLog_Parameters_HarvestCount_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нагрузка АКБ 1 (В).
        /// </summary>
        public static string Sensor_CanLog_Parameters_Load1_Label {
            get {
                return ResourceManager.GetString("Sensor_CanLog_Parameters_Load1_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нагрузка АКБ 2 (В).
        /// </summary>
        public static string Sensor_CanLog_Parameters_Load2_Label {
            get {
                return ResourceManager.GetString("Sensor_CanLog_Parameters_Load2_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нагрузка АКБ 3 (В).
        /// </summary>
        public static string Sensor_CanLog_Parameters_Load3_Label {
            get {
                return ResourceManager.GetString("Sensor_CanLog_Parameters_Load3_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нагрузка АКБ 4 (В).
        /// </summary>
        public static string Sensor_CanLog_Parameters_Load4_Label {
            get {
                return ResourceManager.GetString("Sensor_CanLog_Parameters_Load4_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нагрузка АКБ 5 (В).
        /// </summary>
        public static string Sensor_CanLog_Parameters_Load5_Label {
            get {
                return ResourceManager.GetString("Sensor_CanLog_Parameters_Load5_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Одометр (км).
        /// </summary>
        public static string Sensor_CanLog_Parameters_Odometer_Label {
            get {
                return ResourceManager.GetString("Sensor_CanLog_Parameters_Odometer_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Время работы измельчителя (ч).
        /// </summary>
        public static string Sensor_CanLog_Parameters_ReaperTime_Label {
            get {
                return ResourceManager.GetString("Sensor_CanLog_Parameters_ReaperTime_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбранный режим работы использует RS485 для приема данных CAN. Использование активных LLS-датчиков RS32/485 невозможно..
        /// </summary>
        public static string Sensor_CanLog_Rs485ExclusiveUse_Warning {
            get {
                return ResourceManager.GetString("Sensor_CanLog_Rs485ExclusiveUse_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Срабатывание сигнализации.
        /// </summary>
        public static string Sensor_CanLog_StateFlags_AlarmAlert_ToolTip {
            get {
                return ResourceManager.GetString("Sensor_CanLog_StateFlags_AlarmAlert_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Педаль тормоза.
        /// </summary>
        public static string Sensor_CanLog_StateFlags_BrakeFoot_ToolTip {
            get {
                return ResourceManager.GetString("Sensor_CanLog_StateFlags_BrakeFoot_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ручной тормоз.
        /// </summary>
        public static string Sensor_CanLog_StateFlags_BrakeHand_ToolTip {
            get {
                return ResourceManager.GetString("Sensor_CanLog_StateFlags_BrakeHand_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Все двери Пассажира.
        /// </summary>
        public static string Sensor_CanLog_StateFlags_DoorAllPassengers_ToolTip {
            get {
                return ResourceManager.GetString("Sensor_CanLog_StateFlags_DoorAllPassengers_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Двери задние.
        /// </summary>
        public static string Sensor_CanLog_StateFlags_DoorBack_ToolTip {
            get {
                return ResourceManager.GetString("Sensor_CanLog_StateFlags_DoorBack_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Двери задние пассажирские.
        /// </summary>
        public static string Sensor_CanLog_StateFlags_DoorBackPassengers_ToolTip {
            get {
                return ResourceManager.GetString("Sensor_CanLog_StateFlags_DoorBackPassengers_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дверь Водителя.
        /// </summary>
        public static string Sensor_CanLog_StateFlags_DoorDriver_ToolTip {
            get {
                return ResourceManager.GetString("Sensor_CanLog_StateFlags_DoorDriver_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Двери передние.
        /// </summary>
        public static string Sensor_CanLog_StateFlags_DoorFront_ToolTip {
            get {
                return ResourceManager.GetString("Sensor_CanLog_StateFlags_DoorFront_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дверь Пассажира.
        /// </summary>
        public static string Sensor_CanLog_StateFlags_DoorFrontPassenger_ToolTip {
            get {
                return ResourceManager.GetString("Sensor_CanLog_StateFlags_DoorFrontPassenger_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Работающие двигатели.
        /// </summary>
        public static string Sensor_CanLog_StateFlags_DynamicIgnitionOn_ToolTip {
            get {
                return ResourceManager.GetString("Sensor_CanLog_StateFlags_DynamicIgnitionOn_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Двигатель.
        /// </summary>
        public static string Sensor_CanLog_StateFlags_EngineWorking_ToolTip {
            get {
                return ResourceManager.GetString("Sensor_CanLog_StateFlags_EngineWorking_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Состояния:.
        /// </summary>
        public static string Sensor_CanLog_StateFlags_GroupTitle {
            get {
                return ResourceManager.GetString("Sensor_CanLog_StateFlags_GroupTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Замок зажигания.
        /// </summary>
        public static string Sensor_CanLog_StateFlags_IgnitionKey_ToolTip {
            get {
                return ResourceManager.GetString("Sensor_CanLog_StateFlags_IgnitionKey_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Любая зажигание.
        /// </summary>
        public static string Sensor_CanLog_StateFlags_IgnitionOn_ToolTip {
            get {
                return ResourceManager.GetString("Sensor_CanLog_StateFlags_IgnitionOn_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Состояние замка.
        /// </summary>
        public static string Sensor_CanLog_StateFlags_VehicleLocked_ToolTip {
            get {
                return ResourceManager.GetString("Sensor_CanLog_StateFlags_VehicleLocked_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подогреватель.
        /// </summary>
        public static string Sensor_CanLog_StateFlags_Webasto_ToolTip {
            get {
                return ResourceManager.GetString("Sensor_CanLog_StateFlags_Webasto_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Использование CAN:.
        /// </summary>
        public static string Sensor_CanLog_UseCanLog_Label {
            get {
                return ResourceManager.GetString("Sensor_CanLog_UseCanLog_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Кнопка Аварийный вызов.
        /// </summary>
        public static string Sensor_Headset_GeneralSettings_AlarmTelephoneNumberSettings_ButtonCaption {
            get {
                return ResourceManager.GetString("Sensor_Headset_GeneralSettings_AlarmTelephoneNumberSettings_ButtonCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Режим автоответа.
        /// </summary>
        public static string Sensor_Headset_GeneralSettings_AutoAnswer_Header {
            get {
                return ResourceManager.GetString("Sensor_Headset_GeneralSettings_AutoAnswer_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройки:.
        /// </summary>
        public static string Sensor_Headset_GeneralSettings_GroupTitle {
            get {
                return ResourceManager.GetString("Sensor_Headset_GeneralSettings_GroupTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Исходящие вызовы.
        /// </summary>
        public static string Sensor_Headset_GeneralSettings_OutgoingCalls_Header {
            get {
                return ResourceManager.GetString("Sensor_Headset_GeneralSettings_OutgoingCalls_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Время дозвона для одного номера:.
        /// </summary>
        public static string Sensor_Headset_GeneralSettings_OutgoingOneNumberDialTime {
            get {
                return ResourceManager.GetString("Sensor_Headset_GeneralSettings_OutgoingOneNumberDialTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Количество сигналов вызова, чтобы гарнитура начала сигнализировать:.
        /// </summary>
        public static string Sensor_Headset_GeneralSettings_RingCountForAutoAnswer_Label {
            get {
                return ResourceManager.GetString("Sensor_Headset_GeneralSettings_RingCountForAutoAnswer_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вход.
        /// </summary>
        public static string Sensor_Input_Tab_Header {
            get {
                return ResourceManager.GetString("Sensor_Input_Tab_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Режим работы настраиваемого входа:.
        /// </summary>
        public static string Sensor_Io_ConfigurableInputType_Label {
            get {
                return ResourceManager.GetString("Sensor_Io_ConfigurableInputType_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Невозможно включить цифровой Autotracker, т.к. на устройстве уже присутствуют аналоговые датчики..
        /// </summary>
        public static string Sensor_LLS_Common_AnotherFuelSensorConfigured_Autotracker_Text {
            get {
                return ResourceManager.GetString("Sensor_LLS_Common_AnotherFuelSensorConfigured_Autotracker_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Невозможно включить цифровой Omnicom, т.к. на устройстве уже присутствуют аналоговые датчики..
        /// </summary>
        public static string Sensor_LLS_Common_AnotherFuelSensorConfigured_Omnicom_Text {
            get {
                return ResourceManager.GetString("Sensor_LLS_Common_AnotherFuelSensorConfigured_Omnicom_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Параметры сохранены, но откалиброваны не все датчики. Пожалуйста, выберите и откалибруйте все датчики..
        /// </summary>
        public static string Sensor_LLS_Common_CalibrationTableSaving_DialogMessage {
            get {
                return ResourceManager.GetString("Sensor_LLS_Common_CalibrationTableSaving_DialogMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сохранение калибровки.
        /// </summary>
        public static string Sensor_LLS_Common_CalibrationTableSaving_DialogTitle {
            get {
                return ResourceManager.GetString("Sensor_LLS_Common_CalibrationTableSaving_DialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Параметры сохранены..
        /// </summary>
        public static string Sensor_LLS_Common_CalibrationTableSavingSucess_DialogMessage {
            get {
                return ResourceManager.GetString("Sensor_LLS_Common_CalibrationTableSavingSucess_DialogMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на LLS датчики.
        /// </summary>
        public static string Sensor_LLS_Common_Dialog_Title {
            get {
                return ResourceManager.GetString("Sensor_LLS_Common_Dialog_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Одновременное использование RS485 и BLE не поддерживается! RS485 будет отключен..
        /// </summary>
        public static string Sensor_LLS_Common_Simultaneous485AndBLE_Warning {
            get {
                return ResourceManager.GetString("Sensor_LLS_Common_Simultaneous485AndBLE_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Невозможно подключить устройство по RS485 как к FLEX-Privod, так и к LLS Omnicom одновременно!
        ///Перед сохранением конфигурации, пожалуйста, отключите один из режимов..
        /// </summary>
        public static string Sensor_LLS_Common_SwitchOmnicomSensors_Dialog_Message {
            get {
                return ResourceManager.GetString("Sensor_LLS_Common_SwitchOmnicomSensors_Dialog_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Установить FLEX-Привод через Omnicom.
        /// </summary>
        public static string Sensor_LLS_Common_SwitchOnLlsOmnicom_Button_Text {
            get {
                return ResourceManager.GetString("Sensor_LLS_Common_SwitchOnLlsOmnicom_Button_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Адрес Omnicom устройства:.
        /// </summary>
        public static string Sensor_LLS_Omnicom_Rs232_Address_Label {
            get {
                return ResourceManager.GetString("Sensor_LLS_Omnicom_Rs232_Address_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на LLS RS232 Omnicom.
        /// </summary>
        public static string Sensor_LLS_Omnicom_Rs232_Description_Label {
            get {
                return ResourceManager.GetString("Sensor_LLS_Omnicom_Rs232_Description_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Данные телеметрии по протоколу Omnicom RS232.
        ///Поддерживаемые скорости подключения: 1200, 2400, 4800.
        ///Параметры порта: 8 бит, No Parity, 1 Stop bit..
        /// </summary>
        public static string Sensor_LLS_Omnicom_Rs232_Description_Text {
            get {
                return ResourceManager.GetString("Sensor_LLS_Omnicom_Rs232_Description_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Параметры:.
        /// </summary>
        public static string Sensor_LLS_Omnicom_Rs232_GroupTitle {
            get {
                return ResourceManager.GetString("Sensor_LLS_Omnicom_Rs232_GroupTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Номер виртуального входа, заменяемого данными датчика:.
        /// </summary>
        public static string Sensor_LLS_Omnicom_Rs232_ReplacedInputIndex_Label {
            get {
                return ResourceManager.GetString("Sensor_LLS_Omnicom_Rs232_ReplacedInputIndex_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Будьте осторожны! Если вход задан приложением, он будет перезаписан..
        /// </summary>
        public static string Sensor_LLS_Omnicom_Rs232_ReplacedInputIndexInformation_Text {
            get {
                return ResourceManager.GetString("Sensor_LLS_Omnicom_Rs232_ReplacedInputIndexInformation_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Передавать данные через FLEX-Привод.
        /// </summary>
        public static string Sensor_LLS_Omnicom_Rs232_TransmitData_Label {
            get {
                return ResourceManager.GetString("Sensor_LLS_Omnicom_Rs232_TransmitData_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбор LLS RS485 датчика для калибровки.
        /// </summary>
        public static string Sensor_LLS_Omnicom_Rs485_Calibration_SelectSensor_Label {
            get {
                return ResourceManager.GetString("Sensor_LLS_Omnicom_Rs485_Calibration_SelectSensor_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Данные Modbus.
        /// </summary>
        public static string Sensor_Modbus_Label {
            get {
                return ResourceManager.GetString("Sensor_Modbus_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Принимать данные от датчика:.
        /// </summary>
        public static string Sensor_Modbus_SensorEnableSwitch_Label {
            get {
                return ResourceManager.GetString("Sensor_Modbus_SensorEnableSwitch_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Включить автоконфигурирование.
        /// </summary>
        public static string Sensor_OneWire_AutoconfigButton_AutoconfigIdle_Content {
            get {
                return ResourceManager.GetString("Sensor_OneWire_AutoconfigButton_AutoconfigIdle_Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выполняется автоконфигурирование.
        /// </summary>
        public static string Sensor_OneWire_AutoconfigButton_AutoconfigInProcess_Content {
            get {
                return ResourceManager.GetString("Sensor_OneWire_AutoconfigButton_AutoconfigInProcess_Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для полного запуска автоконфигурирования необходимо сохранить текущие настройки.
        ///Будут сохранены текущая конфигурация тахографа и все датчики одновременно..
        /// </summary>
        public static string Sensor_OneWire_AutoconfigButton_Tooltip {
            get {
                return ResourceManager.GetString("Sensor_OneWire_AutoconfigButton_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Автоконфигурирование OneWire и подключений.
        /// </summary>
        public static string Sensor_OneWire_AutoconfigExpander_Header {
            get {
                return ResourceManager.GetString("Sensor_OneWire_AutoconfigExpander_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Считыватель iButton:.
        /// </summary>
        public static string Sensor_OneWire_FeatureIbutton_Label {
            get {
                return ResourceManager.GetString("Sensor_OneWire_FeatureIbutton_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Использовать считыватель iButton.
        /// </summary>
        public static string Sensor_OneWire_iButtonContent_Switch_Content {
            get {
                return ResourceManager.GetString("Sensor_OneWire_iButtonContent_Switch_Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройки OneWire:.
        /// </summary>
        public static string Sensor_OneWire_SensorCard_Header_Label {
            get {
                return ResourceManager.GetString("Sensor_OneWire_SensorCard_Header_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отображать недоступные датчики.
        /// </summary>
        public static string Sensor_OneWire_ShowUnavailableSensors_Switch_Content {
            get {
                return ResourceManager.GetString("Sensor_OneWire_ShowUnavailableSensors_Switch_Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на OneWire.
        /// </summary>
        public static string Sensor_OneWire_Tab_Header {
            get {
                return ResourceManager.GetString("Sensor_OneWire_Tab_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удалить настройки всех датчиков.
        /// </summary>
        public static string Sensor_OneWire_TempSensors_DeleteAllSensors_Button_Tooltip {
            get {
                return ResourceManager.GetString("Sensor_OneWire_TempSensors_DeleteAllSensors_Button_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Температурные датчики.
        /// </summary>
        public static string Sensor_OneWire_TempSensors_Header_Label {
            get {
                return ResourceManager.GetString("Sensor_OneWire_TempSensors_Header_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выходы.
        /// </summary>
        public static string Sensor_Outputs_Dialog_Header_Title {
            get {
                return ResourceManager.GetString("Sensor_Outputs_Dialog_Header_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройки поведения для выходов:.
        /// </summary>
        public static string Sensor_Outputs_Group_Header {
            get {
                return ResourceManager.GetString("Sensor_Outputs_Group_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Режим работы:.
        /// </summary>
        public static string Sensor_Outputs_OutputSwitcher_Label {
            get {
                return ResourceManager.GetString("Sensor_Outputs_OutputSwitcher_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось выполнить запрошенное действие. Подключите устройство и повторите попытку..
        /// </summary>
        public static string Sensor_Outputs_SetOperation_ErrorDialog_Message {
            get {
                return ResourceManager.GetString("Sensor_Outputs_SetOperation_ErrorDialog_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выполнение операции..
        /// </summary>
        public static string Sensor_Outputs_SetOperation_ProgressDialog_Message {
            get {
                return ResourceManager.GetString("Sensor_Outputs_SetOperation_ProgressDialog_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Активен.
        /// </summary>
        public static string Sensor_Outputs_State_Active {
            get {
                return ResourceManager.GetString("Sensor_Outputs_State_Active", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неактивен.
        /// </summary>
        public static string Sensor_Outputs_State_Inactive {
            get {
                return ResourceManager.GetString("Sensor_Outputs_State_Inactive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выходы.
        /// </summary>
        public static string Sensor_Outputs_Tab_Header {
            get {
                return ResourceManager.GetString("Sensor_Outputs_Tab_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дифференциированный зеркальный входу 1 выходу 0.
        /// </summary>
        public static string Sensor_PulseInputs_DifferentialFlowMeter_Description {
            get {
                return ResourceManager.GetString("Sensor_PulseInputs_DifferentialFlowMeter_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Dx-.
        /// </summary>
        public static string Sensor_PulseInputs_DifferentialFlowMeter_Name {
            get {
                return ResourceManager.GetString("Sensor_PulseInputs_DifferentialFlowMeter_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Режим работы входа Dx1:.
        /// </summary>
        public static string Sensor_PulseInputs_Din0_Mode_Label {
            get {
                return ResourceManager.GetString("Sensor_PulseInputs_Din0_Mode_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Режим работы входа Dx2:.
        /// </summary>
        public static string Sensor_PulseInputs_Din1_Mode_Label {
            get {
                return ResourceManager.GetString("Sensor_PulseInputs_Din1_Mode_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дискретный режим зеркален входам/выходам.
        /// </summary>
        public static string Sensor_PulseInputs_Discrete_Description {
            get {
                return ResourceManager.GetString("Sensor_PulseInputs_Discrete_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Dx-.
        /// </summary>
        public static string Sensor_PulseInputs_Discrete_Name {
            get {
                return ResourceManager.GetString("Sensor_PulseInputs_Discrete_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расходомер зеркальный входу 1 выходу 0.
        /// </summary>
        public static string Sensor_PulseInputs_FlowMeter_Description {
            get {
                return ResourceManager.GetString("Sensor_PulseInputs_FlowMeter_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на D1-.
        /// </summary>
        public static string Sensor_PulseInputs_FlowMeter_Name {
            get {
                return ResourceManager.GetString("Sensor_PulseInputs_FlowMeter_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Частотомер зеркальный входу 0 выходу 1.
        /// </summary>
        public static string Sensor_PulseInputs_FrequencyMeter_Description {
            get {
                return ResourceManager.GetString("Sensor_PulseInputs_FrequencyMeter_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на D2-.
        /// </summary>
        public static string Sensor_PulseInputs_FrequencyMeter_Name {
            get {
                return ResourceManager.GetString("Sensor_PulseInputs_FrequencyMeter_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Параметры:.
        /// </summary>
        public static string Sensor_PulseInputs_GroupTitle {
            get {
                return ResourceManager.GetString("Sensor_PulseInputs_GroupTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Мгновенный расходомер аналогично частотомеру зеркален входу-0/выходу-1.
        /// </summary>
        public static string Sensor_PulseInputs_InstantFlowMeter_Description {
            get {
                return ResourceManager.GetString("Sensor_PulseInputs_InstantFlowMeter_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на R1-.
        /// </summary>
        public static string Sensor_PulseInputs_InstantFlowMeter_Name {
            get {
                return ResourceManager.GetString("Sensor_PulseInputs_InstantFlowMeter_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Описание выбранного режима:.
        /// </summary>
        public static string Sensor_PulseInputs_ModeDescription_Label {
            get {
                return ResourceManager.GetString("Sensor_PulseInputs_ModeDescription_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Раздельный режим. Описание дискретных выходов соответствует описанию в дискретном режим..
        /// </summary>
        public static string Sensor_PulseInputs_Phased_Description {
            get {
                return ResourceManager.GetString("Sensor_PulseInputs_Phased_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ph-.
        /// </summary>
        public static string Sensor_PulseInputs_Phased_Name {
            get {
                return ResourceManager.GetString("Sensor_PulseInputs_Phased_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на При отключении работы с CAN-шиной будет удалена добавленная таблица связей..
        /// </summary>
        public static string Sensor_Rs232_CanTagTableDelete_Warning {
            get {
                return ResourceManager.GetString("Sensor_Rs232_CanTagTableDelete_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нельзя использовать несколько одинаковых датчиков одновременно..
        /// </summary>
        public static string Sensor_Rs232_EqualSensors_Warning {
            get {
                return ResourceManager.GetString("Sensor_Rs232_EqualSensors_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Опрос данного датчика не реализован. Пожалуйста, обновите аппаратную версию терминала до последней 6.x..
        /// </summary>
        public static string Sensor_Rs232_NotImplemented_Message {
            get {
                return ResourceManager.GetString("Sensor_Rs232_NotImplemented_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбранный тип датчика:.
        /// </summary>
        public static string Sensor_Rs232_SelectedSensorType_Label {
            get {
                return ResourceManager.GetString("Sensor_Rs232_SelectedSensorType_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбранный тип датчика.
        /// </summary>
        public static string Sensor_Rs485_SelectedSensor_Label {
            get {
                return ResourceManager.GetString("Sensor_Rs485_SelectedSensor_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Датчики.
        /// </summary>
        public static string Sensor_Tab_Title {
            get {
                return ResourceManager.GetString("Sensor_Tab_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Действия:.
        /// </summary>
        public static string Sensor_Tacho_ActionGroup_Title {
            get {
                return ResourceManager.GetString("Sensor_Tacho_ActionGroup_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Карта в слоте:.
        /// </summary>
        public static string Sensor_Tacho_CardActionGroup_Title {
            get {
                return ResourceManager.GetString("Sensor_Tacho_CardActionGroup_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Номер карты (HEX):.
        /// </summary>
        public static string Sensor_Tacho_CardNumber_Label {
            get {
                return ResourceManager.GetString("Sensor_Tacho_CardNumber_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Номер карты для передачи:.
        /// </summary>
        public static string Sensor_Tacho_CardNumberTransmission_Label {
            get {
                return ResourceManager.GetString("Sensor_Tacho_CardNumberTransmission_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Доступны карты водителя, передачи или контроллера..
        /// </summary>
        public static string Sensor_Tacho_CardSlotIndex_Hint {
            get {
                return ResourceManager.GetString("Sensor_Tacho_CardSlotIndex_Hint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Считыватель карт:.
        /// </summary>
        public static string Sensor_Tacho_CardSlotIndex_Label {
            get {
                return ResourceManager.GetString("Sensor_Tacho_CardSlotIndex_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тахограф.
        /// </summary>
        public static string Sensor_Tacho_Dialog_Header {
            get {
                return ResourceManager.GetString("Sensor_Tacho_Dialog_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Опрос включен:.
        /// </summary>
        public static string Sensor_Tacho_EnabledState_Label {
            get {
                return ResourceManager.GetString("Sensor_Tacho_EnabledState_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для работы выбранного режима требуется проверить настройку передачи данных по FreeWay. Должен быть отмечен видеорегистратор..
        /// </summary>
        public static string Sensor_Tacho_IncorrectTachoDataTransmissionSetting_Warning {
            get {
                return ResourceManager.GetString("Sensor_Tacho_IncorrectTachoDataTransmissionSetting_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для выбранного режима требуется использование порта каро 1..
        /// </summary>
        public static string Sensor_Tacho_IncorrectTachoPort_Warning {
            get {
                return ResourceManager.GetString("Sensor_Tacho_IncorrectTachoPort_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для выбранного режима требуется использование DE-9 порта..
        /// </summary>
        public static string Sensor_Tacho_IncorrectTachoType_Warning {
            get {
                return ResourceManager.GetString("Sensor_Tacho_IncorrectTachoType_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Одновременная работа нескольких тахографов не поддерживается.
        ///Отключите другие тахографы..
        /// </summary>
        public static string Sensor_Tacho_MultipleTachoConfigured_Warning {
            get {
                return ResourceManager.GetString("Sensor_Tacho_MultipleTachoConfigured_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В подключенном тахографе отсутствует выбранная карта..
        /// </summary>
        public static string Sensor_Tacho_NoCardInserted_Message {
            get {
                return ResourceManager.GetString("Sensor_Tacho_NoCardInserted_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Передавать одометр:.
        /// </summary>
        public static string Sensor_Tacho_OdometerTransmission_Label {
            get {
                return ResourceManager.GetString("Sensor_Tacho_OdometerTransmission_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройки:.
        /// </summary>
        public static string Sensor_Tacho_SettingGroup_Title {
            get {
                return ResourceManager.GetString("Sensor_Tacho_SettingGroup_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось запустить выгрузку файла на сервер. Попробуйте повторить операцию..
        /// </summary>
        public static string Sensor_Tacho_StartTachoDddFileUpload_Error {
            get {
                return ResourceManager.GetString("Sensor_Tacho_StartTachoDddFileUpload_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отправка запроса на выгрузку файла на сервер.
        ///Возможно потребуется до 15 минут для успешной отправки файла тахографа..
        /// </summary>
        public static string Sensor_Tacho_StartTachoDddFileUpload_ProgressMessage {
            get {
                return ResourceManager.GetString("Sensor_Tacho_StartTachoDddFileUpload_ProgressMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тахограф.
        /// </summary>
        public static string Sensor_Tacho_Tab_Header {
            get {
                return ResourceManager.GetString("Sensor_Tacho_Tab_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Устройство тахографа:.
        /// </summary>
        public static string Sensor_Tacho_TachoType_Label {
            get {
                return ResourceManager.GetString("Sensor_Tacho_TachoType_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось выполнить обновление. Проверьте, установлена ли карта в тахограф и попробуйте повторить операцию.
        ///Также проверьте видимость карты с помощью кнопки "Опросить карты"..
        /// </summary>
        public static string Sensor_Tacho_UpdateCardNumber_Error {
            get {
                return ResourceManager.GetString("Sensor_Tacho_UpdateCardNumber_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Операция может занять до минуты..
        /// </summary>
        public static string Sensor_Tacho_UpdateCardNumber_ProgressMessage {
            get {
                return ResourceManager.GetString("Sensor_Tacho_UpdateCardNumber_ProgressMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обновить номер карты.
        /// </summary>
        public static string Sensor_Tacho_UpdateDriverCardNumber_Button_Text {
            get {
                return ResourceManager.GetString("Sensor_Tacho_UpdateDriverCardNumber_Button_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выгрузить файл в Сервер.
        /// </summary>
        public static string Sensor_Tacho_UploadTachoDddFileToServer_Button_Text {
            get {
                return ResourceManager.GetString("Sensor_Tacho_UploadTachoDddFileToServer_Button_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для добавления значений требуется выбрать датчик..
        /// </summary>
        public static string Sensors_LLS_Omnicom_Rs485_Calibration_AddValueButton_Disabled_ToolTip {
            get {
                return ResourceManager.GetString("Sensors_LLS_Omnicom_Rs485_Calibration_AddValueButton_Disabled_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить новое значение..
        /// </summary>
        public static string Sensors_LLS_Omnicom_Rs485_Calibration_AddValueButton_Enabled_ToolTip {
            get {
                return ResourceManager.GetString("Sensors_LLS_Omnicom_Rs485_Calibration_AddValueButton_Enabled_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить.
        /// </summary>
        public static string Sensors_LLS_Omnicom_Rs485_Calibration_AddValueButton_Text {
            get {
                return ResourceManager.GetString("Sensors_LLS_Omnicom_Rs485_Calibration_AddValueButton_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Очистить таблицу.
        /// </summary>
        public static string Sensors_LLS_Omnicom_Rs485_Calibration_ClearButton_ToolTip {
            get {
                return ResourceManager.GetString("Sensors_LLS_Omnicom_Rs485_Calibration_ClearButton_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удалить.
        /// </summary>
        public static string Sensors_LLS_Omnicom_Rs485_Calibration_DeleteButton_ToolTip {
            get {
                return ResourceManager.GetString("Sensors_LLS_Omnicom_Rs485_Calibration_DeleteButton_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Таблица калибровки:.
        /// </summary>
        public static string Sensors_LLS_Omnicom_Rs485_Calibration_Description {
            get {
                return ResourceManager.GetString("Sensors_LLS_Omnicom_Rs485_Calibration_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Индекс.
        /// </summary>
        public static string Sensors_LLS_Omnicom_Rs485_Calibration_IndexColumn_Header {
            get {
                return ResourceManager.GetString("Sensors_LLS_Omnicom_Rs485_Calibration_IndexColumn_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на LLS RS485 Omnicom.
        /// </summary>
        public static string Sensors_LLS_Omnicom_Rs485_Calibration_Label {
            get {
                return ResourceManager.GetString("Sensors_LLS_Omnicom_Rs485_Calibration_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Значение.
        /// </summary>
        public static string Sensors_LLS_Omnicom_Rs485_Calibration_LevelColumn_Header {
            get {
                return ResourceManager.GetString("Sensors_LLS_Omnicom_Rs485_Calibration_LevelColumn_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на На устройстве не обнаружено ни одного датчика RS485. Пожалуйста, подключите датчик уровня и попробуйте снова..
        /// </summary>
        public static string Sensors_LLS_Omnicom_Rs485_Calibration_NoSensorsSelected_Message {
            get {
                return ResourceManager.GetString("Sensors_LLS_Omnicom_Rs485_Calibration_NoSensorsSelected_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Открыть калибровку.
        /// </summary>
        public static string Sensors_LLS_Omnicom_Rs485_Calibration_OpenButton_Text {
            get {
                return ResourceManager.GetString("Sensors_LLS_Omnicom_Rs485_Calibration_OpenButton_Text", resourceCulture);
            }
        }
    }
}
