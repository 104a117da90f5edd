namespace Peldevio.Localization.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс был автоматически создан при помощи StronglyTypedResourceBuilder
    // класс с помощью таких средств, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и перезапустите ResGen
    // с параметром /str или перестройте свой проект VS.
    public partial class Resources {
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Протокол обмена с ДУТ ADM3X.
        /// </summary>
        public static string Settings_Server_Protocol_BLE_ADM3X_Label {
            get {
                return ResourceManager.GetString("Settings_Server_Protocol_BLE_ADM3X_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Протокол обмена с маяками.
        /// </summary>
        public static string Settings_Server_Protocol_BLE_Beacon_Label {
            get {
                return ResourceManager.GetString("Settings_Server_Protocol_BLE_Beacon_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Управление алгоритмами обмена данными с по шине CAN.
        /// </summary>
        public static string Settings_Server_Protocol_CAN_Label {
            get {
                return ResourceManager.GetString("Settings_Server_Protocol_CAN_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на CAN Logging.
        /// </summary>
        public static string Settings_Server_Protocol_CanLog_Label {
            get {
                return ResourceManager.GetString("Settings_Server_Protocol_CanLog_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Внимание! Устройство будет перезагружено!.
        /// </summary>
        public static string Settings_Server_Protocol_DeviceReset_Warning {
            get {
                return ResourceManager.GetString("Settings_Server_Protocol_DeviceReset_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип памяти устройства для хранения диагностики.
        /// </summary>
        public static string Settings_Server_Protocol_Diagnostic_Memory_Type_Label {
            get {
                return ResourceManager.GetString("Settings_Server_Protocol_Diagnostic_Memory_Type_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройка алгоритмов обмена с сервером.
        /// </summary>
        public static string Settings_Server_Protocol_Group_Title {
            get {
                return ResourceManager.GetString("Settings_Server_Protocol_Group_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Локальный сервер.
        /// </summary>
        public static string Settings_Server_Protocol_LBS {
            get {
                return ResourceManager.GetString("Settings_Server_Protocol_LBS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Управление протоколом обмена с ДУТ.
        /// </summary>
        public static string Settings_Server_Protocol_LLS_Label {
            get {
                return ResourceManager.GetString("Settings_Server_Protocol_LLS_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Протокол Modbus.
        /// </summary>
        public static string Settings_Server_Protocol_Modbus_Label {
            get {
                return ResourceManager.GetString("Settings_Server_Protocol_Modbus_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на UMKA NAVI. Навигатор.
        /// </summary>
        public static string Settings_Server_Protocol_Navigation_Label {
            get {
                return ResourceManager.GetString("Settings_Server_Protocol_Navigation_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Управление текущими значениями одометра.
        /// </summary>
        public static string Settings_Server_Protocol_Odometer_Label {
            get {
                return ResourceManager.GetString("Settings_Server_Protocol_Odometer_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Управление работой контроллера OneWire.
        /// </summary>
        public static string Settings_Server_Protocol_OneWire_Label {
            get {
                return ResourceManager.GetString("Settings_Server_Protocol_OneWire_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Протокол обмена с выходами Output.
        /// </summary>
        public static string Settings_Server_Protocol_Outputs_Label {
            get {
                return ResourceManager.GetString("Settings_Server_Protocol_Outputs_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Протокол обмена с импульсными входами.
        /// </summary>
        public static string Settings_Server_Protocol_PulsetInputs_Label {
            get {
                return ResourceManager.GetString("Settings_Server_Protocol_PulsetInputs_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Конфигурация устройства.
        /// </summary>
        public static string Settings_Server_Tab_Title {
            get {
                return ResourceManager.GetString("Settings_Server_Tab_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Точка доступа.
        /// </summary>
        public static string Settings_Sim_Apn_Label {
            get {
                return ResourceManager.GetString("Settings_Sim_Apn_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Имя пользователя.
        /// </summary>
        public static string Settings_Sim_Login_Label {
            get {
                return ResourceManager.GetString("Settings_Sim_Login_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Предустановки операторов.
        /// </summary>
        public static string Settings_Sim_OperatorPreset_Label {
            get {
                return ResourceManager.GetString("Settings_Sim_OperatorPreset_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пароль.
        /// </summary>
        public static string Settings_Sim_Password_Label {
            get {
                return ResourceManager.GetString("Settings_Sim_Password_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не заполнен код доступа к SIM карте.
        /// </summary>
        public static string Settings_Sim_Pin_Empty_Error_Message {
            get {
                return ResourceManager.GetString("Settings_Sim_Pin_Empty_Error_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Код доступа не задан.
        /// </summary>
        public static string Settings_Sim_Pin_Input_Watermark {
            get {
                return ResourceManager.GetString("Settings_Sim_Pin_Input_Watermark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Pin.
        /// </summary>
        public static string Settings_Sim_Pin_Label {
            get {
                return ResourceManager.GetString("Settings_Sim_Pin_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удалить код доступа.
        /// </summary>
        public static string Settings_Sim_Pin_Remove_ButtonTooltip {
            get {
                return ResourceManager.GetString("Settings_Sim_Pin_Remove_ButtonTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удалить Pin код sim карты.
        /// </summary>
        public static string Settings_Sim_Pin_Remove_DialogTitle {
            get {
                return ResourceManager.GetString("Settings_Sim_Pin_Remove_DialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось удалить код доступа к SIM карте.
        /// </summary>
        public static string Settings_Sim_Pin_Remove_Fail_Message {
            get {
                return ResourceManager.GetString("Settings_Sim_Pin_Remove_Fail_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удаление кода доступа к SIM карте.
        /// </summary>
        public static string Settings_Sim_Pin_Remove_Progress_Message {
            get {
                return ResourceManager.GetString("Settings_Sim_Pin_Remove_Progress_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Код доступа успешно удален. Теперь SIM карта не защищена кодом доступа..
        /// </summary>
        public static string Settings_Sim_Pin_Remove_Success_Message {
            get {
                return ResourceManager.GetString("Settings_Sim_Pin_Remove_Success_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удалить.
        /// </summary>
        public static string Settings_Sim_Pin_RemoveButton_Text {
            get {
                return ResourceManager.GetString("Settings_Sim_Pin_RemoveButton_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Записать код доступа в SIM карту.
        /// </summary>
        public static string Settings_Sim_Pin_Set_ButtonTooltip {
            get {
                return ResourceManager.GetString("Settings_Sim_Pin_Set_ButtonTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Установить Pin код sim карты.
        /// </summary>
        public static string Settings_Sim_Pin_Set_DialogTitle {
            get {
                return ResourceManager.GetString("Settings_Sim_Pin_Set_DialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось записать код доступа к SIM карте.
        /// </summary>
        public static string Settings_Sim_Pin_Set_Fail_Message {
            get {
                return ResourceManager.GetString("Settings_Sim_Pin_Set_Fail_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Запись кода доступа к SIM карте.
        /// </summary>
        public static string Settings_Sim_Pin_Set_Progress_Message {
            get {
                return ResourceManager.GetString("Settings_Sim_Pin_Set_Progress_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Новый код доступа успешно записан в SIM карту..
        /// </summary>
        public static string Settings_Sim_Pin_Set_Success_Message {
            get {
                return ResourceManager.GetString("Settings_Sim_Pin_Set_Success_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Записать.
        /// </summary>
        public static string Settings_Sim_Pin_SetButton_Text {
            get {
                return ResourceManager.GetString("Settings_Sim_Pin_SetButton_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Приоритет работы с SIM-картами.
        /// </summary>
        public static string Settings_Sim_Priority_GroupTitle {
            get {
                return ResourceManager.GetString("Settings_Sim_Priority_GroupTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Приоритет.
        /// </summary>
        public static string Settings_Sim_Priority_Label {
            get {
                return ResourceManager.GetString("Settings_Sim_Priority_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Чем выше приоритет, тем в приоритетнее сим карта используется устройством. Если не удается установить соединение с сервером с использованием SIM и с приоритетом Основная,
        ///используется SIM с приоритетом Резервная..
        /// </summary>
        public static string Settings_Sim_PriorityControl_ToolTip {
            get {
                return ResourceManager.GetString("Settings_Sim_PriorityControl_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Конфигурация сим карты.
        /// </summary>
        public static string Settings_Sim_Tab_Title {
            get {
                return ResourceManager.GetString("Settings_Sim_Tab_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройки конфигурации.
        /// </summary>
        public static string Settings_Tab_Title {
            get {
                return ResourceManager.GetString("Settings_Tab_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Угол..
        /// </summary>
        public static string Settings_Track_Angle_Label {
            get {
                return ResourceManager.GetString("Settings_Track_Angle_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Градусы.
        /// </summary>
        public static string Settings_Track_AngleMeasureUnits_Label {
            get {
                return ResourceManager.GetString("Settings_Track_AngleMeasureUnits_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расстояние..
        /// </summary>
        public static string Settings_Track_Distance_Label {
            get {
                return ResourceManager.GetString("Settings_Track_Distance_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Метры.
        /// </summary>
        public static string Settings_Track_DistanceMeasureUnits_Label {
            get {
                return ResourceManager.GetString("Settings_Track_DistanceMeasureUnits_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Период парковки (стоянки).
        /// </summary>
        public static string Settings_Track_DynamicPeriod_Label {
            get {
                return ResourceManager.GetString("Settings_Track_DynamicPeriod_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройка свойств фиксации передаваемых координат..
        /// </summary>
        public static string Settings_Track_Group_Title {
            get {
                return ResourceManager.GetString("Settings_Track_Group_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Мин. скорость Относительно ..
        /// </summary>
        public static string Settings_Track_MinSpeed_Label {
            get {
                return ResourceManager.GetString("Settings_Track_MinSpeed_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Изменение на км/ч.
        /// </summary>
        public static string Settings_Track_MinSpeedMeasureUnits_Label {
            get {
                return ResourceManager.GetString("Settings_Track_MinSpeedMeasureUnits_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Периодическая отправка координат на сервер.
        /// </summary>
        public static string Settings_Track_Period_Header_Title {
            get {
                return ResourceManager.GetString("Settings_Track_Period_Header_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на сек..
        /// </summary>
        public static string Settings_Track_PeriodMeasureUnits_Label {
            get {
                return ResourceManager.GetString("Settings_Track_PeriodMeasureUnits_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Изменение скорости..
        /// </summary>
        public static string Settings_Track_SpeedChange_Label {
            get {
                return ResourceManager.GetString("Settings_Track_SpeedChange_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на км/ч.
        /// </summary>
        public static string Settings_Track_SpeedChangeMeasureUnits_Label {
            get {
                return ResourceManager.GetString("Settings_Track_SpeedChangeMeasureUnits_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Данная опция при активной фиксации кординат позволит установить постоянную скорость при парковке объекта.
        /// </summary>
        public static string Settings_Track_Static_CoordinateFix_Group_InfoToolTip {
            get {
                return ResourceManager.GetString("Settings_Track_Static_CoordinateFix_Group_InfoToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Фиксация координат при остановке/парковке .
        /// </summary>
        public static string Settings_Track_Static_CoordinateFix_Group_Title {
            get {
                return ResourceManager.GetString("Settings_Track_Static_CoordinateFix_Group_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на При активном уровне сигнала данного пина передается фиксированная координата..
        /// </summary>
        public static string Settings_Track_Static_CoordinateFix_InputIndex_InfoToolTip {
            get {
                return ResourceManager.GetString("Settings_Track_Static_CoordinateFix_InputIndex_InfoToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Аналоговый вход.
        /// </summary>
        public static string Settings_Track_Static_CoordinateFix_InputIndex_Label {
            get {
                return ResourceManager.GetString("Settings_Track_Static_CoordinateFix_InputIndex_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Активный уровень сигнала входа для фиксации координат.
        /// </summary>
        public static string Settings_Track_Static_CoordinateFix_InputState_Label {
            get {
                return ResourceManager.GetString("Settings_Track_Static_CoordinateFix_InputState_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Кол-во точек детектирования вибрации в период фиксации координат.
        ///Смотри параметр ниже "Максимальное значение вибрации" 
        ///
        ///Допустимые значения:
        ///Отключена, 1, 2, 3, 5, 10, 20.
        ///
        ///Рекомендуемое значение: 3.
        ///
        ///Пояснения.
        ///Например, значение параметра равно 3. Раз в секунду в течении периода фиксации координат выполняется детектирование вибрации, в результате получаем 3 значения вибрации подряд. Если хотябы 1 значение вибрации будет превышать пороговое значение. То устройство отправит сообщение о завершении фиксации координат для возобновления движения..
        /// </summary>
        public static string Settings_Track_Static_CoordinateFix_MaxVibrationLevel_InfoToolTip {
            get {
                return ResourceManager.GetString("Settings_Track_Static_CoordinateFix_MaxVibrationLevel_InfoToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Кол-во точек детектирования вибрации в период фиксации координат.
        /// </summary>
        public static string Settings_Track_Static_CoordinateFix_MaxVibrationLevel_Label {
            get {
                return ResourceManager.GetString("Settings_Track_Static_CoordinateFix_MaxVibrationLevel_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Фиксация координат по акселерометру.
        ///
        ///Датчик акселерометра контролирует вибрацию и движение транспортного средства. Если в период фиксации координат акселерометр детектирует движение, то период фиксации завершается по событию &quot;Конец фиксации координат - изменение положения&quot;.
        ///
        ///Пояснения.
        ///Детектирование вибрации осуществляется раз в секунду. Акселерометр может быть настроен на высокую чувствительность.
        ///Параметры:
        ///- кол-во точек детектирования,
        ///- уровень вибрации,
        ///- ограничение кол-ва фиксации из за вибрации.
        ///
        ///Рекомендуемые значения этих параметров по умолчанию:
        ///- 3,
        ///-
        ///- 2..
        /// </summary>
        public static string Settings_Track_Static_CoordinateFix_Mode_Accelerometer_InfoToolTip {
            get {
                return ResourceManager.GetString("Settings_Track_Static_CoordinateFix_Mode_Accelerometer_InfoToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отключен.
        /// </summary>
        public static string Settings_Track_Static_CoordinateFix_Mode_Disabled_InfoToolTip {
            get {
                return ResourceManager.GetString("Settings_Track_Static_CoordinateFix_Mode_Disabled_InfoToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Фиксация координат принудительная.
        /// </summary>
        public static string Settings_Track_Static_CoordinateFix_Mode_Injection_InfoToolTip {
            get {
                return ResourceManager.GetString("Settings_Track_Static_CoordinateFix_Mode_Injection_InfoToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выберите свойство фиксации передаваемых координат при остановке (парковке)..
        /// </summary>
        public static string Settings_Track_Static_CoordinateFix_Mode_Label {
            get {
                return ResourceManager.GetString("Settings_Track_Static_CoordinateFix_Mode_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Фиксация координат по скорости.
        ///
        ///Датчик акселерометра контролирует скорость транспортного средства с заранее заданной точностью. В случае начала движения, период фиксации координат завершается по событию &quot;Конец фиксации координат - начало движения&quot;.
        ///
        ///Пояснения.
        ///Интервал для детектирования скорости равен 5 секундам. Поэтому время фиксации траектории будет отличаться на округление интервала в большую сторону до полных 5 секунд..
        /// </summary>
        public static string Settings_Track_Static_CoordinateFix_Mode_Speed_InfoToolTip {
            get {
                return ResourceManager.GetString("Settings_Track_Static_CoordinateFix_Mode_Speed_InfoToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Данная опция предназначена для детектирования первоначального движения, в следствии которого необходимо окончить фиксацию координат..
        /// </summary>
        public static string Settings_Track_Static_CoordinateFix_Speed_InfoToolTip {
            get {
                return ResourceManager.GetString("Settings_Track_Static_CoordinateFix_Speed_InfoToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Скорость детектирования(км/ч).
        /// </summary>
        public static string Settings_Track_Static_CoordinateFix_Speed_Label {
            get {
                return ResourceManager.GetString("Settings_Track_Static_CoordinateFix_Speed_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Периодическая отправка координат на сервер во время стоянки..
        /// </summary>
        public static string Settings_Track_StaticPeriod_Label {
            get {
                return ResourceManager.GetString("Settings_Track_StaticPeriod_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Порог ускорения.
        ///
        ///Параметр задает порог ускорения транспортного средства. Если ускорение будет выше значения параметра, то в этом случае координаты будут зафиксированы между соседними точками траектории из за установления факта торможения..
        /// </summary>
        public static string Settings_Track_V2_AccelerationParameter_Tooltip {
            get {
                return ResourceManager.GetString("Settings_Track_V2_AccelerationParameter_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Порог угла поворота.
        ///
        ///Параметр задает минимальный угол поворота ТС. Если значение угла поворота больше, чем задано параметром, то координаты поворота будут зафиксированы..
        /// </summary>
        public static string Settings_Track_V2_AngleParameter_Tooltip {
            get {
                return ResourceManager.GetString("Settings_Track_V2_AngleParameter_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Порог отклонения от траектории.
        ///
        ///Параметр задает порог отклонения от траектории движения ТС (перпендикулярно линии его траектории). Если расстояние от предыдущей точки (или отрезка между контрольными точками) больше чем задано параметром, то в траекторию будет встроена текущая точка.
        ///
        ///Пояснения.
        ///На этот параметр оказывает существенное влияние детализация траектории. Равно как и засорение телеметрии шумом от антенны. При вычислениях перпендикуляра от траектории координаты корректируются (минимизируются такие шумы, если они привели к искажению траектории).
        ///
        ///Рекомендации по настройке этого параметра: при возникновении необходимости разобраться. Так что тут не поможет практическо..
        /// </summary>
        public static string Settings_Track_V2_CrosstrackParameter_Label {
            get {
                return ResourceManager.GetString("Settings_Track_V2_CrosstrackParameter_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку подсказки для порога отклонения от траектории.
        /// </summary>
        public static string Settings_Track_V2_CrosstrackParameter_Tooltip {
            get {
                return ResourceManager.GetString("Settings_Track_V2_CrosstrackParameter_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для того чтобы вернуть режим работы в нормальное состояние нажмите на кнопку &quot;Вернуться к пресетам&quot;.
        /// </summary>
        public static string Settings_Track_V2_CustomSettingsPresetInfo_Label {
            get {
                return ResourceManager.GetString("Settings_Track_V2_CustomSettingsPresetInfo_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Уровень детализации траектории.
        /// </summary>
        public static string Settings_Track_V2_DetailDegree_Label {
            get {
                return ResourceManager.GetString("Settings_Track_V2_DetailDegree_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку подсказки для уровня детализации траектории.
        /// </summary>
        public static string Settings_Track_V2_DetailDegree_Tooltip {
            get {
                return ResourceManager.GetString("Settings_Track_V2_DetailDegree_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбор уровня детализации позволяет увеличить/уменьшить количество навигационных точек отправленных устройством по таким параметрам как угол, расстояние, мин. скорость, ускорение и перпендикуляр от траектории на сервер..
        /// </summary>
        public static string Settings_Track_V2_DistanceParameter_Tooltip {
            get {
                return ResourceManager.GetString("Settings_Track_V2_DistanceParameter_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расширенные настройки.
        /// </summary>
        public static string Settings_Track_V2_ExpertSettings_Header {
            get {
                return ResourceManager.GetString("Settings_Track_V2_ExpertSettings_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбор настроек обмена данными по заранее заданному режиму работы устройства.
        /// </summary>
        public static string Settings_Track_V2_ExpertSettings_Tooltip {
            get {
                return ResourceManager.GetString("Settings_Track_V2_ExpertSettings_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Высокая скоростьная (100+ км/ч).
        /// </summary>
        public static string Settings_Track_V2_FastMoveMode_Header {
            get {
                return ResourceManager.GetString("Settings_Track_V2_FastMoveMode_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Средняя скоростьная ( 1 &lt;= X &lt; 100 км/ч).
        /// </summary>
        public static string Settings_Track_V2_MediumMoveMode_Header {
            get {
                return ResourceManager.GetString("Settings_Track_V2_MediumMoveMode_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Порог минимальной скорости для фиксации координат в след. точке траектории.
        /// </summary>
        public static string Settings_Track_V2_MinSpeedParameter_Tooltip {
            get {
                return ResourceManager.GetString("Settings_Track_V2_MinSpeedParameter_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбор режимов работы устройства.
        /// </summary>
        public static string Settings_Track_V2_SimpleSettings_Header {
            get {
                return ResourceManager.GetString("Settings_Track_V2_SimpleSettings_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Низкоскоростной (пешеход, остановка).
        /// </summary>
        public static string Settings_Track_V2_SlowMoveMode_Header {
            get {
                return ResourceManager.GetString("Settings_Track_V2_SlowMoveMode_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вернуться к пресетам.
        /// </summary>
        public static string Settings_Track_V2_SwitchToPresets_ButtonText {
            get {
                return ResourceManager.GetString("Settings_Track_V2_SwitchToPresets_ButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройка режимов работы.
        /// </summary>
        public static string Settings_TrackTab_Title {
            get {
                return ResourceManager.GetString("Settings_TrackTab_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Sim1ChipImage {
            get {
                object obj = ResourceManager.GetObject("Sim1ChipImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тревога сработала.
        /// </summary>
        public static string StatusBar_AlarmStateIcon_Active_ToolTip {
            get {
                return ResourceManager.GetString("StatusBar_AlarmStateIcon_Active_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тревога не активна.
        /// </summary>
        public static string StatusBar_AlarmStateIcon_Inactive_ToolTip {
            get {
                return ResourceManager.GetString("StatusBar_AlarmStateIcon_Inactive_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Низкое напряжение питания.
        /// </summary>
        public static string StatusBar_BatteryVoltageIcon_Low_ToolTip {
            get {
                return ResourceManager.GetString("StatusBar_BatteryVoltageIcon_Low_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Батарея подключена и заряжена.
        /// </summary>
        public static string StatusBar_BatteryVoltageIcon_Normal_ToolTip {
            get {
                return ResourceManager.GetString("StatusBar_BatteryVoltageIcon_Normal_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Форматирование накопителя черного ящика. Это автоматическая процедура..
        /// </summary>
        public static string StatusBar_BlackBoxFormatting_Tooltip {
            get {
                return ResourceManager.GetString("StatusBar_BlackBoxFormatting_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Корпус был вскрыт.
        /// </summary>
        public static string StatusBar_CaseStateIcon_Broken_ToolTip {
            get {
                return ResourceManager.GetString("StatusBar_CaseStateIcon_Broken_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Корпус в порядке.
        /// </summary>
        public static string StatusBar_CaseStateIcon_NotBroken_ToolTip {
            get {
                return ResourceManager.GetString("StatusBar_CaseStateIcon_NotBroken_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Фиксация координат не активна.
        /// </summary>
        public static string StatusBar_CoordinatesFixed_Disabled_ToolTip {
            get {
                return ResourceManager.GetString("StatusBar_CoordinatesFixed_Disabled_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Координаты фиксированы по движению или вибрации..
        /// </summary>
        public static string StatusBar_CoordinatesFixed_Enabled_ToolTip {
            get {
                return ResourceManager.GetString("StatusBar_CoordinatesFixed_Enabled_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отключить устройство от приложения.
        /// </summary>
        public static string StatusBar_DisconnectDeviceFromApplication_ToolTip {
            get {
                return ResourceManager.GetString("StatusBar_DisconnectDeviceFromApplication_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Внешнее питание подключено.
        /// </summary>
        public static string StatusBar_ExternalPowerIcon_Connected_ToolTip {
            get {
                return ResourceManager.GetString("StatusBar_ExternalPowerIcon_Connected_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Внешнее питание не подключено.
        /// </summary>
        public static string StatusBar_ExternalPowerIcon_Disconnected_ToolTip {
            get {
                return ResourceManager.GetString("StatusBar_ExternalPowerIcon_Disconnected_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Антенна GPS/ГЛОНАСС не подключена или неисправна.
        /// </summary>
        public static string StatusBar_GpsAnthennaIcon_Break_ToolTip {
            get {
                return ResourceManager.GetString("StatusBar_GpsAnthennaIcon_Break_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Короткое замыкание антенны GPS/ГЛОНАСС.
        /// </summary>
        public static string StatusBar_GpsAnthennaIcon_ShortCircuit_ToolTip {
            get {
                return ResourceManager.GetString("StatusBar_GpsAnthennaIcon_ShortCircuit_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Антенна GPS/ГЛОНАСС подключена.
        /// </summary>
        public static string StatusBar_GpsAnthennaIcon_Working_ToolTip {
            get {
                return ResourceManager.GetString("StatusBar_GpsAnthennaIcon_Working_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Руководство пользователя.
        /// </summary>
        public static string StatusBar_HelpButton_TooTip {
            get {
                return ResourceManager.GetString("StatusBar_HelpButton_TooTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Напряжение питания за порогом.
        /// </summary>
        public static string StatusBar_HighPowerVoltageIcon_Alarm_ToolTip {
            get {
                return ResourceManager.GetString("StatusBar_HighPowerVoltageIcon_Alarm_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Напряжение питания в норме.
        /// </summary>
        public static string StatusBar_HighPowerVoltageIcon_Normal_ToolTip {
            get {
                return ResourceManager.GetString("StatusBar_HighPowerVoltageIcon_Normal_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Краткая информация об устройстве.
        /// </summary>
        public static string StatusBar_InformationButton_TooTip {
            get {
                return ResourceManager.GetString("StatusBar_InformationButton_TooTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Навигационные данные не валидны.
        /// </summary>
        public static string StatusBar_NaviCoordinatesStateIcon_Invalid_ToolTip {
            get {
                return ResourceManager.GetString("StatusBar_NaviCoordinatesStateIcon_Invalid_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Навигационные данные есть и валидны.
        /// </summary>
        public static string StatusBar_NaviCoordinatesStateIcon_Valid_ToolTip {
            get {
                return ResourceManager.GetString("StatusBar_NaviCoordinatesStateIcon_Valid_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Открыть настройки.
        /// </summary>
        public static string StatusBar_OpenApplicationSettingsButton_ToolTip {
            get {
                return ResourceManager.GetString("StatusBar_OpenApplicationSettingsButton_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Чтение информации.
        /// </summary>
        public static string StatusBar_PollRemoteDeviceButton_BaloonTooltip_Header {
            get {
                return ResourceManager.GetString("StatusBar_PollRemoteDeviceButton_BaloonTooltip_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дождитесь окончания процесса.
        /// </summary>
        public static string StatusBar_PollRemoteDeviceButton_BaloonTooltip_Text {
            get {
                return ResourceManager.GetString("StatusBar_PollRemoteDeviceButton_BaloonTooltip_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Push to Talk не активна.
        /// </summary>
        public static string StatusBar_PushToTalkStateIcon_Disabled_ToolTip {
            get {
                return ResourceManager.GetString("StatusBar_PushToTalkStateIcon_Disabled_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Push to Talk активна.
        /// </summary>
        public static string StatusBar_PushToTalkStateIcon_Enabled_ToolTip {
            get {
                return ResourceManager.GetString("StatusBar_PushToTalkStateIcon_Enabled_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Буфер карты памяти SD не подключен или неисправен..
        /// </summary>
        public static string StatusBar_SdRecordStateIcon_Disabled_ToolTip {
            get {
                return ResourceManager.GetString("StatusBar_SdRecordStateIcon_Disabled_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Буфер карта памяти SD подключена..
        /// </summary>
        public static string StatusBar_SdRecordStateIcon_Enabled_ToolTip {
            get {
                return ResourceManager.GetString("StatusBar_SdRecordStateIcon_Enabled_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Режим блокировки не активен.
        /// </summary>
        public static string StatusBar_SecurityModeIcon_Disabled_ToolTip {
            get {
                return ResourceManager.GetString("StatusBar_SecurityModeIcon_Disabled_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Режим блокировки активен.
        /// </summary>
        public static string StatusBar_SecurityModeIcon_Enabled_ToolTip {
            get {
                return ResourceManager.GetString("StatusBar_SecurityModeIcon_Enabled_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обратная связь.
        /// </summary>
        public static string StatusBar_SendFeedbackButton_TooTip {
            get {
                return ResourceManager.GetString("StatusBar_SendFeedbackButton_TooTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Устройство подключено по серверу.
        /// </summary>
        public static string StatusBar_ServerConnectionIcon_Connected_ToolTip {
            get {
                return ResourceManager.GetString("StatusBar_ServerConnectionIcon_Connected_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Устройство не подключено по серверу.
        /// </summary>
        public static string StatusBar_ServerConnectionIcon_Disconnected_ToolTip {
            get {
                return ResourceManager.GetString("StatusBar_ServerConnectionIcon_Disconnected_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Устройство не настроено для подключения по серверу.
        /// </summary>
        public static string StatusBar_ServerConnectionIcon_NotConfigured_ToolTip {
            get {
                return ResourceManager.GetString("StatusBar_ServerConnectionIcon_NotConfigured_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на История версий.
        /// </summary>
        public static string StatusDeviceFirmware_ChangeLog_Button_Text {
            get {
                return ResourceManager.GetString("StatusDeviceFirmware_ChangeLog_Button_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Просмотр истории версий прошивки для подключенного устройства.
        /// </summary>
        public static string StatusDeviceFirmware_ChangeLog_Button_ToolTip {
            get {
                return ResourceManager.GetString("StatusDeviceFirmware_ChangeLog_Button_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на прошивка.
        /// </summary>
        public static string StatusDeviceFirmwareLabel {
            get {
                return ResourceManager.GetString("StatusDeviceFirmwareLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на устройство.
        /// </summary>
        public static string StatusDeviceNameLabel {
            get {
                return ResourceManager.GetString("StatusDeviceNameLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ГЛОНАСС.
        /// </summary>
        public static string StatusGlonassSatelitesCountLabel {
            get {
                return ResourceManager.GetString("StatusGlonassSatelitesCountLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на GPS.
        /// </summary>
        public static string StatusGpsSatellitesCountLabel {
            get {
                return ResourceManager.GetString("StatusGpsSatellitesCountLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на GSM.
        /// </summary>
        public static string StatusGsmSignalLabel {
            get {
                return ResourceManager.GetString("StatusGsmSignalLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Модуль GSM не зарегистрирован в сети.
        /// </summary>
        public static string StatusGsmSignalNoRegistartionToolTip {
            get {
                return ResourceManager.GetString("StatusGsmSignalNoRegistartionToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Уровень сигнала GSM модуля.
        /// </summary>
        public static string StatusGsmSignalToolTip {
            get {
                return ResourceManager.GetString("StatusGsmSignalToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка получения информации о файле с сервера. Ресурс недоступен или неверная ссылка на загрузку. Пожалуйста, обратитесь в тех.поддержку..
        /// </summary>
        public static string Update_ActualFirmware_Error_Label {
            get {
                return ResourceManager.GetString("Update_ActualFirmware_Error_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Внимание! Перед обновлением прошивки рекомендуется перезагрузить устройство..
        /// </summary>
        public static string Update_ActualFirmware_Hint {
            get {
                return ResourceManager.GetString("Update_ActualFirmware_Hint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Копируется файл прошивки в устройство....
        /// </summary>
        public static string Update_ActualFirmware_Status_CopyFileToDevice {
            get {
                return ResourceManager.GetString("Update_ActualFirmware_Status_CopyFileToDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подготовка к обновлению....
        /// </summary>
        public static string Update_ActualFirmware_Status_DevicePreparing {
            get {
                return ResourceManager.GetString("Update_ActualFirmware_Status_DevicePreparing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Загрузка происходит, что может занять некоторое время....
        /// </summary>
        public static string Update_ActualFirmware_Status_Downloading {
            get {
                return ResourceManager.GetString("Update_ActualFirmware_Status_Downloading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Статус загрузки:.
        /// </summary>
        public static string Update_ActualFirmware_Status_Label {
            get {
                return ResourceManager.GetString("Update_ActualFirmware_Status_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Актуальная прошивка.
        /// </summary>
        public static string Update_ActualFirmware_Title {
            get {
                return ResourceManager.GetString("Update_ActualFirmware_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обновление ADM-P50 завершено..
        /// </summary>
        public static string Update_AdmP50_UpdateCompleted_Title {
            get {
                return ResourceManager.GetString("Update_AdmP50_UpdateCompleted_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обновление выполнено успешно!.
        /// </summary>
        public static string Update_BluetoothDevice_Success_Label {
            get {
                return ResourceManager.GetString("Update_BluetoothDevice_Success_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обновление прошивки через Bluetooth - перепрошивка только полного образа!.
        /// </summary>
        public static string Update_BluetoothDevicePowerOff_Warning_Message {
            get {
                return ResourceManager.GetString("Update_BluetoothDevicePowerOff_Warning_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Истекло время ожидания состояния BootloaderMode PrepareFlashing!.
        /// </summary>
        public static string Update_Firmware_BluetoothPrepareTimeoutExpired_Message {
            get {
                return ResourceManager.GetString("Update_Firmware_BluetoothPrepareTimeoutExpired_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Перейти к процессу обновления прошивки..
        /// </summary>
        public static string Update_Firmware_Continue_Button_ToolTip {
            get {
                return ResourceManager.GetString("Update_Firmware_Continue_Button_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Продолжить.
        /// </summary>
        public static string Update_Firmware_Continue_ButtonText {
            get {
                return ResourceManager.GetString("Update_Firmware_Continue_ButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка при копировании файла!.
        /// </summary>
        public static string Update_Firmware_CopyFileError_Message {
            get {
                return ResourceManager.GetString("Update_Firmware_CopyFileError_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка загрузки прошивки!.
        /// </summary>
        public static string Update_Firmware_DownloadingFirmwareError_Message {
            get {
                return ResourceManager.GetString("Update_Firmware_DownloadingFirmwareError_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Истекло время ожидания выполнения перезапуска устройства!.
        /// </summary>
        public static string Update_Firmware_RebootStartTimeoutExpired_Message {
            get {
                return ResourceManager.GetString("Update_Firmware_RebootStartTimeoutExpired_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ожидание пустого пакета через USB истекло!.
        /// </summary>
        public static string Update_Firmware_RestartTimeoutExpired_Message {
            get {
                return ResourceManager.GetString("Update_Firmware_RestartTimeoutExpired_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Истекло время ожидания монтирования диска устройства на ПК!.
        /// </summary>
        public static string Update_Firmware_UsbMountTimeoutExpired_Message {
            get {
                return ResourceManager.GetString("Update_Firmware_UsbMountTimeoutExpired_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Устройство переведено в режим перепрошивки.
        ///
        ///Перейдите в приложение &quot;Диспетчер задач&quot; и рядом с приложением ADM находится USB устройство. Дальнейшие действия обновления прошивки попробуйте сделать кнопкой ниже. Если ничего не получится перетащите прошивку .bin на диск VIRTSD в устройстве под именем &quot;HEX&quot;..
        /// </summary>
        public static string Update_FlashModeDeviceFound_Message {
            get {
                return ResourceManager.GetString("Update_FlashModeDeviceFound_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Работа с прошивкой.
        /// </summary>
        public static string Update_SelectedFirmware_Bluetooth_Title {
            get {
                return ResourceManager.GetString("Update_SelectedFirmware_Bluetooth_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для выбора прошивки перетащите файл в поле ниже или нажмите кнопку &quot;Выбрать файл с прошивкой&quot;..
        /// </summary>
        public static string Update_SelectedFirmware_DragAndDrop_Hint {
            get {
                return ResourceManager.GetString("Update_SelectedFirmware_DragAndDrop_Hint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Файл с прошивкой ADM-P50 имеет формат .bin. Выбранный файл не соответствует требованиям..
        /// </summary>
        public static string Update_SelectedFirmware_IncorrectFileFormat_DialogMessage {
            get {
                return ResourceManager.GetString("Update_SelectedFirmware_IncorrectFileFormat_DialogMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неверный формат файла.
        /// </summary>
        public static string Update_SelectedFirmware_IncorrectFileFormat_DialogTitle {
            get {
                return ResourceManager.GetString("Update_SelectedFirmware_IncorrectFileFormat_DialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбрать файл с прошивкой.
        /// </summary>
        public static string Update_SelectedFirmware_OpenFirmwareFile_ButtonText {
            get {
                return ResourceManager.GetString("Update_SelectedFirmware_OpenFirmwareFile_ButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выберите файл с прошивкой.
        /// </summary>
        public static string Update_SelectedFirmware_Status_SelectFile {
            get {
                return ResourceManager.GetString("Update_SelectedFirmware_Status_SelectFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Работа с прошивкой.
        /// </summary>
        public static string Update_SelectedFirmware_Usb_Title {
            get {
                return ResourceManager.GetString("Update_SelectedFirmware_Usb_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обновление выполнено успешно!.
        /// </summary>
        public static string Update_UsbDevice_Success_Label {
            get {
                return ResourceManager.GetString("Update_UsbDevice_Success_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обновление прошивки через USB происходит без отключения питания. Подключите USB и обновите прошивку..
        /// </summary>
        public static string Update_UsbDevicePowerOff_Warning_Message {
            get {
                return ResourceManager.GetString("Update_UsbDevicePowerOff_Warning_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Включить адаптер BLE для обновления прошивки устройства по беспроводному интерфейсу..
        /// </summary>
        public static string UsbDeviceWaiting_BluetoothAdapter_Active_ButtonTooltip {
            get {
                return ResourceManager.GetString("UsbDeviceWaiting_BluetoothAdapter_Active_ButtonTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выключить адаптер BLE..
        /// </summary>
        public static string UsbDeviceWaiting_BluetoothAdapter_Inactive_ButtonTooltip {
            get {
                return ResourceManager.GetString("UsbDeviceWaiting_BluetoothAdapter_Inactive_ButtonTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на  В режиме инициализации адаптер BLE доступен для подключения 1 час. В течении этого времени произвести подключение к устройству для обновления прошивки Bluetooth. Если устройство уже было подключено к компьютеру и адаптер BLE неисправен, то при включении адаптера случится повторное определение устройства..
        /// </summary>
        public static string UsbDeviceWaiting_BluetoothAdapterInitialization_Recommendation_1 {
            get {
                return ResourceManager.GetString("UsbDeviceWaiting_BluetoothAdapterInitialization_Recommendation_1", resourceCulture);
            }
        }
    }
}
