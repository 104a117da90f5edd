using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Interop;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Device.AsyncMessageProcessing;
using AdmConfigurator.Models.Device.Bluetooth;
using AdmConfigurator.Models.Device.Bluetooth.BLE;
using AdmConfigurator.Models.Device.Bluetooth.OneWire;
using AdmConfigurator.Models.Device.Bluetooth.PeripheryScanner;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Device.Commands.ADM20V2;
using AdmConfigurator.Models.Device.Commands.BluetoothPeriphery;
using AdmConfigurator.Models.Device.Commands.BluetoothPeriphery.BleSensorAdm3x;
using AdmConfigurator.Models.Device.Commands.Camera;
using AdmConfigurator.Models.Device.Commands.CanBus;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.Modbus;
using AdmConfigurator.Models.Device.Commands.OneWire;
using AdmConfigurator.Models.Device.Commands.Outputs;
using AdmConfigurator.Models.Device.Commands.Poll;
using AdmConfigurator.Models.Device.Commands.Tacho;
using AdmConfigurator.Models.Device.Core;
using AdmConfigurator.Models.Device.Core.Adapter;
using AdmConfigurator.Models.Device.DebugMode;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.Models.Device.Parser;
using AdmConfigurator.Models.Device.Remote;
using AdmConfigurator.Models.Device.Usb;
using NLog;
using Timer = System.Timers.Timer;

namespace AdmConfigurator.Models.Device
{
    /// <summary>
    /// Сервис устройства: подключение устройства (USB, Bluetooth, сервер удалённой конфигурации) и команды ему.
    /// Обработчики команд, данных, асинхронных ответов, отладки и периферии живут всё время работы сервиса,
    /// а запускаются и останавливаются на каждое подключение.
    /// </summary>
    internal class DeviceService : IDeviceService
    {
        /// <summary>
        /// Пароль устройства по умолчанию
        /// </summary>
        private const string DefaultAdmDevicePassword = "0";

        private readonly ILogger _applicationLogger = LogManager.GetLogger("ApplicationLogger");

        private readonly DeviceDispatcher _deviceDispatcher;

        private readonly UsbAdapter _usbAdapter;

        private readonly CommandProcessor _commandProcessor;

        private readonly DataProcessor _dataProcessor;

        private readonly AsyncPacketProcessor _asyncPacketProcessor;

        private readonly DebugController _debugController;

        private readonly FeatureMap _featureMap;

        private readonly BluetoothPeripheryController _bluetoothPeripheryController;

        private readonly BlePeripheryController _blePeripheryController;

        private readonly OwPeripheryController _owPeripheryController;

        /// <summary>
        /// Таймер отправки keep-alive серверу удалённой конфигурации, пока устройство подключено через него
        /// </summary>
        private readonly Timer _remoteKeepAliveTimer;

        /// <summary>
        /// Конструктор
        /// </summary>
        public DeviceService()
        {
            // The command processor is created first because the data processor and the debug
            // controller are both built on it.
            _commandProcessor = new CommandProcessor();
            _dataProcessor = new DataProcessor(_commandProcessor);
            _asyncPacketProcessor = new AsyncPacketProcessor();
            _debugController = new DebugController(_commandProcessor);
            _featureMap = new FeatureMap();

            // пока устройство не подключено, команды не принимаются
            _commandProcessor.Stop();
            // The command processor, the async packet processor and the debug controller all
            // listen to the same data processor, so each packet reaches all three. These
            // subscriptions last for the lifetime of the service; only Start and Stop change per
            // connection.
            _commandProcessor.Subscribe(_dataProcessor);
            _asyncPacketProcessor.Subscribe(_dataProcessor);
            _debugController.Subscribe(_dataProcessor);

            // One extractor is shared by all three periphery controllers. It recognizes only the
            // four async answer kinds registered here.
            var asyncAnswerPayloadExtractor = new AsyncAnswerPayloadExtractor();
            asyncAnswerPayloadExtractor.AddAsyncAnswer(new OwconfigAsyncAnswer());
            asyncAnswerPayloadExtractor.AddAsyncAnswer(new BluetoothScanAsyncAnswer());
            asyncAnswerPayloadExtractor.AddAsyncAnswer(new HeadsetConnectionOperationAsyncAnswer());
            asyncAnswerPayloadExtractor.AddAsyncAnswer(new BleAutoCatchAsyncAnswer());

            _bluetoothPeripheryController = new BluetoothPeripheryController(_commandProcessor, asyncAnswerPayloadExtractor);
            _blePeripheryController = new BlePeripheryController(_commandProcessor, asyncAnswerPayloadExtractor, _featureMap);
            _owPeripheryController = new OwPeripheryController(_commandProcessor, asyncAnswerPayloadExtractor, _featureMap);
            // Periphery controllers receive async packets through the async packet processor, not
            // directly from the data processor.
            _bluetoothPeripheryController.Subscribe(_asyncPacketProcessor);
            _blePeripheryController.Subscribe(_asyncPacketProcessor);
            _owPeripheryController.Subscribe(_asyncPacketProcessor);

            // Re-raised with the service as sender, so outside subscribers never see the inner
            // controllers.
            _debugController.DebugOutputReceived += (sender, e) => DebugOutputReceived?.Invoke(this, e);
            _asyncPacketProcessor.AsyncPacketReceived += (sender, e) => AsyncAnswerReceived?.Invoke(this, e);

            _usbAdapter = new UsbAdapter();
            _deviceDispatcher = new DeviceDispatcher(_usbAdapter, new BluetoothAdapter());
            _deviceDispatcher.AdaptersInitialized += (sender, e) => AdaptersInitialized?.Invoke(this, e);
            _deviceDispatcher.DeviceConnectionAttemptStatusChanged += (sender, e) => ConnectionAttemptStatusChanged?.Invoke(this, e);
            // Connect and prepare-for-disconnect go to methods that start and stop the processors.
            // The other dispatcher events are forwarded unchanged.
            _deviceDispatcher.DeviceConnected += OnDeviceConnected;
            _deviceDispatcher.DevicePrepareForDisconnect += OnDevicePrepareForDisconnect;
            _deviceDispatcher.DeviceDisconnected += (sender, e) => DeviceDisconnected?.Invoke(this, e);

            // With AutoReset the timer fires every interval until it is stopped. Because no
            // SynchronizingObject is set, Elapsed runs on a thread-pool thread.
            _remoteKeepAliveTimer = new Timer(AdmRcDevice.KeepAliveTimeoutMs) { AutoReset = true };
            _remoteKeepAliveTimer.Elapsed += OnRemoteKeepAliveTimerElapsed;
        }

        public event EventHandler<AdaptersInitializedEventArgs> AdaptersInitialized;

        public event EventHandler<ConnectionAttemptStatusChangedArgs> ConnectionAttemptStatusChanged;

        public event EventHandler DeviceConnected;

        public event EventHandler DevicePrepareForDisconnect;

        public event EventHandler<DeviceDisconnectedEventArgs> DeviceDisconnected;

        public event EventHandler<StringDataEventArgs> DebugOutputReceived;

        public event EventHandler<StringDataEventArgs> AsyncAnswerReceived;

        /// <summary>
        /// Идентификация подключенного устройства (задаётся после его опроса командой WHO)
        /// </summary>
        public IDeviceIdentification DeviceIdentification { get; set; }

        /// <summary>
        /// Полное имя модели подключенного устройства
        /// </summary>
        public string FullModelName { get; set; }

        /// <summary>
        /// IMEI, последний раз прочитанный из устройства
        /// </summary>
        public string ImeiString { get; private set; }

        /// <summary>
        /// Минорная версия прошивки, последний раз прочитанная из устройства
        /// </summary>
        public string MinorVersionString { get; private set; }

        /// <summary>
        /// Устройство подключено через сервер удалённой конфигурации
        /// </summary>
        public bool IsRemoteConfiguration => _deviceDispatcher.GetActiveAdapterType() == AdapterType.Remote;

        /// <summary>
        /// Приводит пароль устройства, введённый пользователем, к паролю для подключения: пустой пароль - пароль по умолчанию
        /// </summary>
        /// <param name="password">Введённый пароль</param>
        /// <returns>Пароль устройства</returns>
        public static string NormailizeAdmDevicePassword(string password)
        {
            // Null and empty both map to the default password. Whitespace is passed through
            // unchanged: "" becomes "0", while " " stays " ".
            return string.IsNullOrEmpty(password) ? DefaultAdmDevicePassword : password;
        }

        /// <summary>
        /// Инициализирует адаптеры; USB-адаптер слушает сообщения о подключении устройств, приходящие окну
        /// </summary>
        /// <param name="source">Окно приложения</param>
        public void Initialize(HwndSource source)
        {
            // The window is assigned before the dispatcher initializes the adapters, so the USB
            // adapter already has the window whose messages it listens to.
            _usbAdapter.WindowSource = source;
            _deviceDispatcher.Initialize();
        }

        /// <summary>
        /// Отключает устройство и закрывает адаптеры
        /// </summary>
        public void Close()
        {
            _deviceDispatcher.Close();
        }

        public void StartDiscovery(AdapterType adapterType)
        {
            _deviceDispatcher.StartDiscovery(adapterType);
        }

        public void StopDiscovery()
        {
            _deviceDispatcher.StopDiscovery();
        }

        /// <summary>
        /// Подключает устройство через сервер удалённой конфигурации
        /// </summary>
        /// <param name="serverAddress">Адрес сервера</param>
        /// <param name="serverPort">Порт сервера</param>
        /// <param name="imei">IMEI устройства</param>
        /// <param name="password">Пароль устройства</param>
        public async Task ConnectRemoteDeviceAsync(string serverAddress, int serverPort, string imei, string password)
        {
            // The password is normalized here, so an empty field connects with the default
            // password.
            var device = new AdmRcDevice(serverAddress, serverPort, imei, NormailizeAdmDevicePassword(password));
            await _deviceDispatcher.ConnectRemoteDeviceAsync(device);
        }

        public ICommandProcessor GetCommandProcessor()
        {
            return _commandProcessor;
        }

        public IFeatureMap GetFeatureMap()
        {
            return _featureMap;
        }

        public IConnection GetActiveDeviceConnection()
        {
            // Null when no device is active.
            return _deviceDispatcher.ActiveDevice?.Connection;
        }

        public AdapterType? GetActiveAdapterType()
        {
            return _deviceDispatcher.GetActiveAdapterType();
        }

        public IBluetoothPeripheryController GetBluetoothPeripheryController()
        {
            return _bluetoothPeripheryController;
        }

        public IBlePeripheryController GetBlePeripheryController()
        {
            return _blePeripheryController;
        }

        public IOwPeripheryController GetOwPeripheryController()
        {
            return _owPeripheryController;
        }

        public IDebugController GetDebugController()
        {
            return _debugController;
        }

        public void RequestDeviceDisconnect(bool isErrorOccurred)
        {
            _deviceDispatcher.RequestDeviceDisconnect(isErrorOccurred);
        }

        public void EnableDiscoveryStartOnConnectionLost()
        {
            _deviceDispatcher.EnableDiscoveryStartOnConnectionLost();
        }

        public void DisableDiscoveryStartOnConnectionLost()
        {
            _deviceDispatcher.DisableDiscoveryStartOnConnectionLost();
        }

        /// <summary>
        /// Запустить выполнение пользовательской команды
        /// </summary>
        /// <param name="command">Текст команды</param>
        /// <returns>Токен жизни команды</returns>
        public Task<Guid?> SendUserCommandAsync(string command)
        {
            // Only starts the command and returns its token. The answer must be fetched separately
            // with ReceiveUserCommandAnswerAsync using that token.
            return _commandProcessor.SendCommandAsync(new UserInputCommand(command));
        }

        /// <summary>
        /// Получить ответ на пользовательскую команду
        /// </summary>
        /// <param name="commandToken">Токен жизни команды</param>
        /// <returns>Ответ устройства</returns>
        public Task<string> ReceiveUserCommandAnswerAsync(Guid commandToken)
        {
            return _commandProcessor.ReceiveAnswerAsync<string>(commandToken);
        }

        public Task<DeviceIdentificationData> GetDeviceIdentificationAsync()
        {
            return _commandProcessor.SendAndReceiveAnswerAsync(new IdentificationCommand());
        }

        public async Task<string> GetImeiAsync()
        {
            ImeiString = await _commandProcessor.SendAndReceiveAnswerAsync(new ImeiCommand());
            return ImeiString;
        }

        public async Task<string> GetDeviceMinorVersionAsync()
        {
            MinorVersionString = await _commandProcessor.SendAndReceiveAnswerAsync(new DeviceMinorVersionCommand());
            return MinorVersionString;
        }

        public Task<IPollData> PollDeviceAsync(IFeatureMap featureMap)
        {
            return _commandProcessor.SendAndReceiveAnswerAsync(new PollCommand(featureMap));
        }

        public Task<GsmSignalLevelCommand.Answer> GetGsmSignalLevelAsync()
        {
            return _commandProcessor.SendAndReceiveAnswerAsync(new GsmSignalLevelCommand());
        }

        public Task<Adm20InfoV2Answer> GetAdm20InfoAsync()
        {
            return _commandProcessor.SendAndReceiveAnswerAsync(new Adm20InfoV2Command());
        }

        public Task<ModbusReadAnswer> GetModbusReadAsync(int index)
        {
            return _commandProcessor.SendAndReceiveAnswerAsync(new ModbusReadCommand(index));
        }

        public Task<ModbusInfoAnswer> GetModbusInfoAsync()
        {
            return _commandProcessor.SendAndReceiveAnswerAsync(new ModbusInfoCommand());
        }

        /// <summary>
        /// Необходимо использовать в режиме отладки
        /// Вызывается из окна отладки
        /// </summary>
        /// <param name="iButtonState">Состояние динамического One Wire</param>
        /// <returns>Состояние динамического One Wire</returns>
        public Task<int> SetIbuttonStateAsync(int iButtonState)
        {
            // The int is cast to the iButtonState enum without a range check, so any value is sent
            // as given.
            return _commandProcessor.SendAndReceiveAnswerAsync(new iButtonCommand((iButtonState)iButtonState));
        }

        /// <summary>
        /// Переключает выход
        /// </summary>
        /// <param name="index">Индекс выхода</param>
        /// <param name="state">Новое состояние</param>
        /// <returns>Состояние выхода по ответу устройства (прежнее, если ответа нет)</returns>
        public async Task<bool> SetOutputStateAsync(int index, bool state)
        {
            bool isIndexSupported = _featureMap.HasFeature(FeatureType.OutputCommandIndexSupport);
            List<bool> outputStates = await _commandProcessor.SendAndReceiveAnswerAsync(new OutputCommand(index, state, isIndexSupported));

            // с индексом устройство отвечает состоянием одного этого выхода, без индекса - состояниями всех выходов
            int stateIndex = isIndexSupported ? 0 : index;
            // Without index support, index 2 reads outputStates[2]. With index support, it reads
            // outputStates[0]. A null or too-short answer returns !state, which reports that the
            // output kept its previous state.
            return outputStates != null && stateIndex < outputStates.Count ? outputStates[stateIndex] : !state;
        }

        public Task<CanStorageInformation> GetCanStorageInformationAsync()
        {
            return _commandProcessor.SendAndReceiveAnswerAsync(new CanMemoryCommand());
        }

        public Task<List<CanTag>> GetCanTagTableAsync(uint maxTagCount)
        {
            return _commandProcessor.SendAndReceiveAnswerAsync(new CanReadAllCommand(maxTagCount));
        }

        public Task<CanStorageInformation> UpdateCanTagAsync(uint tagIndex, uint tagId, uint mask)
        {
            return _commandProcessor.SendAndReceiveAnswerAsync(new CanIdCommand(tagIndex, tagId, mask));
        }

        public Task<CanStorageInformation> DeleteCanTagAsync(uint tagIndex)
        {
            return _commandProcessor.SendAndReceiveAnswerAsync(new CanIdCommand(tagIndex));
        }

        public Task<CanStorageInformation> SetCanFmsPresetsAsync()
        {
            return _commandProcessor.SendAndReceiveAnswerAsync(new CanSetFmsPresetCommand());
        }

        public Task<CanStorageInformation> DeleteAllCanTags()
        {
            return _commandProcessor.SendAndReceiveAnswerAsync(new CanNullCommand());
        }

        public Task SetCanBusScanTimeAsync(int scanTimeDuratationSeconds)
        {
            return _commandProcessor.SendAndReceiveAnswerAsync(new CanBusScanCommand(scanTimeDuratationSeconds));
        }

        public Task StartCanBusScanAsync()
        {
            return _commandProcessor.SendAndReceiveAnswerAsync(new CanBusScanCommand(CanBusScanCommandCode.StartScan));
        }

        public Task<List<uint>> StopCanBusScanAsync()
        {
            return _commandProcessor.SendAndReceiveAnswerAsync(new CanBusScanCommand(CanBusScanCommandCode.StopScan));
        }

        /// <summary>
        /// Перезагрузить устройство
        /// </summary>
        /// <returns>True если ок</returns>
        public Task<bool> ResetAsync()
        {
            // The FullReload feature selects which form of the reset command is sent.
            return _commandProcessor.SendAndReceiveAnswerAsync(new ResetCommand(_featureMap.HasFeature(FeatureType.FullReload)));
        }

        /// <summary>
        /// Сбросить настройки устройства на заводские
        /// </summary>
        /// <returns>True если ок</returns>
        public Task<bool> FactoryResetAsync()
        {
            return _commandProcessor.SendAndReceiveAnswerAsync(new FactoryResetCommand());
        }

        /// <summary>
        /// Стереть flash память устройства
        /// </summary>
        public Task<bool> EraseStorageAsync()
        {
            return _commandProcessor.SendAndReceiveAnswerAsync(new EraseStorageCommand());
        }

        /// <summary>
        /// Получить количество неотправленных фотографий на устройстве
        /// </summary>
        /// <returns>Количество неотправленных фотографий</returns>
        public Task<uint> GetUploadRemainPhotosCount()
        {
            return _commandProcessor.SendAndReceiveAnswerAsync(new CameraUploadSizeCommand());
        }

        /// <summary>
        /// Отметить все фотографии проекта как загруженные
        /// </summary>
        public Task<bool> MarkAllPhotosAsUploaded()
        {
            return _commandProcessor.SendAndReceiveAnswerAsync(new CameraUploadNullCommand());
        }

        /// <summary>
        /// Получить номер карты тахографа
        /// </summary>
        /// <param name="cardSlotIndex">Индекс слота тахографа</param>
        /// <returns>Номер карты тахографа</returns>
        public Task<string> GetDriverCardNumber(byte cardSlotIndex)
        {
            return _commandProcessor.SendAndReceiveAnswerAsync(new TachoGetCardNumberCommand(cardSlotIndex));
        }

        /// <summary>
        /// Загружает файлы с ДДД данными тахографа на сервер
        /// </summary>
        /// <returns>True в случае успешной отправки файлов на сервер</returns>
        public Task<bool> UploadDddFileToServer()
        {
            return _commandProcessor.SendAndReceiveAnswerAsync(new TachoGetDddCommand());
        }

        /// <summary>
        /// Задаёт PIN-код SIM-карты
        /// </summary>
        /// <returns>True, если устройство приняло PIN-код</returns>
        public async Task<bool> SetPin(int simIndex, string pinString)
        {
            string pin = await _commandProcessor.SendAndReceiveAnswerAsync(new PinCommand(simIndex, pinString));
            // Accepted only when the device echoes the same PIN back.
            return pin == pinString;
        }

        /// <summary>
        /// Удаляет PIN-код SIM-карты
        /// </summary>
        /// <returns>True, если у SIM-карты больше нет PIN-кода</returns>
        public async Task<bool> RemovePin(int simIndex)
        {
            string pin = await _commandProcessor.SendAndReceiveAnswerAsync(new PinCommand(simIndex, string.Empty));
            // Removal is confirmed by the device echoing an empty PIN.
            return pin == string.Empty;
        }

        /// <summary>
        /// Включает или выключает режим отладки: в нём устройство шлёт отладочные сообщения включенных каналов,
        /// а ответов на команды не ждут
        /// </summary>
        /// <param name="isDebugModeEnabled">Включить режим отладки</param>
        public async Task SwitchDebugModeAsync(bool isDebugModeEnabled)
        {
            // The mode is switched first, so the channel write or reset below is sent with the
            // command processor already in the new mode.
            _commandProcessor.SwitchLegacyDebugMode(isDebugModeEnabled);
            await (isDebugModeEnabled ? _debugController.WriteDebugChannels() : _debugController.ResetDebugChannels());
        }

        public Task WriteDebugChannels()
        {
            return _debugController.WriteDebugChannels();
        }

        public Task ResetDebugChannels()
        {
            return _debugController.ResetDebugChannels();
        }

        public int DebugChannels
        {
            get { return _debugController.DebugChannels; }
            set { _debugController.DebugChannels = value; }
        }

        public void SwitchDebugChannel(int debugChannelType, bool isEnabled)
        {
            _debugController.SwitchDebugChannel(debugChannelType, isEnabled);
        }

        /// <summary>
        /// Останавливает обработку команд и данных, чтобы писать в соединение напрямую (прошивка)
        /// </summary>
        public void StopCommandProcessing()
        {
            // The keep-alive timer is stopped before the command processor, so no further
            // keep-alive commands are started. Stop on a timer that never started has no effect.
            // An Elapsed call already under way can still run once after Stop.
            _remoteKeepAliveTimer.Stop();
            _commandProcessor.Stop();
            _dataProcessor.Stop();
        }

        public void SetDeviceNameImeiPart(string deviceNameImeiPart)
        {
            _deviceDispatcher.SetDeviceNameImeiPart(deviceNameImeiPart);
        }

        public void SetImeiFilterState(bool isImeiFilterEnabled)
        {
            _deviceDispatcher.SetImeiFilterState(isImeiFilterEnabled);
        }

        /// <summary>
        /// На вкладке команд асинхронные ответы выводятся как есть, на остальных разбираются для контроллеров периферии
        /// </summary>
        /// <param name="isCommandTabSelected">Выбрана вкладка команд</param>
        public void ChangeAsyncAnswerProcessingMode(bool isCommandTabSelected)
        {
            // Transfer passes async answers through as-is. Parse decodes them for the periphery
            // controllers.
            _asyncPacketProcessor.SetMode(isCommandTabSelected ? AsyncPacketProcessorMode.Transfer : AsyncPacketProcessorMode.Parse);
        }

        /// <summary>
        /// Читает версию модуля MC60 и пишет её в журнал
        /// </summary>
        public async Task GetMC60ModuleVersion()
        {
            // The first tuple item is logged as the module version and the second as the SDK.
            Tuple<string, string> version = await _commandProcessor.SendAndReceiveAnswerAsync(new MC60_ModuleVersionCommmand());
            LogModuleVersion("MC60", version);
        }

        /// <summary>
        /// Читает версию модуля A7672 и пишет её в журнал
        /// </summary>
        public async Task GetA7672ModuleVersion()
        {
            Tuple<string, string> version = await _commandProcessor.SendAndReceiveAnswerAsync(new A7672_ModuleVersionCommmand());
            LogModuleVersion("A7672", version);
        }

        /// <summary>
        /// Запускает обновление прошивки устройства по GPRS
        /// </summary>
        /// <returns>True, если устройство начало обновление</returns>
        public Task<bool> StartGprsFirmwareUpdateAsync()
        {
            return _commandProcessor.SendAndReceiveAnswerAsync(new GprsUpdateCommand());
        }

        private void LogModuleVersion(string moduleName, Tuple<string, string> version)
        {
            // Null means the version could not be read. A warning is logged and nothing is thrown.
            if (version == null)
            {
                _applicationLogger.Warn("Не удалось прочитать версию модуля {0}", moduleName);
                return;
            }

            _applicationLogger.Info("Модуль {0}: {1}, SDK: {2}", moduleName, version.Item1, version.Item2);
        }

        /// <summary>
        /// Запускает обработку команд и данных подключенного устройства (команды удалённому устройству
        /// завершаются CRLF, остальным - нулём), для удалённого устройства - и keep-alive
        /// </summary>
        private void OnDeviceConnected(object sender, EventArgs e)
        {
            // ActiveDevice is expected to be set whenever DeviceConnected is raised. This line
            // dereferences it without a check.
            IConnection connection = _deviceDispatcher.ActiveDevice.Connection;
            bool isRemoteConfiguration = IsRemoteConfiguration;

            // Data processing starts before command processing, so the connection is already being
            // read when the first command can be sent.
            _dataProcessor.Start(connection);
            _commandProcessor.Start(connection, isRemoteConfiguration ? CommandProtocolType.ADM6 : CommandProtocolType.ADMConfigurator);
            if (isRemoteConfiguration)
            {
                // Keep-alive runs only for remote connections. USB and Bluetooth connections never
                // start the timer.
                _remoteKeepAliveTimer.Start();
            }

            // Raised only after both processors are running, so subscribers can send commands
            // immediately.
            DeviceConnected?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Перед закрытием соединения останавливает обработку команд и данных
        /// </summary>
        private void OnDevicePrepareForDisconnect(object sender, EventArgs e)
        {
            // Subscribers are notified first, while the processors still run, so they can still
            // send commands before processing stops.
            DevicePrepareForDisconnect?.Invoke(this, EventArgs.Empty);
            StopCommandProcessing();
        }

        private async void OnRemoteKeepAliveTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Runs on a thread-pool thread every interval. The returned token is discarded, and no
            // answer is awaited.
            await _commandProcessor.SendCommandAsync(new AdmRcKeepAliveCommand());
        }
    }
}
