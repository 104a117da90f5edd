using AdmConfigurator.Models.Device.Core.Adapter;

namespace AdmConfigurator.Models.Application
{
    /// <summary>
    /// Класс, хранящий настройки приложения пользователя.
    /// </summary>
    internal class UserApplicationSettings : IUserApplicationSettings
    {
        #region IUserApplicationSettings

        /// <summary>
        /// Директория с конфигурацией по умолчанию.
        /// </summary>
        public string ConfigurationDirectoryPath { get; set; }

        /// <summary>
        /// Директория со скриптами по умолчанию.
        /// </summary>
        public string ScriptDirectoryPath { get; set; }

        /// <summary>
        /// Директория с прошивками по умолчанию.
        /// </summary>
        public string FirmwareDirectoryPath { get; set; }

        /// <summary>
        /// Директория с таблицой калибровки датчиков уровня топлива по умолчанию.
        /// </summary>
        public string FuelSensorsCalibrationTablePath { get; set; }

        /// <summary>
        ///  Путь до директории для сохранения результатов сканирования CAN-шины.  
        /// </summary>
        public string CanBusScanResultDirectory { get; set; }

        /// <summary>
        /// Включено ли показывание руководства пользователя на CAN-вкладке.
        /// </summary>
        public bool IsCanBusUserManualEnabled { get; set; }

        /// <summary>
        /// Включен ли режим сотирания входа командной строки.
        /// </summary>
        public bool ShellInputEraseModeEnabled { get; set; }

        /// <summary>
        /// Вклюичены ли многострочные окна в командной строке.
        /// </summary>
        public bool ShellMuliLineInputEnabled { get; set; }

        /// <summary>
        /// Выбранная культура.
        /// </summary>
        public string SelectedCultureString { get; set; }
     
        /// <summary>
        /// Нужно ли запускать приложение в диагностическом режиме
        /// </summary>
        public bool IsDiagnosticModeEnabled { get; set; }

        /// <summary>
        /// Отладочные каналы.
        /// </summary>
        public int DebugChannels { get; set; }
        
        /// <summary>
        /// Нужно ли всплывающее сообщение с предупреждением об использовании режима управлением удаленным устройством
        /// </summary>
        public bool NeedShowDeviceModeToolTip { get; set; }

        /// <summary>
        /// Нужно ли всплывающее сообщение с описанием функциональности кнопки опроса удаленного устройства
        /// </summary>
        public bool NeedShowPollRemoteDeviceToolTip { get; set; }


        /// <summary>
        /// Было ли показано сообщение о сбросе всех всплывающих подсказок
        /// </summary>
        public bool ResetAllToolTipsMessageWasShown { get; set; }

        /// <summary>
        /// Включен ли мониторинг уровня сотового сигнала.
        /// </summary>
        public bool IsGsmSignalPollEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Включена ли анимация
        /// </summary>
        public bool? IsAnimationEnabled { get; set; }

        /// <summary>
        /// Выбирать вкладку с командной строкой при запуске приложения
        /// </summary>
        public bool IsCommandTabSelectedAtStartup { get; set; }

        /// <summary>
        /// Выбранный адаптер устройства.
        /// </summary>
        public AdapterType SelectedAdapterType { get; set; }

        /// <summary>
        /// Включен ли фильтр по списку с IMEI устройств.
        /// </summary>
        public bool IsImeiFilterEnabled { get; set; }

        /// <summary>
        /// Включен ли фильтр конца строки.
        /// </summary>
        public bool EndOfLineFilter { get; set; }

        /// <summary>
        /// Включен ли режим TrackExper.
        /// </summary>
        public bool TrackExperModeEnabled { get; set; }

        /// <summary>
        /// Сбрасывать ли установленные отладочные каналы при подключении устройства
        /// </summary>
        public bool ResetDebugChannelsOnDeviceConnection { get; set; }

        /// <summary>
        /// Включен ли автоопрос состояния удаленного устройства
        /// </summary>
        public bool IsRemoteDeviceAutoPollEnabled { get; set; }

        /// <summary>
        /// Период автоопроса состояния удаленного устройства
        /// </summary>
        public uint RemoteDeviceAutoPollIntervalSec { get; set; }

        /// <summary>
        /// Адрес сервера для дистанционной настройки / обновления  
        /// </summary>
        public string RemoteConfigurationServerAddress
        {
            get;
            set;
        }

        /// <summary>
        /// Порт сервера для дистанционной настройки / обновления 
        /// </summary>
        public int RemoteConfigurationServerPort
        {
            get;
            set;
        }

        #endregion

        #region constructors

        /// <summary>
        /// Конструкор.
        /// </summary>
        public UserApplicationSettings(string defaultDirectory)
        {
            // All five paths start at the given directory. ApplicationService.LoadUserSettings
            // uses that same directory when a stored path is empty, so both routes agree.
            // LoadUserSettings runs right after construction in Initialize and overwrites every
            // property set here, so these values stand only until then.
            ConfigurationDirectoryPath = defaultDirectory;
            ScriptDirectoryPath = defaultDirectory;
            FirmwareDirectoryPath = defaultDirectory;
            FuelSensorsCalibrationTablePath = defaultDirectory;
            CanBusScanResultDirectory = defaultDirectory;
            IsCanBusUserManualEnabled = true;
            DebugChannels = 0;
            ShellInputEraseModeEnabled = true;
            ShellMuliLineInputEnabled = false;
            // The culture string also selects the license file read by
            // ApplicationService.LoadLicenseAgreement.
            SelectedCultureString = "ru-RU";
            IsDiagnosticModeEnabled = false;
            NeedShowDeviceModeToolTip = true;
            NeedShowPollRemoteDeviceToolTip = true;
            ResetAllToolTipsMessageWasShown = false;
            IsGsmSignalPollEnabled = true;
            // Null marks animation as undecided, which is different from false. At startup,
            // ApplicationService.GetAnimationState replaces null with the result of the rendering
            // tier check.
            IsAnimationEnabled = null;
            IsCommandTabSelectedAtStartup = false;
            SelectedAdapterType = AdapterType.Usb;
            IsImeiFilterEnabled = false;
            EndOfLineFilter = false;
            TrackExperModeEnabled = false;
            ResetDebugChannelsOnDeviceConnection = true;
            IsRemoteDeviceAutoPollEnabled = false;
            // Interval in seconds, 30 by default, with auto-poll off.
            RemoteDeviceAutoPollIntervalSec = 30;
            // No remote server by default: the address is null and the port is 0.
            RemoteConfigurationServerAddress = null;
            RemoteConfigurationServerPort = 0;
        }

        #endregion
    }
}
