/*
 * Drives the screen shown while the application waits for a device. The user picks a USB,
 * Bluetooth or remote-server connection; the SelectedAdapterType setter restarts discovery in the
 * device service, and ConnectionAttemptStatusChanged events become the status and error texts the
 * view binds to. On DeviceConnected, OnDeviceConnected runs an asynchronous chain: identification,
 * authorization, configuration reading or debug-mode setup, firmware check and timer start, then
 * it sends DeviceIsPreparedForWork and hides the waiting view. The IsConnected flag is set by the
 * Success status and cleared by OnDeviceDisconnected, and it is re-checked after every await so a
 * disconnect midway ends the chain. Saved user settings arrive through the Messenger and release
 * an AutoResetEvent that OnAdaptersInitialized waits on before choosing the first adapter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using AdmConfigurator.Controls.DeviceVisibility;
using AdmConfigurator.Models.Application;
using AdmConfigurator.Models.Application.Service;
using AdmConfigurator.Models.Authorization.Service;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Device.Commands.Core;
using ICommand = System.Windows.Input.ICommand;
using AdmConfigurator.Models.Device.Core;
using AdmConfigurator.Models.Device.Core.Adapter;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.Models.Update.Firmware;
using AdmConfigurator.MVVM.Dialogs;
using AdmConfigurator.ViewModels.PostConnectionWarning;
using AdmConfigurator.ViewModels.Timers;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Peldevio.Localization.Properties;
using NLog;
using System.Threading.Tasks;

namespace AdmConfigurator.ViewModels
{
    /// <summary>
    /// Класс, отвечающий за отображение окна ожидания подключения устройства
    /// </summary>
    class UsbDeviceWaitingViewModel : ViewModelBase, IProgressReporter
    {
        #region Поля

        /// <summary>
        /// Логгер, основной
        /// </summary>
        readonly Logger _applicationLogger = LogManager.GetLogger("ApplicationLogger");

        /// <summary>
        /// Логгер, записывающий события отправки команд
        /// </summary>
        readonly Logger _commandLogger = LogManager.GetLogger("CommandLogger");

        /// <summary>
        /// Логгер, записывающий ошибки
        /// </summary>
        readonly Logger _errorLogger = LogManager.GetLogger("ErrorLogger");

        /// <summary>
        /// Логгер, используемый в режиме отладки
        /// </summary>
        readonly Logger _debugModedLogger = LogManager.GetLogger("DebugModeLogger");

        /// <summary>
        /// Логгер, используемый в режиме отладки и записывающий события отправки команд в сыром виде
        /// </summary>
        readonly Logger _debugModeRawLogger = LogManager.GetLogger("DebugModeRawLogger");

        /// <summary>
        /// Логгер, для событий подключения и связи
        /// </summary>
        readonly Logger _connectionLogger = LogManager.GetLogger("ApplicationLogger");

        /// <summary>
        /// Задержка обновления сообщения статуса (результирующего)
        /// </summary>
        private const int DeviceReadyMessageShowingDelayMilliseconds = 500;

        /// <summary>
        /// Задержка перед обновлением сообщения статуса после чтения конфигурации из устройства
        /// </summary>
        private const int PostConfigurationReadDelayMilliseconds = 500;

        /// <summary>
        /// Таймаут ожидания загрузки настроек пользовательского приложения при подключении устройства
        /// </summary>
        private const int UserSettingsLoadingWaitTimeoutMilliseconds = 5000;

        /// <summary>
        /// Максимальное число попыток идентификации устройства при подключении через сервер удаленной конфигурации
        /// </summary>
        private const int RemoteConfigIdentificationMaxTryCount = 3;

        /// <summary>
        /// Максимальное число попыток идентификации устройства при подключении по Usb/bluetooth
        /// </summary>
        private const int UsbAndBluetoothIdentificationMaxTryCount = 3;

        /// <summary>
        /// Регулярное выражение для проверки корректности заданного пользователем IMEI устройства
        /// </summary>
        private static readonly Regex RemoteDeviceImeiValidationRegex = new Regex(@"^\d{15}$");

        private static readonly Regex RemoteDevicePasswordValidationRegex = new Regex(@"^\d{0,8}$");

        /// <summary>
        /// The localized texts below are read from Resources once, when the type is first
        /// initialized, and every instance reuses those same strings afterwards.
        /// </summary>
        private static readonly string UsbDeviceWaitingMessage = Resources.UsbDeviceWaiting_DeviceWaiting_Message;

        private static readonly string UsbDeviceConnectionStartMessage = Resources.UsbDeviceWaiting_DeviceConnectionStart_Message;

        private static readonly string UsbDeviceSuccessfullyConnectedMessage = Resources.UsbDeviceWaiting_DeviceSuccessfulyConnected_Message;

        private static readonly string UsdDeviceIdentificationInProcessMessage = Resources.UsbDeviceWaiting_DeviceIdentificationInProcess_Message;

        /// <summary>
        /// This is a composite format string with one placeholder. OnConnectionAttemptStatusChanged
        /// fills it with the one-based authorization attempt number.
        /// </summary>
        private static readonly string BluetoothDeviceWaiting_Authorization_Message = Resources.BluetoothDeviceWaiting_Authorization_Message;

        private static readonly string BluetoothDeviceWaiting_ReAuthorizationPrepare_Message = Resources.BluetoothDeviceWaiting_ReAuthorizationPrepare_Message;

        /// <summary>
        /// This is a composite format string with one placeholder. OnConnectionAttemptStatusChanged
        /// fills it with the one-based connection attempt number.
        /// </summary>
        private static readonly string BluetoothDeviceWaiting_ConnectionTry_Message = Resources.BluetoothDeviceWaiting_ConnectionTry_Message;

        private static readonly string RemoteConfigurationWaitMessage = Resources.RemoteConfiguration_Header;

        private static readonly string RemoteConfigurationServerConnectWaitMesage = Resources.RemoteConfiguration_ServerConnectionWait_Message;

        private static readonly string DeviceReadyMessage = Resources.UsbDeviceWaiting_DeviceReady_Message;

        private static readonly string ReadingDeviceStatusMessage = Resources.UsbDeviceWaiting_ReadingDeviceStatus_Message;

        private static readonly string ReadingConfigurationMessage = Resources.UsbDeviceWaiting_ReadingConfiguration_Message;

        private static readonly string DeviceIsNotRespondingStatus = Resources.UsbDeviceWaiting_DeviceNotRespondingStatus_Message;

        private static readonly string ReconnectPowerRecommendation = Resources.UsbDeviceWaiting_ReconnectPower_Recommendation_Message;

        private static readonly string BluetoothAdapterIsNotExistsOrSupported = Resources.UsbDeviceWaiting_BluetoothAdapterInitialization_Warining;

        /// <summary>
        /// ConstructConnectionErrorMessage joins this base text with one space to the
        /// adapter-specific text that follows, for example the USB one.
        /// </summary>
        private static readonly string ConnectionErrorMessageBase = Resources.UsbDeviceWaiting_Connecion_ErrorMessageBase;

        private static readonly string UsbConnectionErrorMessage = Resources.UsbDeviceWaiting_UsbConnecion_ErrorMessage;

        private static readonly string BluetoothConnectionErrorMessage = Resources.UsbDeviceWaiting_BluetoothConnecion_ErrorMessage;

        private static readonly string RemoteConnectionErrorMessage = Resources.RemoteConfiguration_ServerReconnect_ErrorMessage;

        private static readonly string SelectedAdapterTypeMessage = Resources.UsbDeviceWaiting_SelectAdapterType_Message;

        /// <summary>
        /// Пауза между подключением к серверу удаленной конфигурации и первой командой
        /// </summary>
        private static readonly int DelayBetweenRemoteConnectionStartAndFirstCommandMs = 1000;

        /// <summary>
        /// Static field initializers run in textual order. ReconnectPowerRecommendation, declared
        /// above, is therefore already set when CreateNotRespondingErrorMessage reads it here.
        /// Moving these two fields above it would format a null second line.
        /// </summary>
        private static readonly string DeviceIsNotResponding_InitializationErrorMessage =
            CreateNotRespondingErrorMessage(Resources.UsbDeviceWaiting_DeviceNotResponding_InitializationError_Message);

        private static readonly string DeviceIsNotResponding_PollingErrorMessage =
            CreateNotRespondingErrorMessage(Resources.UsbDeviceWaiting_DeviceNotResponding_PollingError_Message);

        /// <summary>
        /// Built once from two resource lines joined by CRLF.
        /// ShowBluetoothAdapterInitializationWarning puts it into ErrorMessage.
        /// </summary>
        private static readonly string BluetoothAdapterInitializationRecommendation = CreateBluetoothAdapterInitializationRecommendation();

        /// <summary>
        /// Сервис устройства
        /// </summary>
        private readonly IDeviceService _deviceService;

        /// <summary>
        /// Сервис конфигурации
        /// </summary>
        private readonly IConfigurationService _configurationService;

        /// <summary>
        /// Сервис авторизации
        /// </summary>
        private readonly IAuthorizationService _authorizationService;

        /// <summary>
        /// Средство отображения MetroDialog
        /// </summary>
        private readonly IMetroDialogManager _metroDialogManager;

        /// <summary>
        /// Механизм обновления прошивки устройства
        /// </summary>
        private readonly IFirmwareUpdater _firmwareUpdater;
        
        /// <summary>
        /// Таймер, обновляющий IMEI устройства
        /// </summary>
        private readonly IUserInterfaceTimer _imeiTimer;

        /// <summary>
        /// Таймер обновления пользовательского интерфейса
        /// </summary>
        private readonly IUserInterfaceTimer _uiUpdater;

        /// <summary>
        /// Сервис управления условной видимостью элементов ПИ
        /// </summary>
        private readonly IConditionalVisibilityService _conditionalVisibilityService;

        /// <summary>
        /// Событие о том, что пользовательские настройки приложения были загружены
        /// </summary>
        private readonly AutoResetEvent _userApplicationSettingsLoadedEvent;

        /// <summary>
        /// Флаг того, что инициирована процедура обновления прошивки
        /// </summary>
        private bool _isUpdatingFirmwareUsb;

        /// <summary>
        /// Признак того, что включен режим отладки
        /// </summary>
        private bool _isDebugModeEnabled;

        /// <summary>
        /// Флаг того, что адаптер блютус инициализирован
        /// </summary>
        private bool _isBluetoothAdapterInitialized;

        /// <summary>
        /// Тип адаптера читаемый из пользовательских настроек
        /// </summary>
        private AdapterType _userSettingsSelectedAdapterType;

        /// <summary>
        /// Флаг, выбранного IMEI фильтра для bluetooth из пользовательских настроек
        /// </summary>
        private bool _userSettingsIsImeiFilterEnabled;

        /// <summary>
        /// Признак автоматического опроса устройства
        /// </summary>
        private bool _userRemoteDeviceAutoPollEnabled;

        /// <summary>
        /// Сбрасывать отладочные каналы устройства при подключении
        /// </summary>
        private readonly bool _resetDebugChannelsOnDeviceConnection;

        /// <summary>
        /// Адрес сервера удаленной конфигурации
        /// </summary>
        private readonly string _remoteConfigurationServerAddress;

        /// <summary>
        /// Порт сервера удаленной конфигурации
        /// </summary>
        private readonly int _remoteConfigurationServerPort;

        /// <summary>
        /// Флаг того, что пользователь ввёл корректные параметры подключения устройства через сервер удаленной конфигурации
        /// </summary>
        private bool _areRemoteConParamsValid;

        /// <summary>
        /// IsAdmP50InBootloaderMode looks for this value as a substring of the model name the
        /// device reports. The match is ordinal, so it is case-sensitive.
        /// </summary>
        private const string Adm50PBootloaderModeModelName = @"ADM P50 BTLD";

        #endregion

        #region Свойства

        private bool _issWaitingForDevice;
        /// <summary>
        /// When true, the waiting view stays up. OnDeviceConnected clears it once the device is
        /// ready or is in bootloader mode. Disconnects, polling failures, caught exceptions and the
        /// UsbDeviceWaitingStateChanged message set it again.
        /// </summary>
        public bool IsWaitingForDevice
        {
            get { return _issWaitingForDevice; }
            set
            {
                // Every setter in this region returns early on an unchanged value. This suppresses
                // redundant PropertyChanged notifications, and for the three adapter flags it also
                // ends the mutual recursion between their setters.
                if (value == _issWaitingForDevice)
                {
                    return;
                }

                _issWaitingForDevice = value;
                RaisePropertyChanged("IsWaitingForDevice");
            }
        }

        private UserMessageType _messageType;

        /// <summary>
        /// The severity of the current message. Its values come from UserMessageType: NoProblem,
        /// Warning or Error.
        /// </summary>
        public UserMessageType MessageType
        {
            get { return _messageType; }
            set
            {
                if (_messageType == value)
                {
                    return;
                }

                _messageType = value;
                RaisePropertyChanged("MessageType");
            }
        }

        private string _errorMessage;

        /// <summary>
        /// The detailed explanation or recommendation that goes with an error or warning status.
        /// ResetWaitingViewState leaves it untouched and only resets MessageType.
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                if (_errorMessage == value)
                {
                    return;
                }

                _errorMessage = value;
                RaisePropertyChanged("ErrorMessage");
            }
        }

        /// <summary>
        /// Set to true only by the Success connection status and set to false by
        /// OnDeviceDisconnected. OnDeviceConnected reads it after each await to detect that the
        /// device went away.
        /// </summary>
        private bool _isConnected;

        /// <summary>
        /// Признак того, что usb-устройство подключено
        /// </summary>
        public bool IsConnected
        {
            get { return _isConnected; }
            set
            {
                if (_isConnected == value)
                {
                    return;
                }

                _isConnected = value;
                RaisePropertyChanged("IsConnected");
            }
        }

        private bool _isPreparingDeviceToWork;

        /// <summary>
        /// True while OnDeviceConnected is working. Its finally block clears the flag on every
        /// path. The SelectedAdapterType setter reads it to decide whether a new adapter choice
        /// counts as the start of initialization.
        /// </summary>
        public bool IsPreparingDeviceToWork
        {
            get { return _isPreparingDeviceToWork; }
            set
            {
                if (_isPreparingDeviceToWork == value)
                {
                    return;
                }

                _isPreparingDeviceToWork = value;
                RaisePropertyChanged("IsPreparingDeviceToWork");
            }
        }

        private string _deviceStatusMessage;

        /// <summary>
        /// Поле для хранения ключа строки статуса устройства
        /// </summary>
        public string DeviceStatusMessage
        {
            // Holds the already localized status text, not a resource key. Many handlers here
            // overwrite it, and the last assignment wins.
            get { return _deviceStatusMessage; }
            set
            {
                if (_deviceStatusMessage == value)
                {
                    return;
                }

                _deviceStatusMessage = value;
                RaisePropertyChanged("DeviceStatusMessage");
            }
        }

        private bool _isConfigurationLoading;

        /// <summary>
        /// Признак того, что конфигурация загружается
        /// </summary>
        public bool IsConfigurationLoading
        {
            get { return _isConfigurationLoading; }
            set
            {
                if (value == _isConfigurationLoading)
                {
                    return;
                }

                _isConfigurationLoading = value;
                RaisePropertyChanged("IsConfigurationLoading");
            }
        }

        private double _configurationLoadingProgressValue;

        /// <summary>
        /// Текущее значение прогресса загрузки конфигурации
        /// </summary>
        public double ConfigurationLoadingProgressValue
        {
            get { return _configurationLoadingProgressValue; }
            set
            {
                // Exact double comparison. A repeated identical progress value raises no
                // notification, so the progress bar only hears about real changes.
                if (value.Equals(_configurationLoadingProgressValue))
                {
                    return;
                }

                _configurationLoadingProgressValue = value;
                RaisePropertyChanged("ConfigurationLoadingProgressValue");
            }
        }

        private bool _isUsbAdapterSelected;

        /// <summary>
        /// Признак того, что в качестве адаптера выбран usb
        /// </summary>
        public bool IsUsbAdapterSelected
        {
            get { return _isUsbAdapterSelected; }
            set
            {
                if (value == _isUsbAdapterSelected)
                {
                    return;
                }

                // The field is stored and the notification raised before the other flags are
                // cleared, so two flags are briefly true together. Setting this flag to false has
                // no further effect.
                _isUsbAdapterSelected = value;
                RaisePropertyChanged("IsUsbAdapterSelected");
                // Trace for a user click: this flag becomes true, the other two flags become
                // false, then SelectedAdapterType becomes Usb. That setter's Usb case assigns true
                // here again, which returns at the equality check.
                if (_isUsbAdapterSelected)
                {
                    IsBluetoothAdapterSelected = false;
                    IsRemoteConfigurationSelected = false;

                    SelectedAdapterType = AdapterType.Usb;
                }
            }
        }

        private bool _isBluetoothAdapterSelected;

        /// <summary>
        /// Признак того, что в качестве адаптера выбран bluetooth
        /// </summary>
        public bool IsBluetoothAdapterSelected
        {
            get { return _isBluetoothAdapterSelected; }
            set
            {
                if (value == _isBluetoothAdapterSelected)
                {
                    return;
                }

                // Mirrors IsUsbAdapterSelected. Only a true value clears the other two flags and
                // pushes AdapterType.Bluetooth into SelectedAdapterType.
                _isBluetoothAdapterSelected = value;
                RaisePropertyChanged("IsBluetoothAdapterSelected");
                if (_isBluetoothAdapterSelected)
                {
                    IsUsbAdapterSelected = false;
                    IsRemoteConfigurationSelected = false;

                    SelectedAdapterType = AdapterType.Bluetooth;
                }
            }
        }

        private bool _isRemoteConfigurationSelected;

        /// <summary>
        /// Признак того, что в качестве адаптера выбран сервер удаленной конфигурации
        /// </summary>
        public bool IsRemoteConfigurationSelected
        {
            get { return _isRemoteConfigurationSelected; }
            set
            {
                if (value == _isRemoteConfigurationSelected)
                {
                    return;
                }

                // Mirrors the other two flags. Only a true value clears them and selects
                // AdapterType.Remote.
                _isRemoteConfigurationSelected = value;
                RaisePropertyChanged("IsRemoteConfigurationSelected");
                if (_isRemoteConfigurationSelected)
                {
                    IsUsbAdapterSelected = false;
                    IsBluetoothAdapterSelected = false;
                    
                    SelectedAdapterType = AdapterType.Remote;
                }
            }
        }

        /// <summary>
        /// Bound to whether the USB option can be chosen. The SelectedAdapterType setter turns it
        /// off while USB is the current choice and on otherwise.
        /// </summary>
        private bool _canSelectUsbAdapter;

        /// <summary>
        /// Возможность выбора адаптера usb
        /// </summary>
        public bool CanSelectUsbAdapter
        {
            get { return _canSelectUsbAdapter; }
            set
            {
                if (value == _canSelectUsbAdapter)
                {
                    return;
                }

                _canSelectUsbAdapter = value;
                RaisePropertyChanged("CanSelectUsbAdapter");
            }
        }

        private bool _canSelectBluetoothAdapter;

        /// <summary>
        /// Возможность выбора адаптера bluetooth
        /// </summary>
        public bool CanSelectBluetoothAdapter
        {
            get { return _canSelectBluetoothAdapter; }
            set
            {
                if (value == _canSelectBluetoothAdapter)
                {
                    return;
                }

                _canSelectBluetoothAdapter = value;
                RaisePropertyChanged("CanSelectBluetoothAdapter");
            }
        }

        private bool _canSelectRemoteConfiguration;

        /// <summary>
        /// Возможность подключения к серверу удалённой конфигурации
        /// </summary>
        public bool CanSelectRemoteConfiguration
        {
            get { return _canSelectRemoteConfiguration; }
            set
            {
                if (value == _canSelectRemoteConfiguration)
                {
                    return;
                }

                _canSelectRemoteConfiguration = value;
                RaisePropertyChanged("CanSelectRemoteConfiguration");
            }
        }

        /// <summary>
        /// The central selection state. The three Is…Selected flags and the three CanSelect… flags
        /// are all derived from it in the setter below.
        /// </summary>
        private AdapterType _selectedAdapterType;

        /// <summary>
        /// Выбранный в пользовательском интерфейсе тип адаптера
        /// Может иметь значения: usb, bluetooth, удаленная конфигурация, не выбрано
        /// </summary>
        public AdapterType SelectedAdapterType
        {
            get { return _selectedAdapterType; }
            set
            {
                if (value == _selectedAdapterType)
                {
                    return;
                }
                // Если был запущен цикл опроса, то его надо обязательно остановить
                _connectionLogger.Debug($"DEV_WAIT. Selected adapter changed. Current:{value}, " +
                                    $"Prev:{_selectedAdapterType}");

                // A disconnect is requested only when switching from one real adapter to another.
                // Leaving NotSelected at startup does not disconnect, and neither does returning
                // to NotSelected. In that second case the NotSelected branch only stops discovery.
                bool isPrevAdapterSelected = _selectedAdapterType != AdapterType.NotSelected;
                bool isNewAdapterSelected = value != AdapterType.NotSelected;
                // остановим обнаружение, только если стал выбран какой-то адаптер
                if (isPrevAdapterSelected && isNewAdapterSelected)
                {
                    _deviceService.RequestDeviceDisconnect(false);
                }

                _selectedAdapterType = value;
                // This is computed after the new value is stored. It is true when no device is
                // being prepared and the Bluetooth adapter was not reported as initialized,
                // whichever adapter is chosen.
                RaisePropertyChanged("SelectedAdapterType");

                // если выбран новый адаптер, то устройство еще не инициализировано, надо показать пользователю сообщение
                bool isDeviceInitializationStarts = !IsPreparingDeviceToWork && !_isBluetoothAdapterInitialized;

                switch (_selectedAdapterType)
                {
                    // Resets the screen to the choice state. All three options become selectable
                    // and all flags false. Setting the flags to false does not feed back into this
                    // setter.
                    case AdapterType.NotSelected:
                        CanSelectUsbAdapter = true;
                        CanSelectBluetoothAdapter = true;
                        CanSelectRemoteConfiguration = true;

                        IsBluetoothAdapterSelected = false;
                        IsUsbAdapterSelected = false;
                        IsRemoteConfigurationSelected = false;

                        DeviceStatusMessage = SelectedAdapterTypeMessage;

                        _deviceService.StopDiscovery();
                        break;
                    case AdapterType.Usb:
                        IsUsbAdapterSelected = true;
                        CanSelectUsbAdapter = false;
                        CanSelectBluetoothAdapter = true;
                        CanSelectRemoteConfiguration = true;

                        // сбросим состояние, если включено видимое перечитывание и была ошибка
                        if (isDeviceInitializationStarts || !isPrevAdapterSelected)
                        {
                            ResetWaitingViewState();
                        }
                        DeviceStatusMessage = UsbDeviceWaitingMessage;

                        // Discovery is stopped before it is started for the new type, so the loop
                        // for the previous adapter does not keep running next to the new one.
                        _deviceService.StopDiscovery();
                        _deviceService.StartDiscovery(AdapterType.Usb);
                        break;
                    case AdapterType.Bluetooth:
                        IsBluetoothAdapterSelected = true;
                        CanSelectBluetoothAdapter = false;
                        CanSelectUsbAdapter = true;
                        CanSelectRemoteConfiguration = true;

                        // When no preparation is running and the Bluetooth adapter is unavailable,
                        // the warning fills MessageType and ErrorMessage. The status line
                        // assignment just below then replaces the warning's status text with the
                        // waiting text.
                        if (isDeviceInitializationStarts)
                        {
                            ShowBluetoothAdapterInitializationWarning();
                        }
                        else if (!isPrevAdapterSelected)
                        {
                            ResetWaitingViewState();
                        }
                        DeviceStatusMessage = UsbDeviceWaitingMessage;

                        _deviceService.StopDiscovery();
                        _deviceService.StartDiscovery(AdapterType.Bluetooth);
                        break;
                    // No discovery is started for Remote. A connection begins only when the user
                    // triggers StartOrStopRemoteConnectionCommand, so the start button is enabled
                    // and any session flag is cleared here.
                    case AdapterType.Remote:
                        IsRemoteConfigurationSelected = true;
                        IsRemoteConfigurationInProcess = false;
                        CanStartOrStopRemoteConnection = true;

                        CanSelectRemoteConfiguration = false;
                        CanSelectBluetoothAdapter = true;
                        CanSelectUsbAdapter = true;
                        
                        DeviceStatusMessage = RemoteConfigurationWaitMessage;

                        _deviceService.StopDiscovery();

                        break;
                    default:
                        // An AdapterType value outside the four handled ones throws. The message
                        // is not sent in that case.
                        throw new ArgumentOutOfRangeException(string.Format("Неизвестный тип адаптера: {0}", _selectedAdapterType));
                }

                // Sent after all derived flags and messages are updated, so receivers see a
                // consistent state. The token is "SelectedAdapterTypeChanged".
                Messenger.Default.Send(SelectedAdapterType, "SelectedAdapterTypeChanged");
            }
        }

        private bool _isBluetoothImeiFilteringEnabled;

        public bool IsBluetoothImeiFilteringEnabled
        {
            get { return _isBluetoothImeiFilteringEnabled; }
            set
            {
                if (value == _isBluetoothImeiFilteringEnabled)
                {
                    return;
                }

                // The new value is pushed into the device service right away.
                // OnAdaptersInitialized sets it from saved settings, and
                // OnUserApplicationSettingsSaving writes it back.
                _isBluetoothImeiFilteringEnabled = value;
                RaisePropertyChanged("IsBluetoothImeiFilteringEnabled");

                // The guard covers any set made before the service field is assigned. In that case
                // only the local value changes.
                if (_deviceService != null)
                {
                    _deviceService.SetImeiFilterState(_isBluetoothImeiFilteringEnabled);
                }
            }
        }

        private string _deviceNameImeiPart;

        public string DeviceNameImeiPart
        {
            get { return _deviceNameImeiPart; }
            set
            {
                if (value == _deviceNameImeiPart)
                {
                    return;
                }

                // Each change is forwarded to the device service's name filter, again guarded
                // against a missing service.
                _deviceNameImeiPart = value;
                RaisePropertyChanged("DeviceNameImeiPart");

                if (_deviceService != null)
                {
                    _deviceService.SetDeviceNameImeiPart(_deviceNameImeiPart);
                }
            }
        }

        private string _remoteDeviceImei;

        /// <summary>
        /// IMEI устройства, конфигурацию которого необходимо прочитать и/или записать через сервер удаленной конфигурации
        /// </summary>
        public string RemoteDeviceImei
        {
            get { return _remoteDeviceImei; }
            set
            {
                // Surrounding whitespace is removed before comparing and storing. For example, "
                // 123 " is stored as "123", and null stays null. The indexer validates the trimmed
                // value.
                value = value?.Trim();

                if (value == _remoteDeviceImei)
                {
                    return;
                }

                _remoteDeviceImei = value;
                RaisePropertyChanged("RemoteDeviceImei");
            }
        }

        private string _remoteDevicePassword;

        public string RemoteDevicePassword
        {
            get { return _remoteDevicePassword; }
            set
            {
                // Unlike the other setters, this one has no equality check. Every assignment
                // raises PropertyChanged, which also re-runs the password validation in the
                // indexer.
                _remoteDevicePassword = value;
                RaisePropertyChanged("RemoteDevicePassword");
            }
        }

        private bool _isRemoteConfigurationInProcess;

        /// <summary>
        /// Признак того, что в данный момент происходит удаленная конфигурация устройства
        /// </summary>
        public bool IsRemoteConfigurationInProcess
        {
            // True from the moment the user starts a remote session until Success, a remote error
            // or a user stop clears it. ProcessRemoteConnectionError shows an error only while
            // this is set.
            get { return _isRemoteConfigurationInProcess; }
            set
            {
                if (value == _isRemoteConfigurationInProcess)
                {
                    return;
                }

                _isRemoteConfigurationInProcess = value;
                RaisePropertyChanged("IsRemoteConfigurationInProcess");
            }
        }

        private bool _canStartOrStopRemoteConnection;

        /// <summary>
        /// Доступность кнопки включения/выключения процесса конфигурирования через сервер удаленной конфигурации
        /// </summary>
        public bool CanStartOrStopRemoteConnection
        {
            // Disabled only for the short span of StartOrStopRemoteDeviceConnection. While it is
            // false, the indexer validates the remote IMEI and password instead of returning the
            // base result.
            get { return _canStartOrStopRemoteConnection; }
            set
            {
                if (value == _canStartOrStopRemoteConnection)
                {
                    return;
                }

                _canStartOrStopRemoteConnection = value;
                RaisePropertyChanged("CanStartOrStopRemoteConnection");
            }
        }

        private bool _isRemoteConfigServerIdentifying;

        /// <summary>
        /// Recomputed after every connection status event. It is true only while the last status
        /// was RemoteServerIdentification.
        /// </summary>
        public bool IsRemoteConfigServerIdentifying
        {
            get { return _isRemoteConfigServerIdentifying; }
            set
            {
                if (value == _isRemoteConfigServerIdentifying)
                {
                    return;
                }

                _isRemoteConfigServerIdentifying = value;
                RaisePropertyChanged("IsRemoteConfigServerIdentifying");
            }
        }
        #endregion

        #region Команды

        private ICommand _continueWorkCommand;
        private ICommand _startOrStopRemoteConnectionCommand;

        public ICommand ContinueWorkCommand
        {
            // Created on first access and cached. The view therefore always gets the same
            // RelayCommand instance, which has no CanExecute condition.
            get { return _continueWorkCommand ?? (_continueWorkCommand = new RelayCommand(ContinueWork)); }
        }

        public ICommand StartOrStopRemoteConnectionCommand
        {
            get { return _startOrStopRemoteConnectionCommand ?? (_startOrStopRemoteConnectionCommand = new RelayCommand(StartOrStopRemoteDeviceConnection)); }
        }

        #endregion

        #region Конструктор

        /// <summary>
        /// Every dependency comes from the caller. _deviceService is assigned before the event
        /// subscriptions and before the SelectedAdapterType setter below, which may call into it.
        /// </summary>
        public UsbDeviceWaitingViewModel(IDeviceService deviceService,
                                         IConfigurationService configurationService,
                                         IAuthorizationService authorizationService,
                                         IMetroDialogManager metroDialogManager,
                                         IFirmwareUpdater firmwareUpdater,
                                         IUserInterfaceTimer imeiTimer,
                                         IUserInterfaceTimer uiUpdater,
                                         IConditionalVisibilityService conditionalVisibilityService,
                                         IApplicationService applicationService)
        {
            _configurationService = configurationService;
            _authorizationService = authorizationService;
            _firmwareUpdater = firmwareUpdater;
            _imeiTimer = imeiTimer;
            _uiUpdater = uiUpdater;
            _conditionalVisibilityService = conditionalVisibilityService;
            _metroDialogManager = metroDialogManager;
            _deviceService = deviceService;

            // These four handlers are removed again in CleanUp. Without that, the device service
            // would keep this instance alive and keep calling it.
            _deviceService.AdaptersInitialized += OnAdaptersInitialized;
            _deviceService.ConnectionAttemptStatusChanged += OnConnectionAttemptStatusChanged;
            _deviceService.DeviceConnected += OnDeviceConnected;
            _deviceService.DeviceDisconnected += OnDeviceDisconnected;

            _isUpdatingFirmwareUsb = false;

            IsWaitingForDevice = true;
            IsPreparingDeviceToWork = false;
            IsConnected = false;
            IsConfigurationLoading = false;
            ConfigurationLoadingProgressValue = 0.0;
            IsRemoteConfigurationInProcess = false;
            CanStartOrStopRemoteConnection = true;
            // Starts unsignaled. OnUserApplicationSettingsLoading signals it, and the one wait in
            // OnAdaptersInitialized consumes the signal.
            _userApplicationSettingsLoadedEvent = new AutoResetEvent(false);
            _userSettingsSelectedAdapterType = AdapterType.NotSelected;
            SelectedAdapterType = AdapterType.NotSelected;
            // These three settings are read only once, here. Later changes to the server address,
            // port or debug-channel reset do not reach this instance.
            _resetDebugChannelsOnDeviceConnection = applicationService.UserApplicationSettings.ResetDebugChannelsOnDeviceConnection;
            _remoteConfigurationServerAddress = applicationService.UserApplicationSettings.RemoteConfigurationServerAddress;
            _remoteConfigurationServerPort = applicationService.UserApplicationSettings.RemoteConfigurationServerPort;
            IsRemoteConfigServerIdentifying = false;

            ResetWaitingViewState();

            // Each Messenger registration below pairs a string token with a handler. Payloads are
            // ignored where the lambda discards them.
            Messenger.Default.Register<object>(this, "UpdatingFirmwareToSelected", o => OnUpdatingFirmwareToSelected());
            Messenger.Default.Register<object>(this, "UpdateFirmwareToActualByUsb", o => OnUpdateFirmwareToActualByUsb());
            Messenger.Default.Register<object>(this, "DeviceIsNotRespondingToPolling", o => OnDeviceIsNotRespondingToPolling());
            Messenger.Default.Register<bool>(this, "DebugModeStateSwitched", OnDebugModeSwitched);
            Messenger.Default.Register<bool>(this, "UsbDeviceWaitingStateChanged", OnUsbDeviceWaitingStateChanged);
            Messenger.Default.Register<object>(this, "DeviceIsDisconnectedFromApplication", o => OnDeviceIsDisconnectedFromApplication());

            // The true argument asks Messenger to also deliver messages whose runtime type derives
            // from or implements IUserApplicationSettings, not only the exact type.
            Messenger.Default.Register<IUserApplicationSettings>(this, "UserApplicationSettingsLoading", true, OnUserApplicationSettingsLoading);
            Messenger.Default.Register<IUserApplicationSettings>(this, "UserApplicationSettingsSaving", true, OnUserApplicationSettingsSaving);
            // Only the remote auto-poll flag is updated live. OnDeviceConnected reads it when
            // deciding whether to start periodic polling.
            Messenger.Default.Register<bool>
                        (this,
                         "RemoteDeviceAutoPollEnabledSettingChanged",
                         newVal => _userRemoteDeviceAutoPollEnabled = newVal);
        }
        #endregion

        #region Методы

        /// <summary>
        /// Removes exactly the four device-service subscriptions made in the constructor, after the
        /// base cleanup.
        /// </summary>
        public override void CleanUp()
        {
            base.CleanUp();

            _deviceService.AdaptersInitialized -= OnAdaptersInitialized;
            _deviceService.ConnectionAttemptStatusChanged -= OnConnectionAttemptStatusChanged;
            _deviceService.DeviceConnected -= OnDeviceConnected;
            _deviceService.DeviceDisconnected -= OnDeviceDisconnected;
        }

        /// <summary>
        /// Обработчик события о том, что адаптеры были инициализированы
        /// </summary>
        /// <param name="sender">объект, отправивший событие</param>
        /// <param name="adaptersInitializedEventArgs"> параметры события инициализации адаптеров</param>
        private async void OnAdaptersInitialized(object sender, AdaptersInitializedEventArgs adaptersInitializedEventArgs)
        {
            // The dictionary indexer throws KeyNotFoundException if the event carries no Bluetooth
            // entry. This async void method has no handler for that.
            Dictionary<AdapterType, bool> adapterInitializationStates = adaptersInitializedEventArgs.AdapterInitializationStates;

            _isBluetoothAdapterInitialized = adapterInitializationStates[AdapterType.Bluetooth];
            
            // Дождемся загрузки пользовательских настроек
            await _userApplicationSettingsLoadedEvent.WaitOneAsync(UserSettingsLoadingWaitTimeoutMilliseconds);

            IsBluetoothImeiFilteringEnabled = _userSettingsIsImeiFilterEnabled;
            // A saved NotSelected, or no saved settings at all, falls back to USB. A saved
            // Bluetooth or Remote choice is restored as is.
            SelectedAdapterType = _userSettingsSelectedAdapterType == AdapterType.NotSelected
                                  ? AdapterType.Usb
                                  : _userSettingsSelectedAdapterType;
        }

        private bool IsAdmP50InBootloaderMode(DeviceIdentificationData _deviceIdentificationData)
        {
            // Throws NullReferenceException if the device reports no model name. OnDeviceConnected
            // catches that through its outer catch.
            return _deviceIdentificationData.ModelName.Contains(Adm50PBootloaderModeModelName);
        }

        /// <summary>
        /// Обработчик подключения устройства
        /// </summary>
        private async void OnDeviceConnected(object sender, EventArgs eventArgs)
        {
            // This is async void, so nothing awaits it. Every await below can interleave with
            // OnDeviceDisconnected, which is why IsConnected is checked again after each step. An
            // early return still runs the finally block.
            _connectionLogger.Debug("OnDeviceConnected. Start handler");
            IsWaitingForDevice = true;
            // The firmware-update flag set by the two messages below is cleared here, when a
            // device connects. From now on the mode the device reports decides how the session
            // goes.
            _isUpdatingFirmwareUsb = false;

            try
            {
                IsPreparingDeviceToWork = true;

                // пауза нужна, чтобы синхронизация была. на сервере короткий таймаут между подключением и первой командой
                if (_deviceService.IsRemoteConfiguration)
                {
                    await Task.Delay(DelayBetweenRemoteConnectionStartAndFirstCommandMs);
                }

                // сбросим отладочные каналы, если требуется
                if (_resetDebugChannelsOnDeviceConnection)
                {
                    await _deviceService.ResetDebugChannels();
                }

                // IsConnected is set by the Success status in OnConnectionAttemptStatusChanged. If
                // it is false here, the device dropped during the delay or the debug-channel
                // reset, and preparation stops silently.
                if (!IsConnected)
                {
                    _connectionLogger.Debug("OnDeviceConnected. Interrupt #1");
                    return;
                }

                DeviceStatusMessage = UsdDeviceIdentificationInProcessMessage;
                DeviceIdentificationData deviceIdentificationData = await IdentifyDeviceAsync();

                if (!IsConnected)
                {
                    _connectionLogger.Debug("OnDeviceConnected. Interrupt #1.1");
                    return;
                }

                // All identification attempts returned null. The error is shown and the device
                // service is asked to disconnect, passing true here and false in the user-driven
                // disconnects elsewhere.
                if (deviceIdentificationData == null)
                {
                    string message = "Не удалось идентифицироать устройство";
                    _applicationLogger.Info(message);
                    _commandLogger.Info(message);

                    IsPreparingDeviceToWork = false;
                    DeviceStatusMessage = DeviceIsNotRespondingStatus;
                    ErrorMessage = DeviceIsNotResponding_InitializationErrorMessage;
                    MessageType = UserMessageType.Error;

                    _deviceService.RequestDeviceDisconnect(true);
                    return;
                }

                if (!IsConnected)
                {
                    _connectionLogger.Debug("OnDeviceConnected. Interrupt #2");
                    return;
                }

                // The identification is stored in the device service and the feature map is
                // initialized from it before anything else reads features. Command timeouts are
                // set next, and only then is the identification broadcast.
                DeviceIdentification deviceIdentification = new DeviceIdentification(deviceIdentificationData.DeviceType,
                                                                                      deviceIdentificationData.FirmwareVersion);
                _deviceService.DeviceIdentification = deviceIdentification;
                _deviceService.FullModelName = deviceIdentificationData.ModelName;

                IFeatureMap featureMap = _deviceService.GetFeatureMap();
                featureMap.Initialize(deviceIdentificationData);
                SetCommandPostExecutionTimeoutsEnabled(featureMap);
                Messenger.Default.Send(deviceIdentificationData, @"DeviceIdentificationUpdated");

                // если устройство в режиме загрузчика, то проводить авторизацию смысла нет, сразу ошибка
                if (IsAdmP50InBootloaderMode(deviceIdentificationData))
                {
                    IsWaitingForDevice = false;

                    // Это признак того, что будет произведена отправка bin-файла и, возможно,
                    // восстановление puf-файла, поэтому необходимо
                    // предотвратить автоматическую загрузку конфигурации из устройства
                    OnUpdatingFirmwareToSelected();

                    return;
                }

                bool isAuthorized;

                // Local connections try authorization with the password "0". Remote sessions count
                // as authorized and remember the password the user typed, normalized by the device
                // service.
                if (!_deviceService.IsRemoteConfiguration)
                {
                    isAuthorized = await _authorizationService.AuthorizeAsync("0", null);
                }
                else
                {
                    isAuthorized = true;
                    _authorizationService.LastSuccessPassword = DeviceService.NormailizeAdmDevicePassword(RemoteDevicePassword);
                }

                if (!IsConnected)
                {
                    _connectionLogger.Debug("OnDeviceConnected. Interrupt #3");
                    return;
                }

                if (isAuthorized)
                {
                    // The second argument is true only for a remote session whose stored password
                    // differs from "0".
                    _authorizationService.NotifyAuthorizationStatusChanged(true,
                                                                           _deviceService.IsRemoteConfiguration &&
                                                                           _authorizationService.LastSuccessPassword != "0");

                    string minorDeviceFirmwareVersion = await _deviceService.GetDeviceMinorVersionAsync();
                    // Convert.ToUInt32 turns a null string into 0. A non-numeric version string
                    // throws FormatException, which ends the whole preparation in the outer catch
                    // with the waiting view kept visible.
                    deviceIdentification.SetDeviceMinorFirmwareVersion(Convert.ToUInt32(minorDeviceFirmwareVersion));

                    // для устройств, имеющих информацию о мажорной прошике модуля
                    if (featureMap.HasFeature(FeatureType.MC60_ModuleVersionRequestSupport))
                    {
                        await _deviceService.GetMC60ModuleVersion();
                    }

                    // для устройств, имеющих информацию о мажорной прошике модуля
                    if (featureMap.HasFeature(FeatureType.A7672_ModuleVersionRequestSupport))
                    {
                        await _deviceService.GetA7672ModuleVersion();
                    }

                    if (!IsConnected)
                    {
                        _connectionLogger.Debug("OnDeviceConnected. Interrupt #4");
                        return;
                    }

                    // In debug mode the configuration is not read. The IMEI is fetched and logged,
                    // and the device is switched into debug mode instead.
                    if (_isDebugModeEnabled)
                    {
                        await PrepareWorkSessionForEnabledDebugMode(deviceIdentification);
                        if (!IsConnected)
                        {
                            _connectionLogger.Debug("OnDeviceConnected. Interrupt #8");
                            return;
                        }
                    }
                    else
                    {
                        DeviceStatusMessage = ReadingConfigurationMessage;
                        ResetConfigurationLoadingProgress();
                        IsConfigurationLoading = true;

                        // ReadConfigurationSafe reports failure as false instead of throwing. A
                        // failed read still continues to the firmware check and polling, and only
                        // adds a post-connection warning.
                        bool isConfigurationRead = await ReadConfigurationSafe();

                        if (!IsConnected)
                        {
                            _connectionLogger.Debug("OnDeviceConnected. Interrupt #5");
                            return;
                        }

                        // Authorization-dependent visibility is updated only after a successful
                        // read.
                        if (isConfigurationRead)
                        {
                            _conditionalVisibilityService.UpdateVisibilityStrategy(featureMap,
                                                                                   true,
                                                                                   VisibilityConditionType.Authorization);
                        }
                        else // кроме авторизации устройства чтение настроек завершилось неудачей - выводим предупреждение
                        {
                            Messenger.Default.Send(PostConnectionWarningType.ConfigurationLoadingFailedWarning,
                                                   "ShowPostConnectionWarning");
                        }

                        // вывод информации о загрузке конфигурации выполняется отдельным потоком, можно подождать завершения, чтобы окно закрылось
                        await Task.Delay(PostConfigurationReadDelayMilliseconds);
                        if (!IsConnected)
                        {
                            _connectionLogger.Debug("OnDeviceConnected. Interrupt #6");
                            return;
                        }

                        IsConfigurationLoading = false;
                    }
                }
                else // Ошибка авторизации
                {
                    // Authorization failed while debug mode was on, so debug mode is switched off
                    // for this session and other view models are told why.
                    if (_isDebugModeEnabled)
                    {
                        PrepareWorkSessionForDisabledDebugMode();
                    }

                    Messenger.Default.Send(PostConnectionWarningType.AuthorizationWarning, "ShowPostConnectionWarning");
                }

                // Проверим необходимость обновления прошивки и обновим ее, если надо
                _firmwareUpdater.Start(deviceIdentification);

                _uiUpdater.Init();

                // Polling starts outside debug mode, and in debug mode only for devices with
                // KeepAliveMode. For example, a debug session on a device without that feature
                // starts neither the IMEI timer nor polling, and writes no connected line to the
                // log here.
                if (!_isDebugModeEnabled || featureMap.HasFeature(FeatureType.KeepAliveMode))
                {
                    _imeiTimer.Start();

                    DeviceStatusMessage = ReadingDeviceStatusMessage;

                    bool polled = false;
                    // The first poll is awaited only when the timer is the concrete UIUpdateTimer.
                    // Any other implementation leaves polled false, which logs the warning below
                    // but does not stop preparation.
                    var uiUpdateTimer = _uiUpdater as UIUpdateTimer;
                    if (uiUpdateTimer != null)
                    {
                        polled = await uiUpdateTimer.ExecutePollTaskAsync();
                    }

                    if (!IsConnected)
                    {
                        _connectionLogger.Debug("OnDeviceConnected. Interrupt #7");
                        return;
                    }

                    if (!polled)
                        _errorLogger.Warn("Не выполнить первичный опрос устройства");

                    // The condition reduces to not remote, or remote with auto-poll enabled. It
                    // governs only the Start call, so LogDeviceConnectedEvent runs whichever way
                    // it goes.
                    if (!_deviceService.IsRemoteConfiguration ||
                        (_deviceService.IsRemoteConfiguration && _userRemoteDeviceAutoPollEnabled))
                    _uiUpdater.Start();
                    LogDeviceConnectedEvent(deviceIdentification);
                }

                IsPreparingDeviceToWork = false;
                DeviceStatusMessage = DeviceReadyMessage;

                // Эта задержка нужна для более полного прочтения сообщения, выводимого в случае успешного чтения
                // конфигурации устройства и закрытия окна с сообщением
                await Task.Delay(DeviceReadyMessageShowingDelayMilliseconds);

                // The device may drop during the delay. Only a device that is still connected gets
                // DeviceIsPreparedForWork and causes the waiting view to close.
                if (IsConnected)
                {
                    Messenger.Default.Send<object>(null, "DeviceIsPreparedForWork");

                    if (_isDebugModeEnabled)
                    {
                        PrepareUIAccordingDebugMode(featureMap);
                    }

                    IsWaitingForDevice = false;
                }
            }
            catch (Exception e)
            {
                // Any exception keeps the waiting view visible and is only logged. It is not
                // rethrown, because this method is async void.
                IsWaitingForDevice = true;
                _errorLogger.Error(e);
            }
            finally
            {
                // Runs after early returns too, so the preparing flag, loading flag and progress
                // are always back at their idle values.
                IsPreparingDeviceToWork = false;
                IsConfigurationLoading = false;
                ResetConfigurationLoadingProgress();
            }
        }

        /// <summary>
        /// Обработчик отключения устройства
        /// </summary>
        /// Параметры события отключения устройства
        private async void OnDeviceDisconnected(object sender, DeviceDisconnectedEventArgs e)
        {
            _connectionLogger.Debug($"OnDeviceDisconnected. evAdapter:{e.AdapterType}, " +
                                $"selAdapter:{SelectedAdapterType}");
            // During a USB firmware update the waiting view is not brought back. The update flag
            // is cleared only on the next OnDeviceConnected.
            IsPreparingDeviceToWork = false;
            IsConnected = false;
            if (!_isUpdatingFirmwareUsb)
            {
                IsWaitingForDevice = true;
            }

            // если выбран автоматический адаптер, то всегда выведется сообщение. иначе - если соответствует выбранному
            if (SelectedAdapterType != AdapterType.NotSelected && e.AdapterType != SelectedAdapterType)
            {
                _connectionLogger.Debug("OnDeviceDisconnected. Skip user message");
            }
            else if (SelectedAdapterType == AdapterType.Bluetooth && !_isBluetoothAdapterInitialized)
            {
                ShowBluetoothAdapterInitializationWarning();
            }
            else if (SelectedAdapterType == AdapterType.Remote)
            {
                // In remote mode a communication error shows the session-ended error. A clean end
                // returns to the remote waiting text.
                if (e.CommunicationErrorOccurred)
                {
                    DeviceStatusMessage = Resources.RemoteConfiguration_SessionComplete_StatusMessage;
                    MessageType = UserMessageType.Error;
                    ErrorMessage = Resources.RemoteConfiguration_SessionComplete_ErrorMessage;
                }
                else
                {
                    DeviceStatusMessage = RemoteConfigurationWaitMessage;
                    MessageType = UserMessageType.NoProblem;
                }
            }
            else if (!e.CommunicationErrorOccurred)
            {
                MessageType = UserMessageType.NoProblem;
                if (SelectedAdapterType != AdapterType.NotSelected)
                {
                    DeviceStatusMessage = UsbDeviceWaitingMessage;
                }
            }

            // останавим таймеры
            _imeiTimer.Stop();
            _uiUpdater.Stop();
            // остановим обновление прошивки, если инициировано
            _firmwareUpdater.Stop();

            // Обязательно сбросим конфигурацию
            _configurationService.ClearConfiguration();

            // The identification may still be the one from the session that just ended. When the
            // service holds none, a generic message is logged.
            LogDeviceDisconnectedEvent(_deviceService.DeviceIdentification);

            await _metroDialogManager.CloseActiveMetroDialog();
        }

        private async Task PrepareWorkSessionForEnabledDebugMode(DeviceIdentification deviceId)
        {
            // The IMEI is read before debug mode is switched on, so it can be logged and echoed to
            // the shell output together with the connected message.
            string imei = await _deviceService.GetImeiAsync();
            LogDeviceConnectedEvent(deviceId, imei);

            await _deviceService.SwitchDebugModeAsync(true);
        }

        /// <summary>
        /// Возникает в тех случаях, когда устройство не отвечает на сообщения за продолжительное время в процессе опроса
        /// </summary>
        private void OnDeviceIsNotRespondingToPolling()
        {
            // Shows the not-responding status and brings back the waiting view. No disconnect is
            // requested here.
            DeviceStatusMessage = DeviceIsNotRespondingStatus;
            ErrorMessage = DeviceIsNotResponding_PollingErrorMessage;
            MessageType = UserMessageType.Error;
            IsWaitingForDevice = true;
        }

        /// <summary>
        /// Обработчик смены состояния подключения к устройству
        /// Выводит сообщения о статусе подключения к устройству
        /// </summary>
        /// <param name="sender">Объект, инициировавший событие - DeviceService</param>
        /// <param name="statusChangedArgs">Параметр события об изменении статуса выполнения:
        /// - статус выполнения задачи,
        /// - тип задачи</param>
        private void OnConnectionAttemptStatusChanged(object sender, ConnectionAttemptStatusChangedArgs statusChangedArgs)
        {
            AdapterType evAdapter = statusChangedArgs.AdapterType;
            _connectionLogger.Debug($"OnConnectionAttemptStatusChanged. evAdapter:{evAdapter}, " +
                                    $"selAdapter:{SelectedAdapterType}, " +
                                    $"status: {statusChangedArgs.Status}");
            // Events from a different adapter than the one selected are ignored. For example, a
            // Bluetooth attempt reported while USB is selected changes nothing on screen.
            if (evAdapter != SelectedAdapterType)
            {
                _connectionLogger.Debug("OnConnectionAttemptStatusChanged. Skipped");
                return;
            }

            switch (statusChangedArgs.Status)
            {
                case ConnectionAttemptStatus.Start:
                    DeviceStatusMessage = evAdapter == AdapterType.Remote ? RemoteConfigurationServerConnectWaitMesage : UsbDeviceConnectionStartMessage;
                    MessageType = UserMessageType.NoProblem;
                    break;

                case ConnectionAttemptStatus.AuthorizationTry:
                    if (statusChangedArgs.Parameter != null)
                    {
                        // The parameter is unboxed as int, so any other boxed type throws
                        // InvalidCastException. A zero-based attempt index 0 is shown as attempt
                        // 1.
                        var statusCode = (int)statusChangedArgs.Parameter;
                        DeviceStatusMessage = string.Format(BluetoothDeviceWaiting_Authorization_Message, statusCode + 1);
                    }
                    break;

                case ConnectionAttemptStatus.NeedReAuthorize:
                    DeviceStatusMessage = BluetoothDeviceWaiting_ReAuthorizationPrepare_Message;
                    break;

                case ConnectionAttemptStatus.ConnectionTry:
                    if (statusChangedArgs.Parameter != null)
                    {
                        var statusCode = (int) statusChangedArgs.Parameter;
                        DeviceStatusMessage = string.Format(BluetoothDeviceWaiting_ConnectionTry_Message, statusCode + 1);
                    }
                    break;

                case ConnectionAttemptStatus.UsedByAnotherAppplication:
                {
                    DeviceStatusMessage = Resources.UsbDeviceWaiting_UsedByAnotherApplication_StatusMessage;
                    MessageType = UserMessageType.Warning;
                        // USB gets the USB recommendation. Bluetooth and any other adapter get the
                        // Bluetooth one.
                        string recommendation = evAdapter == AdapterType.Usb
                            ? Resources.UsbDeviceWaiting_UsedByAnotherApplication_UsbRecommendation
                            : Resources.UsbDeviceWaiting_UsedByAnotherApplication_BluetoothRecommendation;
                        ErrorMessage = $"{Resources.UsbDeviceWaiting_UsedByAnotherApplication_RecommendationBase}\r\n{recommendation}";
                    }
                    break;

                case ConnectionAttemptStatus.UsedByAnotherHost:
                    DeviceStatusMessage = Resources.UsbDeviceWaiting_UsedByAnotherHost_StatusMessage;
                    MessageType = UserMessageType.Warning;
                    ErrorMessage = Resources.UsbDeviceWaiting_UsedByAnotherHost_RecomentaionMessage;
                    break;

                case ConnectionAttemptStatus.BluetoothAdapterFatalError:
                    DeviceStatusMessage = Resources.UsbDeviceWaiting_BtAdapterFatalError_StatusMessage;
                    MessageType = UserMessageType.Error;
                    ErrorMessage = Resources.UsbDeviceWaiting_BtAdapterFatalError_RecommendationMessage;
                    break;

                case ConnectionAttemptStatus.RemoteServerConnectionError:
                    ProcessRemoteConnectionError(Resources.RemoteConfiguration_ServerConnection_ErrorMessage);
                    break;

                case ConnectionAttemptStatus.RemoteServerIdentification:
                    DeviceStatusMessage = Resources.RemoteConfiguration_Identification_StatusMessage;
                    MessageType = UserMessageType.NoProblem;
                    break;

                case ConnectionAttemptStatus.RemoteServerIdentificationError:
                    ProcessRemoteConnectionError(Resources.RemoteConfiguration_IdentificationDeniedByServer_ErrorMessage);
                    break;

                case ConnectionAttemptStatus.RemoteServerIdentificationBadImeiError:
                    ProcessRemoteConnectionError(Resources.RemoteConfiguration_IdentificationBadImei_ErrorMessage);
                    break;

                case ConnectionAttemptStatus.RemoteDeviceWait:
                    DeviceStatusMessage = Resources.RemoteConfiguration_DeviceWait_StatusMessage;
                    MessageType = UserMessageType.NoProblem;
                    break;

                case ConnectionAttemptStatus.RemoteDeviceWaitTimeoutExpired:
                    ProcessRemoteConnectionError(Resources.RemoteConfiguration_DeviceWaitTimeoutExpired_ErrorMessage);
                    break;

                // Marks the connection as established. This is the only place that sets
                // IsConnected, which OnDeviceConnected relies on.
                case ConnectionAttemptStatus.Success:
                    if (evAdapter == AdapterType.Remote)
                    {
                        IsRemoteConfigurationInProcess = false;
                    }

                    DeviceStatusMessage = UsbDeviceSuccessfullyConnectedMessage;
                    IsConnected = true;
                    MessageType = UserMessageType.NoProblem;
                    break;

                // A remote failure goes through ProcessRemoteConnectionError, so it appears only
                // while a remote session is in process. Other adapters show the connection error
                // directly.
                case ConnectionAttemptStatus.Fail:
                    if (evAdapter == AdapterType.Remote)
                    {
                        ProcessRemoteConnectionError(ConstructConnectionErrorMessage(evAdapter));
                    }
                    else
                    {
                        DeviceStatusMessage = Resources.UsbDeviceWaiting_ConnectionError_Message;
                        MessageType = UserMessageType.Error;
                        ErrorMessage = ConstructConnectionErrorMessage(evAdapter);
                    }
                    break;

                default:
                    throw new ArgumentOutOfRangeException(
                        string.Format("Неизвестный тип сообщения о статусе подключения: {0}",
                                      statusChangedArgs.Status));
            }

            // Reached for every handled status, but not after the default branch throws. Any
            // status other than RemoteServerIdentification clears the flag.
            IsRemoteConfigServerIdentifying = statusChangedArgs.Status == ConnectionAttemptStatus.RemoteServerIdentification;
        }

        private void ProcessRemoteConnectionError(string errorMessage)
        {
            // If the user already stopped the session, so the flag is false, the error is not
            // shown. Either way the start/stop button is enabled again.
            if (IsRemoteConfigurationInProcess)
            {
                DeviceStatusMessage = Resources.UsbDeviceWaiting_ConnectionError_Message;
                MessageType = UserMessageType.Error;
                ErrorMessage = errorMessage;

                IsRemoteConfigurationInProcess = false;
            }

            CanStartOrStopRemoteConnection = true;
        }

        /// <summary>
        /// Обрабатывает сообщение из командного класса обновления прошивки по usb
        /// </summary>
        private void OnUpdateFirmwareToActualByUsb()
        {
            // Makes OnDeviceDisconnected keep the waiting view hidden during the reboot that a USB
            // firmware update causes.
            _isUpdatingFirmwareUsb = true;
        }

        /// <summary>
        /// Обрабатывает сообщение о том, что обновление прошивки до выбранной версии будет выполняться
        /// </summary>
        private void OnUpdatingFirmwareToSelected()
        {
            // Этот признак можно сбросить только при подключении устройства, когда уже будет
            // доступна информация о том, в каком режиме устройство находится в данный момент
            _isUpdatingFirmwareUsb = true;
        }

        /// <summary>
        /// Обработчик сообщения об активности подключения устройства
        /// </summary>
        /// <param name="isWaitingForDevice">Признак активности подключения</param>
        /// Активность подключения устройства, при которой цикл опроса адаптеров и инициализанции стартует сразу же после завершение работы старого.
        private void OnUsbDeviceWaitingStateChanged(bool isWaitingForDevice)
        {
            // Lets other components show or hide the waiting view directly through the
            // "UsbDeviceWaitingStateChanged" message.
            IsWaitingForDevice = isWaitingForDevice;
        }

        /// <summary>
        /// Обработчик сообщения об отключении устройства из за изменения типа адаптера выбранного как по умолчанию,
        /// без вывода сообщения о том, что устройство отключено
        /// </summary>
        private void OnDeviceIsDisconnectedFromApplication()
        {
            // Automatic rediscovery is disabled around the disconnect request and then enabled
            // again. The selection is then reset to NotSelected, which stops discovery and offers
            // all three adapters.
            _deviceService.DisableDiscoveryStartOnConnectionLost();
            _deviceService.RequestDeviceDisconnect(false);
            _deviceService.EnableDiscoveryStartOnConnectionLost();

            SelectedAdapterType = AdapterType.NotSelected;
        }

        private void OnUserApplicationSettingsLoading(IUserApplicationSettings userApplicationSettings)
        {
            // A null payload is ignored without setting the event. OnAdaptersInitialized then
            // waits the full timeout and falls back to USB.
            if (userApplicationSettings == null)
            {
                return;
            }

            _userSettingsSelectedAdapterType = userApplicationSettings.SelectedAdapterType;
            _userSettingsIsImeiFilterEnabled = userApplicationSettings.IsImeiFilterEnabled;
            _userRemoteDeviceAutoPollEnabled = userApplicationSettings.IsRemoteDeviceAutoPollEnabled;
            // Signals only after all three fields are written, so the waiting handler reads
            // complete settings.
            _userApplicationSettingsLoadedEvent.Set();
        }

        private void OnUserApplicationSettingsSaving(IUserApplicationSettings userApplicationSettings)
        {
            if (userApplicationSettings == null)
            {
                return;
            }

            // Writes back the current adapter choice and IMEI filter state. The remote auto-poll
            // flag is not saved from here.
            userApplicationSettings.SelectedAdapterType = SelectedAdapterType;
            userApplicationSettings.IsImeiFilterEnabled = IsBluetoothImeiFilteringEnabled;
        }

        private async Task<DeviceIdentificationData> IdentifyDeviceAsync()
        {
            // Both limits are 3, so up to three identification requests are sent back to back with
            // no pause. The first non-null answer wins, and null after all tries means failure.
            int tryCount = _deviceService.IsRemoteConfiguration
                               ? RemoteConfigIdentificationMaxTryCount
                               : UsbAndBluetoothIdentificationMaxTryCount;

            for (int tryNum = 0; tryNum < tryCount; ++tryNum)
            {
                // Exceptions from this call are not caught here. They propagate to
                // OnDeviceConnected's catch block.
                DeviceIdentificationData result = await _deviceService.GetDeviceIdentificationAsync();
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Подготовка обработчиком окна для дальнейшей работы
        /// </summary>
        private void PrepareUIAccordingDebugMode(IFeatureMap featureMap)
        {
            // This instance is itself registered for this token, so OnDebugModeSwitched also
            // receives the message and sets the debug flag.
            Messenger.Default.Send(true, "DebugModeStateSwitched");
            _conditionalVisibilityService.UpdateVisibilityStrategy(featureMap, true, VisibilityConditionType.DebugMode);
        }

        private void OnDebugModeSwitched(bool isDebugModeEnabled)
        {
            _isDebugModeEnabled = isDebugModeEnabled;
        }

        /// <summary>
        /// Выполняет инициализацию для режима работы с выключенным отладочным режимом
        /// </summary>
        private void PrepareWorkSessionForDisabledDebugMode()
        {
            // The flag is cleared locally first, so logging in the rest of this connection no
            // longer uses the debug loggers.
            _isDebugModeEnabled = false;
            Messenger.Default.Send<object>(null, "DisableDebugModeBecauseUnauthorized");
        }

        private void LogDeviceConnectedEvent(DeviceIdentification deviceId, string imei = null)
        {
            // X2 prints the firmware value in hexadecimal with at least two digits. For example,
            // 10 becomes 0x0A and 300 becomes 0x12C.
            var message = string.Format("Подключено устройство: {0} Прошивка: 0x{1:X2}",
                                        deviceId.DeviceType,
                                        deviceId.FirmwareVersion);
            _applicationLogger.Info(message);
            _commandLogger.Info(message);

            if (_isDebugModeEnabled)
            {
                _debugModedLogger.Info(message);
                _debugModeRawLogger.Info(message);

                // An IMEI is passed only from PrepareWorkSessionForEnabledDebugMode. It is traced
                // and echoed to the shell output in debug mode.
                if (imei != null)
                {
                    string imeiMessage = string.Format("IMEI: {0}", imei);
                    _debugModedLogger.Trace(imeiMessage);
                    _debugModeRawLogger.Trace(imeiMessage);

                    Messenger.Default.Send(imeiMessage, "ShellOutputReadyToPrint");
                }
            }
        }

        private void LogDeviceDisconnectedEvent(IDeviceIdentification deviceIdentification)
        {
            string message;
            if (deviceIdentification != null)
            {
                message = string.Format("Отключено устройство: {0} Прошивка: 0x{1:X2}",
                                        deviceIdentification.DeviceType,
                                        deviceIdentification.FirmwareVersion);
            }
            else
            {
                message = "Неизвестное устройство отключено";
            }

            _applicationLogger.Info(message);
            _commandLogger.Info(message);

            if (_isDebugModeEnabled)
            {
                _debugModedLogger.Info(message);
                _debugModeRawLogger.Info(message);
            }
        }

        private async Task<bool> ReadConfigurationSafe()
        {
            try
            {
                // Progress is reported back through this instance's SetProgress. Any exception,
                // including one thrown by a message receiver below, is logged and turns into
                // false.
                await _configurationService.ReadConfigurationAsync(this);
                IConfiguration configuration = _configurationService.CurrentConfiguration;
                Messenger.Default.Send(configuration, "ConfigurationLoading");

                // The loading-finished flag is set between ConfigurationLoading and
                // ConfigurationReadAndLoaded, so receivers of the second message see the loading
                // as finished.
                _configurationService.SetLoadingFinishedFlag();

                Messenger.Default.Send(configuration, "ConfigurationReadAndLoaded");
                Messenger.Default.Send<object>(null, "ConfigurationHadReadFromDevice");

                return true;
            }
            catch (Exception e)
            {
                _errorLogger.Error(e);
            }

            return false;
        }

        private void SetCommandPostExecutionTimeoutsEnabled(IFeatureMap featureMap)
        {
            ICommandProcessor commandProcessor = _deviceService.GetCommandProcessor();
            // Post-execution timeouts are enabled only for devices with the PersonalTrackerSeries
            // feature, and disabled otherwise.
            bool isPtSeries = featureMap.HasFeature(FeatureType.PersonalTrackerSeries);
            commandProcessor.SetPostExecutionTimeouts(isPtSeries);
        }

        private static string CreateNotRespondingErrorMessage(string errorMessage)
        {
            // Joins the given error text and the reconnect-power recommendation with CRLF into a
            // two-line message.
            return string.Format("{0}\r\n{1}", errorMessage, ReconnectPowerRecommendation);
        }

        private static string CreateBluetoothAdapterInitializationRecommendation()
        {
            return string.Format("{0}\r\n{1}",
                                 Resources.UsbDeviceWaiting_BluetoothAdapterInitialization_Recommendation_1,
                                 Resources.UsbDeviceWaiting_BluetoothAdapterInitialization_Recommendation_2);
        }

        private void ResetConfigurationLoadingProgress()
        {
            // Resets the range to 0 through 1 and the value to 0 before each configuration read
            // and after preparation ends.
            Minimum = 0.0;
            Maximum = 1.0;
            ConfigurationLoadingProgressValue = 0.0;
        }

        private void ShowBluetoothAdapterInitializationWarning()
        {
            DeviceStatusMessage = BluetoothAdapterIsNotExistsOrSupported;
            MessageType = UserMessageType.Warning;
            ErrorMessage = BluetoothAdapterInitializationRecommendation;
        }

        private void ResetWaitingViewState()
        {
            MessageType = UserMessageType.NoProblem;
            // Clears the message type and restores the waiting text for the current adapter.
            // ErrorMessage keeps its last value.
            DeviceStatusMessage = SelectedAdapterType == AdapterType.Remote ? RemoteConfigurationWaitMessage : UsbDeviceWaitingMessage;
        }

        private string ConstructConnectionErrorMessage(AdapterType adapterType)
        {
            string specificMessage;
            // Any adapter other than USB, Bluetooth or Remote throws. Because status events are
            // filtered by the selected adapter, that would mean a Fail arriving while NotSelected
            // is selected.
            switch (adapterType)
            {
                case AdapterType.Usb:
                    specificMessage = UsbConnectionErrorMessage;
                    break;
                case AdapterType.Bluetooth:
                    specificMessage = BluetoothConnectionErrorMessage;
                    break;
                case AdapterType.Remote:
                    specificMessage = RemoteConnectionErrorMessage;
                    break;
                default:
                    throw new NotSupportedException(string.Format("Недопустимый тип адаптера при конструировании сообщения об ошибке при подключении устройства: {0}",
                                                                  adapterType));
            }

            return string.Format("{0} {1}", ConnectionErrorMessageBase, specificMessage);
        }

        /// <summary>
        /// Запускаем обнаружение повторно
        /// </summary>
        private void ContinueWork()
        {
            // Restarts discovery for the current selection without stopping it first.
            ResetWaitingViewState();
            _deviceService.StartDiscovery(SelectedAdapterType);
        }

        /// <summary>
        /// Подключение либо отключение от сервера удаленной конфигурации
        /// </summary>
        private void StartOrStopRemoteDeviceConnection()
        {
            // The button is disabled first. That switches the indexer into validation mode for the
            // property notifications raised below.
            CanStartOrStopRemoteConnection = false;

            ResetWaitingViewState();

            // A second press during a session acts as stop. The session flag is cleared before the
            // disconnect request, so a resulting remote error is not shown.
            if (IsRemoteConfigurationInProcess)
            {
                IsRemoteConfigurationInProcess = false;
                _deviceService.RequestDeviceDisconnect(false);
                return;
            }

            // The flag starts true. Only the indexer, queried for the two fields, can lower it, so
            // the check depends on those queries happening while the button is disabled.
            _areRemoteConParamsValid = true;
            ValidateRemoteDeviceCredentials();

            if (_areRemoteConParamsValid)
            {
                IsRemoteConfigurationInProcess = true;
                // The connection runs on a thread-pool task and is not awaited. The result arrives
                // later through ConnectionAttemptStatusChanged events.
                Task.Run(async () => await _deviceService.ConnectRemoteDeviceAsync(_remoteConfigurationServerAddress,
                                                                                     _remoteConfigurationServerPort,
                                                                                     RemoteDeviceImei,
                                                                                     RemoteDevicePassword));
            }

            CanStartOrStopRemoteConnection = true;
        }

        private void ValidateRemoteDeviceCredentials()
        {
            // These notifications make bound controls query the indexer again while
            // CanStartOrStopRemoteConnection is false, which is when the indexer actually
            // validates.
            RaisePropertyChanged("RemoteDeviceImei");
            RaisePropertyChanged("RemoteDevicePassword");
        }

        private bool IsInsertedPasswordCorrect(string password)
        {
            if (password == null)
            {
                return true;
            }

            // Longer than eight characters fails. For example, "12345678" passes and "123456789"
            // fails.
            if (password.Length >= 9)
            {
                return false;
            }

            foreach (char symb in password)
            {
                // Each character must be printable ASCII other than a comma. For example, "a b"
                // fails on the space (32) and "a,b" fails on the comma.
                if (symb < 33 || symb > 126 || symb == ',')
                {
                    return false;
                }
            }

            return true;
        }

        public override string this[string columnName]
        {
            get
            {
                // Outside validation mode the base result is returned unchanged. Inside it, the
                // result is recomputed for the two remote fields and is empty for any other
                // property.
                string result = base[columnName];

                // Не можем использовать атрибуты, поэтому все вручную
                if (!CanStartOrStopRemoteConnection)
                {
                    result = string.Empty;

                    if (columnName == "RemoteDeviceImei")
                    {
                        // The IMEI must be exactly fifteen characters matched by \d, which in .NET
                        // also accepts non-ASCII decimal digits. A null IMEI is reported as an
                        // error.
                        result = (RemoteDeviceImei != null && RemoteDeviceImeiValidationRegex.IsMatch(RemoteDeviceImei)) ? string.Empty : Resources.RemoteConfiguration_ImeiTextBox_ErrorMessage;
                    }
                    else if (columnName == "RemoteDevicePassword")
                    {
                        // An empty or null password is accepted. Otherwise
                        // IsInsertedPasswordCorrect decides.
                        result = (string.IsNullOrEmpty(RemoteDevicePassword) || IsInsertedPasswordCorrect(RemoteDevicePassword)) ? string.Empty : Resources.RemoteConfiguration_PasswordTextBox_ErrorMessage;
                    }

                    // Once a field fails, the flag stays false until the next button press sets it
                    // to true again.
                    if (_areRemoteConParamsValid)
                    {
                        _areRemoteConParamsValid = string.IsNullOrWhiteSpace(result);
                    }
                }

                return result;
            }
        }

        #endregion

        #region IProgressReporter

        private double _minimum;

        /// <summary>
        /// Unlike Maximum, this setter has no equality check, so every assignment raises a
        /// notification.
        /// </summary>
        public double Minimum
        {
            get { return _minimum; }
            set
            {
                _minimum = value;
                RaisePropertyChanged("Minimum");
            }
        }

        private double _maximum;

        public double Maximum
        {
            get { return _maximum; }
            set
            {
                if (value.Equals(_maximum))
                {
                    return;
                }

                _maximum = value;
                RaisePropertyChanged("Maximum");
            }
        }

        /// <summary>
        /// ISR прогрессбара для выведения информации о загрузке конфигурации
        /// </summary>
        /// <param name="title">Заголовок</param>
        public void SetTitle(string title)
        {
        }

        /// <summary>
        /// ISR прогрессбара для выведения информации о загрузке конфигурации
        /// </summary>
        /// <param name="message">Сообщение</param>
        public void SetMessage(string message)
        {
        }

        /// <summary>
        /// ISR прогрессбара для выведения информации о загрузке конфигурации
        /// </summary>
        /// <param name="progressValue">Текущее значение</param>
        public void SetProgress(double progressValue)
        {
            // The configuration service calls this during ReadConfigurationAsync.
            // ResetConfigurationLoadingProgress sets a 0 to 1 range before each read, and the
            // service can change Minimum and Maximum through this interface.
            ConfigurationLoadingProgressValue = progressValue;
        }
        #endregion
    }
}
