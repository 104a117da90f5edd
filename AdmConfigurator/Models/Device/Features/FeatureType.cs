namespace AdmConfigurator.Models.Device.Features
{
    /// <summary>
    ///     Device features list
    /// </summary>
    internal enum FeatureType
    {
        /// <summary>
        ///     Отсутствующая функция
        /// </summary>
        // ReSharper disable once InconsistentNaming
        None = 0,

        /// <summary>
        ///     Отвечает за включение режима конфигурации. Если же функция не доступна или не поддерживается, то 0x05 команда
        ///     автоматически заходит в данный режим.
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm50_0x03, HardwareRequirement.AdmP50_0x01, HardwareRequirement.Adm007_0x22, HardwareRequirement.Adm007BLE_0x22, HardwareRequirement.Adm333_0x22, HardwareRequirement.Adm333BLE_0x22, HardwareRequirement.Adm333V2_0x26, HardwareRequirement.Adm500_0x04 })]
        DeviceModeConfiguration = 1,

        /// <summary>
        ///     Отображение серии телетреков
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm50_0x00, HardwareRequirement.AdmP50_0x01 })]
        PersonalTrackerSeries,

        /// <summary>
        ///     Отображение значения качества GSM сигнала
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007_0x0C, HardwareRequirement.Adm007BLE_0x00, HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm333BLE_0x00, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01, HardwareRequirement.Adm50_0x0E, HardwareRequirement.AdmP50_0x01, HardwareRequirement.Adm100_0x46, HardwareRequirement.Adm300_0x46, HardwareRequirement.Adm700_0x43 })]
        GsmSignalLevelDisplay,

        /// <summary>
        ///     Обновление и отображение значения качества GSM сигнала
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm100_0x46, HardwareRequirement.Adm300_0x46, HardwareRequirement.Adm700_0x43 })]
        GsmSignalLevelUpdate,

        /// <summary>
        ///     Отображение серии треков
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007_0x00, HardwareRequirement.Adm007BLE_0x00, HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm333BLE_0x00, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01, HardwareRequirement.Adm100_0x00, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00 })]
        AutoTrackerSeries,

        /// <summary>
        ///     Тревожная кнопка
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00 })]
        PushToTalkButton,

        /// <summary>
        ///     Карта памяти
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00 })]
        SdCard,

        /// <summary>
        ///     Датчик вскрытия корпуса
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm700_0x00 })]
        CaseBreakingSensor,

        /// <summary>
        ///     Работа с аккумулятором
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm50_0x00, HardwareRequirement.AdmP50_0x01, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm333BLE_0x00, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00 })]
        Battery,

        /// <summary>
        ///     Индикация низкого напряжения аккумулятора
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm333BLE_0x00, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm500_0x01, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00 })]
        BatteryLowVoltageIndication,

        /// <summary>
        ///     Дополнительный порт с интерфейсом RS-485
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm100_0x00, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00 })]
        Rs485,

        /// <summary>
        ///     Может ли данное устройство работать с CAN-LOG устройствами, т.е. с ADM-100 или ADM-300?
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm100_0x4B, HardwareRequirement.Adm300_0x4B })]
        Rs485CanLog,

        /// <summary>
        ///     Может ли данное устройство работать с CAN-LOG 2.0 устройствами, т.е. с ADM-100 v.3.0 или v.3.1?
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm100_0x50, HardwareRequirement.Adm300_0x50 })]
        Rs485FullCanLogSupport,

        /// <summary>
        ///     Управление режимом CAN-LOG
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm100_0x4B, HardwareRequirement.Adm300_0x4B, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00 })]
        CanLogCommand,

        /// <summary>
        ///     Дополнительный порт с интерфейсом RS-232
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00 })]
        Rs232,

        /// <summary>
        ///     Может ли данное устройство работать с RS-232 как с единым портом ранних версий(раздельная настройка не поддержана)?
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm700_0x00 })]
        Rs232SeparatedPortConfiguration,

        /// <summary>
        ///     Интерфейс CAN-соединения
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00 })]
        CanBus,

        /// <summary>
        ///     Определяет возможность задавать начальную скорость работы устройства при подключении CAN
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm700_0x00 })]
        CanBusSpeedConfiguration,

        /// <summary>
        ///     ADM-20: Идентификатор устройства
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm100_0x42, HardwareRequirement.Adm300_0x42, HardwareRequirement.Adm700_0x32 })]
        Adm20Reader,

        /// <summary>
        ///     ADM-20: Выбор типа отправки данных на сервер
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm100_0x50, HardwareRequirement.Adm300_0x50, HardwareRequirement.Adm700_0x41 })]
        Adm20OutputMode,

        /// <summary>
        ///     Чтение основных настроек устройства, предназначенный для обеспечения быстрого прочтения начальных настроек
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007_0x00, HardwareRequirement.Adm007BLE_0x00, HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm333BLE_0x00, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm50_0x05, HardwareRequirement.AdmP50_0x01, HardwareRequirement.Adm100_0x00, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm500_0x01, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00 })]
        BaseGeneralSettings,

        /// <summary>
        ///     Enabled use of SimChip insteadOf SecondSim
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm100_0x00, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm50_0x0B })]
        SimChipInsteadOfSecondSim,

        /// <summary>
        ///     Быстрая запись конфигурации
        ///     Device must: write only defined configuration plots in defined order with filled bitfield
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm100_0x51, HardwareRequirement.Adm300_0x51, HardwareRequirement.Adm700_0x42, HardwareRequirement.Adm007_0x20, HardwareRequirement.AdmP50_0x0B, HardwareRequirement.Adm007BLE_0x20, HardwareRequirement.Adm333_0x20, HardwareRequirement.Adm333BLE_0x20, HardwareRequirement.Adm333V2_0x20 })]
        FastConfigurationWrite,

        /// <summary>
        ///     Автоматическое включения режима камера для последующего получения данных в режиме archive или realTime
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm700_0x3E })]
        CameraAutoEnable,

        /// <summary>
        ///     Серия фото прикрепляемых к событию или сообщению отосланному на сервер
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm700_0x25 })]
        CameraEventPhotoSeries,

        /// <summary>
        ///     Функция, описывающая определенные параметры работы тахографа
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm100_0x4E, HardwareRequirement.Adm300_0x4E, HardwareRequirement.Adm700_0x3A })]
        Tacho,

        /// <summary>
        ///     Включение передачи номера карт водителей для последующего отображения в едином пакете телеметрии
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm100_0x4E, HardwareRequirement.Adm300_0x4E, HardwareRequirement.Adm700_0x3B })]
        TachoCardNumberTransmit,

        /// <summary>
        ///     Включение передачи данных одометра с тахографа для последующего отображения в едином пакете телеметрии
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm100_0x4E, HardwareRequirement.Adm300_0x4E, HardwareRequirement.Adm700_0x3B })]
        TachoOdometerTransmit,

        /// <summary>
        ///     Возможность перейти на фабричные настройки
        ///     Device must: implement algorithm according to the task, preserve config memory
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007_0x00, HardwareRequirement.Adm007BLE_0x00, HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm333BLE_0x00, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01, HardwareRequirement.Adm50_0x0A, HardwareRequirement.AdmP50_0x01, HardwareRequirement.Adm100_0x00, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00 })]
        FactoryReset,

        /// <summary>
        ///     Возможность полного удаления данных память устройства
        ///     Device must: implement algorithm according to the task
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007_0x00, HardwareRequirement.Adm007BLE_0x00, HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm333BLE_0x00, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01, HardwareRequirement.Adm50_0x0A, HardwareRequirement.AdmP50_0x01, HardwareRequirement.Adm100_0x00, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00 })]
        EraseStorage,

        /// <summary>
        ///     Определяет наличие настройки источника определения координат в разделе трекерной настройки телетрека
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm50_0x0A, HardwareRequirement.AdmP50_0x01, HardwareRequirement.Adm100_0x00, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00, HardwareRequirement.Adm007_0x0D, HardwareRequirement.Adm007BLE_0x00, HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm333BLE_0x00, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01 })]
        DifferentCoordinateSource,

        /// <summary>
        ///     Определяет наличие 2 симкарт
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm50_0x0B, HardwareRequirement.AdmP50_0x01, HardwareRequirement.Adm333_0x02, HardwareRequirement.Adm333BLE_0x02, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01, HardwareRequirement.Adm100_0x00, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00 })]
        SecondSimSupport,

        /// <summary>
        ///     Определяет есть ли функция фиксации координат при отсутствии подвижки трекера
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007_0x00, HardwareRequirement.Adm007BLE_0x00, HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm333BLE_0x00, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01, HardwareRequirement.Adm50_0x0B, HardwareRequirement.AdmP50_0x01, HardwareRequirement.Adm100_0x00, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00 })]
        CoordinateFixedStatus,

        /// <summary>
        ///     Включает работу функции вывода уровня напряжения акб в процентном представлении
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm50_0x0B, HardwareRequirement.AdmP50_0x01 })]
        BatteryVoltageLevelPercent,

        /// <summary>
        ///     Определяет управление источниками определения координат модуля GPS и протокола определения местоложения через базовые
        ///     станции
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm50_0x0B, HardwareRequirement.AdmP50_0x01 })]
        PowerManagement,

        /// <summary>
        ///     Обращение к Адресным Телефонам и Исходящий Звонок
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm50_0x00, HardwareRequirement.AdmP50_0x01, HardwareRequirement.Adm100_0x00, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00 })]
        Alarm,

        /// <summary>
        ///     Parameters of security mode 23, 24 commands
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm100_0x00, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00 })]
        SecurityMode,

        /// <summary>
        ///     Defines maximum count of analog and pulse inputs
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm100_0x00, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm500_0x01, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00 })]
        PulseInputs,

        /// <summary>
        ///     Analog inputs averaging interval
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm100_0x00, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00 })]
        AnalogInputAveragingInterval,

        /// <summary>
        ///     Protocol configuration
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm100_0x00, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00, HardwareRequirement.Adm007_0x0F, HardwareRequirement.Adm007BLE_0x00, HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm333BLE_0x00, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01, HardwareRequirement.AdmP50_0x01, HardwareRequirement.Adm50_0x10 })]
        ProtocolConfiguration,

        /// <summary>
        ///     Protocol type configuration
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm100_0x00, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00, HardwareRequirement.Adm007_0x0F, HardwareRequirement.Adm007BLE_0x09, HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm333BLE_0x05, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.AdmP50_0x01, HardwareRequirement.Adm500_0x01 })]
        ProtocolTypeConfiguration,

        /// <summary>
        ///     navigationData protocol
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm100_0x00, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00, HardwareRequirement.Adm007_0x0F, HardwareRequirement.Adm007BLE_0x00, HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm333BLE_0x00, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01, HardwareRequirement.AdmP50_0x01, HardwareRequirement.Adm50_0x10 })]
        ProtocolNavigation,

        /// <summary>
        ///     fuelLevel protocol
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm100_0x00, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00, HardwareRequirement.Adm007BLE_0x00, HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm333BLE_0x00, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01, HardwareRequirement.AdmP50_0x07 })]
        ProtocolFuel,

        /// <summary>
        ///     odometer protocol
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm100_0x00, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm500_0x03, HardwareRequirement.Adm700_0x00, HardwareRequirement.Adm007_0x30, HardwareRequirement.Adm007BLE_0x30, HardwareRequirement.Adm333_0x30, HardwareRequirement.Adm333BLE_0x30, HardwareRequirement.Adm333V2_0x30 })]
        ProtocolOdometer,

        /// <summary>
        ///     CAN protocol
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm100_0x00, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00, HardwareRequirement.Adm007BLE_0x00, HardwareRequirement.Adm333_0x02, HardwareRequirement.Adm333BLE_0x00, HardwareRequirement.Adm500_0x01 })]
        [HardwareSupportEnd(new[] { HardwareRequirement.Adm007BLE_0x20, HardwareRequirement.Adm333_0x20, HardwareRequirement.Adm333BLE_0x20, HardwareRequirement.Adm500_0x01 })]
        ProtocolCAN,

        /// <summary>
        ///     analogInputs protocol
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm100_0x00, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00, HardwareRequirement.Adm007_0x0F, HardwareRequirement.Adm007BLE_0x00, HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm333BLE_0x00, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01, HardwareRequirement.AdmP50_0x06, HardwareRequirement.Adm50_0x10 })]
        ProtocolAnalogInputs,

        /// <summary>
        ///     pulseInputs protocol
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm100_0x00, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm500_0x01, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00, HardwareRequirement.Adm50_0x10 })]
        ProtocolPulseInputs,

        /// <summary>
        ///     LBS protocol
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007_0x20, HardwareRequirement.Adm007BLE_0x20, HardwareRequirement.Adm333_0x20, HardwareRequirement.Adm333BLE_0x20, HardwareRequirement.Adm333V2_0x24, HardwareRequirement.Adm500_0x01, HardwareRequirement.AdmP50_0x07 })]
        ProtocolLBS,

        /// <summary>
        ///     outputs protocol
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm100_0x00, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm007_0x20, HardwareRequirement.Adm007BLE_0x20, HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm333BLE_0x00, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00, HardwareRequirement.Adm50_0x10, HardwareRequirement.AdmP50_0x07 })]
        ProtocolOutputs,
        /// <summary>
        ///     One wire sensors protocol
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm333_0x20, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x02 })]
        ProtocolOneWire,

        /// <summary>
        ///     Protocol for piping can log messages to server
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm333_0x20, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01 })]
        ProtocolCanLog,

        /// <summary>
        ///     Protocol for sending and receiving modbus messages
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm333_0x20, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01 })]
        ProtocolModbus,

        /// <summary>
        ///     Protocol for adding custom lat lon pair to each packet
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm333_0x20, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01 })]
        ProtocolADM20,

        /// <summary>
        ///     Protocol for extra peripheral information adding to each packet
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007BLE_0x20, HardwareRequirement.Adm333BLE_0x20, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.AdmP50_0x07, HardwareRequirement.Adm500_0x01 })]
        ProtocolADM3X,

        /// <summary>
        ///     Protocol for sending device coordinates depending on selected fall back source in beacon mode
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007BLE_0x20, HardwareRequirement.Adm333BLE_0x20, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01 })]
        ProtocolBeacon,

        /// <summary>
        ///     Protocol for setup Rs485 fuel sensors
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm100_0x00, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00 })]
        [HardwareSupportEnd(new[] { HardwareRequirement.Adm333_0x20 })]
        Rs485FuelSensorConfig,

        /// <summary>
        ///     Enable fuel sensors polling
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01 })]
        FuelSensorsDisablePoll,

        /// <summary>
        ///     Fuel sensors specific new command
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007BLE_0x20, HardwareRequirement.Adm333BLE_0x20, HardwareRequirement.Adm333_0x20, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01, HardwareRequirement.AdmP50_0x07 })]
        FuelUnitedSensor,

        /// <summary>
        ///     Bluetooth support
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007_0x00, HardwareRequirement.Adm007BLE_0x00, HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm333BLE_0x00, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01, HardwareRequirement.AdmP50_0x07 })]
        Bluetooth,

        /// <summary>
        ///     Firmware changelog update
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007_0x00, HardwareRequirement.Adm007BLE_0x00, HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm333BLE_0x00, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01, HardwareRequirement.Adm50_0x00, HardwareRequirement.AdmP50_0x01, HardwareRequirement.Adm100_0x00, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm700_0x00 })]
        FirmwareChangelog,

        /// <summary>
        ///     Preconfigured datasets for "StaticConditions" group of settings, V1
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00 })]
        AccelerationStaticV1,

        /// <summary>
        ///     Preconfigured datasets for "StaticConditions" group of settings, V2
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm333_0x00, HardwareRequirement.AdmP50_0x01, HardwareRequirement.Adm333BLE_0x00, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01 })]
        AccelerationStaticV2,

        /// <summary>
        ///     Speed static settings
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007_0x00, HardwareRequirement.Adm007BLE_0x00 })]
        SpeedStatic,

        /// <summary>
        ///     Polling of discrete inputs state
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm100_0x00, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm333BLE_0x00, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00, HardwareRequirement.Adm500_0x01 })]
        DiscreteInputStatePolling,

        /// <summary>
        ///     Power voltage monitoring
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm100_0x00, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm333BLE_0x00, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00 })]
        PowerVoltageMonitoring,

        /// <summary>
        ///     External power source connected status polling
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm50_0x00, HardwareRequirement.AdmP50_0x01, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm333BLE_0x00, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00 })]
        ExternalPowerConnectedStatus,

        /// <summary>
        ///     High voltage power status
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm100_0x00, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00 })]
        HighVoltageStatus,

        /// <summary>
        ///     higher logics for gps antenna status
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm600_0x00 })]
        GpsAnthennaStatus,

        /// <summary>
        ///     Keep alive for persistent tcp connection
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007_0x00, HardwareRequirement.Adm007BLE_0x00, HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm333BLE_0x00, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01 })]
        KeepAliveMode,

        /// <summary>
        ///     Kit from Types 1-3
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm50_0x00, HardwareRequirement.AdmP50_0x01, HardwareRequirement.Adm007_0x0B, HardwareRequirement.Adm007BLE_0x20, HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm333BLE_0x04, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01 })]
        EventConfiguration,

        /// <summary>
        ///     KIT from Type 8
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm100_0x52, HardwareRequirement.Adm300_0x52, HardwareRequirement.Adm007_0x0B, HardwareRequirement.Adm007BLE_0x20, HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm333BLE_0x04, HardwareRequirement.Adm333V2_0x20 })]
        ShortEventNumbers,

        /// <summary>
        ///     Event list command V2
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007_0x20, HardwareRequirement.Adm007BLE_0x20, HardwareRequirement.Adm333_0x20, HardwareRequirement.Adm333BLE_0x20, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01, HardwareRequirement.AdmP50_0x01 })]
        EventListCommandV2,

        /// <summary>
        ///     Versions (0x01) only and (0x02) only has no periphery support
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007_0x0B, HardwareRequirement.Adm007BLE_0x00, HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm333BLE_0x00, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01, HardwareRequirement.AdmP50_0x07 })]
        [HardwareSupportEnd(new[] { HardwareRequirement.Adm007_0x20, HardwareRequirement.Adm333_0x20 })]
        BluetoothPeriphery,

        /// <summary>
        ///     Versions (0x01) only and (0x02) only has no headset support
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007_0x00, HardwareRequirement.Adm333_0x00 })]
        [HardwareSupportEnd(new[] { HardwareRequirement.Adm007_0x20, HardwareRequirement.Adm333_0x20 })]
        Headset,

        /// <summary>
        ///     Ble tags support
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007BLE_0x00, HardwareRequirement.Adm333BLE_0x00, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01, HardwareRequirement.AdmP50_0x07 })]
        BleSensor,

        /// <summary>
        ///     Ble fuel sensor support
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007BLE_0x03, HardwareRequirement.Adm333BLE_0x00, HardwareRequirement.Adm500_0x01, HardwareRequirement.AdmP50_0x07 })]
        BleFuelSensor,

        /// <summary>
        ///     Full reload serial command support
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007_0x0C, HardwareRequirement.Adm007BLE_0x00, HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm333BLE_0x00, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01, HardwareRequirement.Adm50_0x00, HardwareRequirement.AdmP50_0x01, HardwareRequirement.Adm100_0x00, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00 })]
        FullReload,

        /// <summary>
        ///     Bluetooth fast firmware update support
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007_0x00, HardwareRequirement.Adm007BLE_0x03, HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm333BLE_0x00, HardwareRequirement.Adm333V2_0x20 })]
        BluetoothFastFirmwareUpdate,

        /// <summary>
        ///     Board temperature monitoring and options
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm50_0x00, HardwareRequirement.AdmP50_0x01, HardwareRequirement.Adm007_0x20, HardwareRequirement.Adm007BLE_0x20, HardwareRequirement.Adm333_0x02, HardwareRequirement.Adm333BLE_0x02, HardwareRequirement.Adm333V2_0x20 })]
        BoardTemperatureMonitoring,

        /// <summary>
        ///     Logic control output devices
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm100_0x00, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm333BLE_0x00, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00 })]
        OutputControl,

        /// <summary>
        ///     Determines that the device supports control of config outputs by specifying a command index in 27 commands
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm500_0x01, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00 })]
        OutputCommandIndexSupport,

        /// <summary>
        ///     GNSS devices V2
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007_0x12, HardwareRequirement.Adm007BLE_0x07, HardwareRequirement.Adm333_0x02, HardwareRequirement.Adm333BLE_0x02, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.AdmP50_0x01, HardwareRequirement.Adm500_0x01 })]
        TrackV2,

        /// <summary>
        ///     BLE AUTOCATCH V2
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm333BLE_0x04, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm007BLE_0x0A, HardwareRequirement.Adm500_0x01, HardwareRequirement.AdmP50_0x07 })]
        BleAutoCatchV2,

        /// <summary>
        ///     EGTS protocol
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm100_0x00, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00, HardwareRequirement.Adm007_0x0F, HardwareRequirement.Adm007BLE_0x20, HardwareRequirement.Adm333BLE_0x20, HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01, HardwareRequirement.AdmP50_0x05 })]
        ProtocolEGTS,

        /// <summary>
        ///     EGTS protocol
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.AdmP50_0x05 })]
        ProtocolEgtsAdmP50,

        /// <summary>
        ///     M2M protocol
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007_0x13, HardwareRequirement.Adm007BLE_0x08, HardwareRequirement.Adm333_0x05, HardwareRequirement.Adm333BLE_0x05, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01 })]
        ProtocolM2M,

        /// <summary>
        ///     Wialon.IPS protocol
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm500_0x02 })]
        ProtocolWialonIps,

        /// <summary>
        ///     M2M deprecated protocol for RCS
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm100_0x00, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00 })]
        ProtocolM2MDeprecated,

        /// <summary>
        ///     Authorization Phone Number settings
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm100_0x4B, HardwareRequirement.Adm300_0x4B, HardwareRequirement.Adm700_0x3B, HardwareRequirement.Adm007_0x0A, HardwareRequirement.Adm007BLE_0x00, HardwareRequirement.Adm333_0x02, HardwareRequirement.Adm333BLE_0x02, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01, HardwareRequirement.AdmP50_0x01, HardwareRequirement.Adm50_0x13 })]
        AuthorizationPhoneNumberSettings,

        /// <summary>
        ///     Authorized phone number set without password (command 22)
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm100_0x4B, HardwareRequirement.Adm300_0x4B, HardwareRequirement.Adm700_0x3B, HardwareRequirement.Adm007_0x20, HardwareRequirement.Adm007BLE_0x20, HardwareRequirement.Adm333_0x20, HardwareRequirement.Adm333BLE_0x20, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01, HardwareRequirement.AdmP50_0x01, HardwareRequirement.Adm50_0x13 })]
        AuthorizedPhoneSetWithoutPassword,

        /// <summary>
        ///     Reduced number of AuthorizedPhoneNumbers in commands 22 and 25  from  * 16 to * 8
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007_0x00, HardwareRequirement.Adm007BLE_0x00 })]
        [HardwareSupportEnd(new[] { HardwareRequirement.Adm007_0x20, HardwareRequirement.Adm007BLE_0x20 })]
        AuthorizedPhoneNumbersReducedCount,

        /// <summary>
        ///     String password (command 25)
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007_0x00, HardwareRequirement.Adm007BLE_0x00, HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm333BLE_0x00, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.AdmP50_0x01, HardwareRequirement.Adm500_0x01 })]
        StringPassword,

        /// <summary>
        ///     Dynamic blackbox mode, can enable or disable blackbox at runtime
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007_0x20, HardwareRequirement.Adm007BLE_0x20, HardwareRequirement.Adm333_0x20, HardwareRequirement.Adm333BLE_0x20, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.AdmP50_0x01, HardwareRequirement.Adm500_0x01 })]
        DynamicBlackBox,

        /// <summary>
        ///     Dynamic black box mode with command to determination data memory size
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007_0x20, HardwareRequirement.Adm007BLE_0x20, HardwareRequirement.Adm333_0x20, HardwareRequirement.Adm333BLE_0x20, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01 })]
        DynamicBlackBoxMemSizeInfo,

        /// <summary>
        ///     SOS button disable
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm50_0x11, HardwareRequirement.AdmP50_0x01 })]
        SosButtonDisable,

        /// <summary>
        ///     Personal tracker specific settings
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm50_0x11, HardwareRequirement.AdmP50_0x01 })]
        PersonalTrackerStaticSettings,

        /// <summary>
        ///     Personal tracker Ble coordinate source
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm50_0x12 })]
        TrackerModeCoordinateSource,

        /// <summary>
        ///     GNSS always locate mode
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm50_0x13, HardwareRequirement.AdmP50_0x01 })]
        GnssAlwaysLocateMode,

        /// <summary>
        ///     MC-60 module information request support
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007_0x00, HardwareRequirement.Adm007BLE_0x00, HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm333BLE_0x00, HardwareRequirement.Adm333V2_0x20 })]
        MC60_ModuleVersionRequestSupport,

        /// <summary>
        ///     MC-60 debug logs subscribtion support
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007_0x00, HardwareRequirement.Adm007BLE_0x00, HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm333BLE_0x00, HardwareRequirement.Adm333V2_0x20 })]
        MC60_DebugLogFilter,

        /// <summary>
        ///     GSM state monitoring for BLE devices
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007_0x20, HardwareRequirement.Adm007BLE_0x20, HardwareRequirement.Adm333_0x20, HardwareRequirement.Adm333BLE_0x20, HardwareRequirement.Adm333V2_0x24, HardwareRequirement.Adm500_0x01 })]
        GsmStateMonitoring,

        /// <summary>
        ///     Enable old united firmware for MC60 based and united sim800 based firmwares
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007_0x20, HardwareRequirement.Adm007BLE_0x20, HardwareRequirement.Adm333_0x20, HardwareRequirement.Adm333BLE_0x20 })]
        MC60_OldTrackerUnitedFirmware,

        /// <summary>
        ///     Multiple servers support
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007_0x22, HardwareRequirement.Adm007BLE_0x22, HardwareRequirement.Adm333_0x22, HardwareRequirement.Adm333BLE_0x22, HardwareRequirement.Adm333V2_0x26, HardwareRequirement.Adm500_0x01 })]
        MultiServerSupport,

        /// <summary>
        ///     Beacon mode navigation settings.
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm50_0x00, HardwareRequirement.AdmP50_0x01, HardwareRequirement.Adm007_0x22, HardwareRequirement.Adm007BLE_0x22, HardwareRequirement.Adm333_0x22, HardwareRequirement.Adm333BLE_0x22, HardwareRequirement.Adm333V2_0x26, HardwareRequirement.Adm500_0x04 })]
        BeaconMode,

        /// <summary>
        ///     High voltage with battery information in power levels
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm100_0x00, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00 })]
        PowerHighVoltageStatus,

        /// <summary>
        ///     ADM-20 V2
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm333_0x25, HardwareRequirement.Adm333V2_0x29, HardwareRequirement.Adm500_0x01 })]
        Adm20V2,

        /// <summary>
        ///     One wire sensors support
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm333_0x02, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x02 })]
        OneWire,

        /// <summary>
        ///     adm20 info
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm333_0x26, HardwareRequirement.Adm333V2_0x2A, HardwareRequirement.Adm500_0x01 })]
        Adm20Info,

        /// <summary>
        ///     Extended ID adding to autocatch packets
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm333V2_0x2A, HardwareRequirement.Adm333BLE_0x26, HardwareRequirement.Adm007BLE_0x26, HardwareRequirement.Adm500_0x01 })]
        ExtendedDeviceIdInAutocatch,

        /// <summary>
        ///     Firmware update through usb vcp
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm500_0x01, HardwareRequirement.AdmP50_0x01 })]
        FirmwareUpdateThroughUsbVcp,

        /// <summary>
        ///     digital inputs state monitoring data type disable support
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm500_0x01 })]
        DigitalInputsDisableMode,

        /// <summary>
        ///     Removed pulse inputs phased and instant flow meter mode support
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm500_0x01 })]
        DigitalInputsPhasedAndInstantFlowMeterModeNotSupported,

        /// <summary>
        ///     Pulse inputs can be used with black box dynamic mode
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm500_0x01 })]
        PulseInputsWithLbsDynamicBbSupported,

        /// <summary>
        ///     Black box memory type determination
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007BLE_0x2D, HardwareRequirement.Adm007_0x2D, HardwareRequirement.Adm333BLE_0x2D, HardwareRequirement.Adm333_0x2D, HardwareRequirement.Adm333V2_0x2D, HardwareRequirement.Adm500_0x01 })]
        BlackBoxMemoryTypeDeterminationEnabled,

        /// <summary>
        ///     Personal tracker navigation settings (ADM-50 only)
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm50_0x12, HardwareRequirement.AdmP50_0x01 })]
        PersonalTrackerNavigationSettingsEnabled,

        /// <summary>
        ///     ADM-50-00 deep static mode support
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm50_0x00 })]
        DeepStaticV1Supported,

        /// <summary>
        ///     ADM-50-01 deep static mode support
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.AdmP50_0x01, HardwareRequirement.Adm007_0x24, HardwareRequirement.Adm007BLE_0x24, HardwareRequirement.Adm333_0x24, HardwareRequirement.Adm333BLE_0x24, HardwareRequirement.Adm333V2_0x28, HardwareRequirement.Adm500_0x04 })]
        DeepStaticV2Supported,

        /// <summary>
        ///     StaticSourceVersion2 is supported
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007_0x00, HardwareRequirement.AdmP50_0x01, HardwareRequirement.Adm007BLE_0x00, HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm333BLE_0x00, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01, HardwareRequirement.Adm100_0x00, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00 })]
        StaticSourceV2Supported,

        /// <summary>
        ///     Personal tracker V2 series functions
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.AdmP50_0x01 })]
        PersonalTrackerV2Series,

        /// <summary>
        ///     Multiple outputs enhancements
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm500_0x01 })]
        MultipleOutputsV2Feature,

        /// <summary>
        ///     Settings of beacon indoor navigation
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.AdmP50_0x01 })]
        BeaconIndoorNavigationFeature,

        /// <summary>
        ///     Peripheral support up to 122 protocol version
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007_0x00, HardwareRequirement.Adm007BLE_0x00, HardwareRequirement.Adm333_0x00, HardwareRequirement.Adm333BLE_0x00, HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm500_0x01, HardwareRequirement.Adm100_0x00, HardwareRequirement.Adm300_0x00, HardwareRequirement.Adm600_0x00, HardwareRequirement.Adm700_0x00, HardwareRequirement.AdmP50_0x07 })]
        TrackerPeripherySupport,

        /// <summary>
        ///     ModbusConfigure command support
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm333V2_0x20, HardwareRequirement.Adm333_0x08, HardwareRequirement.Adm500_0x01 })]
        ModbusConfigure,

        /// <summary>
        ///     ModbusResponse command and saving messages to FRAM
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm333V2_0x32, HardwareRequirement.Adm333_0x32, HardwareRequirement.Adm500_0x03 })]
        ModbusResponse,

        /// <summary>
        ///     Battery save mode feature
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.AdmP50_0x07 })]
        BatterySave,

        /// <summary>
        ///     Telematic by gsm depended hybrid mode set
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.AdmP50_0x06 })]
        FunctioningModeHybrid,

        /// <summary>
        ///     A7672 module information request support
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm500_0x01 })]
        A7672_ModuleVersionRequestSupport,

        /// <summary>
        ///     Protocol changed event reset after write passthrough command
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.AdmP50_0x09 })]
        ProtocolChangedWarning,

        /// <summary>
        /// Board temperature polling data type
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.AdmP50_0x0A })]
        BoardTemperaturePollDataV2,

        /// <summary>
        /// Eol symbol (ASCII 255) filter
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.AdmP50_0x0A })]
        DebugEndOfLineFilter,

        /// <summary>
        /// Show extension of COM changes on every configuration load
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.AdmP50_0x0A })]
        ConfigurationDifference,

        /// <summary>
        /// Show is cfd file formatting process on every load
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.AdmP50_0x0A })]
        CheckFormattingProcess,

        /// <summary>
        /// Show that probable com0 fields were changed on cfd save
        /// </summary>
        [HardwareSupportStart(new[] { HardwareRequirement.Adm007_0x31, HardwareRequirement.Adm007BLE_0x31, HardwareRequirement.Adm333_0x31, HardwareRequirement.Adm333BLE_0x31, HardwareRequirement.Adm333V2_0x31, HardwareRequirement.AdmP50_0x09 })]
        [HardwareSupportEnd(new[] { HardwareRequirement.Adm007_0x32, HardwareRequirement.Adm007BLE_0x32, HardwareRequirement.Adm333_0x32, HardwareRequirement.Adm333BLE_0x32, HardwareRequirement.Adm333V2_0x32, HardwareRequirement.AdmP50_0x0A })]
        Com0FormattingError
    }
}
