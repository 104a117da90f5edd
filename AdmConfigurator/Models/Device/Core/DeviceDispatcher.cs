using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device.Core.Adapter;
using NLog;

namespace AdmConfigurator.Models.Device.Core
{
    /// <summary>
    /// Диспетчер устройств: ведёт поиск устройств адаптерами, подключает найденное (или удалённое) устройство,
    /// держит активное устройство и отключает его по запросу или при потере связи.
    /// </summary>
    internal class DeviceDispatcher : IDeviceDispatcher
    {
        /// <summary>
        /// Таймаут ожидания завершения операции сопряжения Bluetooth перед подключением устройства
        /// </summary>
        private const int PairingOperationWaitTimeoutMilliseconds = 10000;

        private readonly ILogger _connectionLogger = LogManager.GetLogger("ApplicationLogger");

        /// <summary>
        /// Адаптеры по типам
        /// </summary>
        private readonly Dictionary<AdapterType, IAdapter> _adapters;

        /// <summary>
        /// Сигнал того, что операция сопряжения завершена (его же ждёт очистка неиспользуемых Bluetooth-устройств)
        /// </summary>
        private readonly AutoResetEvent _pairingOperationIsFinishedSignal;

        /// <summary>
        /// This lock guards _connectingDevice, ActiveDevice and the active adapter type and
        /// address. _discoveryAdapter and the restart flag are used outside it.
        /// </summary>
        private readonly object _sync = new object();

        /// <summary>
        /// Устройство, к которому выполняется подключение
        /// </summary>
        private IDevice _connectingDevice;

        /// <summary>
        /// Тип адаптера активного устройства
        /// </summary>
        private AdapterType _activeAdapterType;

        /// <summary>
        /// Адрес активного устройства у его адаптера (null у удалённого устройства)
        /// </summary>
        private string _activeDeviceAddress;

        /// <summary>
        /// Адаптер, которым ведётся поиск
        /// </summary>
        private IAdapter _discoveryAdapter;

        /// <summary>
        /// Запускать ли поиск заново после отключения устройства
        /// </summary>
        private bool _isDiscoveryStartOnConnectionLostEnabled;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="adapters">Адаптеры, которыми ищутся устройства</param>
        public DeviceDispatcher(params IAdapter[] adapters)
        {
            _adapters = new Dictionary<AdapterType, IAdapter>();
            foreach (IAdapter adapter in adapters)
            {
                // Dictionary.Add throws if two adapters report the same type.
                _adapters.Add(adapter.AdapterType, adapter);
                adapter.DeviceFound += OnAdapterDeviceFound;
                adapter.DeviceLost += OnAdapterDeviceLost;
            }

            // The signal starts set, so the first pairing wait passes at once. AutoResetEvent lets
            // only one waiter through for each Set.
            _pairingOperationIsFinishedSignal = new AutoResetEvent(true);
            _isDiscoveryStartOnConnectionLostEnabled = true;
        }

        public event EventHandler<AdaptersInitializedEventArgs> AdaptersInitialized;

        public event EventHandler DeviceConnected;

        public event EventHandler<ConnectionAttemptStatusChangedArgs> DeviceConnectionAttemptStatusChanged;

        public event EventHandler DevicePrepareForDisconnect;

        public event EventHandler<DeviceDisconnectedEventArgs> DeviceDisconnected;

        /// <summary>
        /// Подключенное устройство (null, если устройство не подключено)
        /// </summary>
        public IDevice ActiveDevice { get; private set; }

        /// <summary>
        /// Инициализирует адаптеры и сообщает, какие из них готовы к работе
        /// </summary>
        public void Initialize()
        {
            var adapterInitializationStates = new Dictionary<AdapterType, bool>();
            foreach (IAdapter adapter in _adapters.Values)
            {
                adapter.Initialize(_pairingOperationIsFinishedSignal);
                adapterInitializationStates[adapter.AdapterType] = adapter.IsInitialized;
            }

            AdaptersInitialized?.Invoke(this, new AdaptersInitializedEventArgs(adapterInitializationStates));
        }

        /// <summary>
        /// Отключает устройство и закрывает адаптеры
        /// </summary>
        public void Close()
        {
            // Restart is disabled first so the disconnect below does not start discovery again.
            // The device is disconnected before the adapters are closed.
            DisableDiscoveryStartOnConnectionLost();
            StopDiscovery();
            RequestDeviceDisconnect(false);

            foreach (IAdapter adapter in _adapters.Values)
            {
                adapter.Close();
            }
        }

        /// <summary>
        /// Запускает поиск устройств адаптером заданного типа
        /// </summary>
        /// <param name="adapterType">Тип адаптера</param>
        public void StartDiscovery(AdapterType adapterType)
        {
            IAdapter adapter;
            if (!_adapters.TryGetValue(adapterType, out adapter) || !adapter.IsInitialized)
            {
                return;
            }

            // Only a change of adapter stops the old search. For the same adapter, active devices
            // are cleared and discovery is started again.
            if (_discoveryAdapter != adapter)
            {
                StopDiscovery();
            }

            _discoveryAdapter = adapter;
            adapter.ClearActiveDevices();
            adapter.StartDiscovery();
        }

        /// <summary>
        /// Останавливает поиск устройств
        /// </summary>
        public void StopDiscovery()
        {
            // The field is cleared before stopping, so DeviceFound events raised meanwhile are
            // ignored by OnAdapterDeviceFound.
            IAdapter adapter = _discoveryAdapter;
            _discoveryAdapter = null;
            adapter?.StopDiscovery();
        }

        /// <summary>
        /// Тип адаптера подключенного устройства (null, если устройство не подключено)
        /// </summary>
        public AdapterType? GetActiveAdapterType()
        {
            lock (_sync)
            {
                return ActiveDevice == null ? (AdapterType?)null : _activeAdapterType;
            }
        }

        /// <summary>
        /// Подключает устройство, которое находится через сервер удалённой конфигурации
        /// </summary>
        /// <param name="device">Удалённое устройство</param>
        /// <returns>True, если устройство подключено</returns>
        public Task<bool> ConnectRemoteDeviceAsync(IDevice device)
        {
            StopDiscovery();
            return ConnectDeviceAsync(device, AdapterType.Remote, null);
        }

        /// <summary>
        /// Отключает устройство (и прерывает подключение, если оно выполняется)
        /// </summary>
        /// <param name="isErrorOccurred">Отключение из-за ошибки связи с устройством</param>
        public void RequestDeviceDisconnect(bool isErrorOccurred)
        {
            IDevice connectingDevice;
            lock (_sync)
            {
                // Clearing the connecting device under the lock lets ConnectDeviceAsync notice,
                // once the open finishes, that the attempt was cancelled.
                connectingDevice = _connectingDevice;
                _connectingDevice = null;
            }

            connectingDevice?.CloseConnection();

            AdapterType? adapterType = DisconnectActiveDevice(isErrorOccurred);
            // After an error, no restart happens here.
            if (adapterType.HasValue && !isErrorOccurred)
            {
                RestartDiscovery(adapterType.Value);
            }
        }

        public void EnableDiscoveryStartOnConnectionLost()
        {
            _isDiscoveryStartOnConnectionLostEnabled = true;
        }

        public void DisableDiscoveryStartOnConnectionLost()
        {
            _isDiscoveryStartOnConnectionLostEnabled = false;
        }

        public void SetDeviceNameImeiPart(string deviceNameImeiPart)
        {
            foreach (IAdapter adapter in _adapters.Values)
            {
                adapter.SetDeviceNameImeiPart(deviceNameImeiPart);
            }
        }

        public void SetImeiFilterState(bool isImeiFilterEnabled)
        {
            foreach (IAdapter adapter in _adapters.Values)
            {
                adapter.SetImeiFilterState(isImeiFilterEnabled);
            }
        }

        /// <summary>
        /// Открывает соединение с устройством и делает его активным
        /// </summary>
        /// <param name="device">Устройство</param>
        /// <param name="adapterType">Тип адаптера устройства</param>
        /// <param name="deviceAddress">Адрес устройства у его адаптера</param>
        /// <returns>True, если устройство подключено</returns>
        private async Task<bool> ConnectDeviceAsync(IDevice device, AdapterType adapterType, string deviceAddress)
        {
            lock (_sync)
            {
                // Only one device at a time is allowed. A call made while another is connecting or
                // connected returns false and leaves that device untouched.
                if (_connectingDevice != null || ActiveDevice != null)
                {
                    return false;
                }

                _connectingDevice = device;
            }

            // This is subscribed before opening so that status changes during the attempt are
            // forwarded.
            device.ConnectionAttemptStatusChanged += OnDeviceConnectionAttemptStatusChanged;

            // Only Bluetooth waits for pairing, for up to 10 seconds. If the wait gives false, the
            // connection goes ahead anyway and the signal is not set afterwards.
            bool isPairingSignalTaken = adapterType == AdapterType.Bluetooth
                && await _pairingOperationIsFinishedSignal.WaitOneAsync(PairingOperationWaitTimeoutMilliseconds);
            bool isConnected;
            try
            {
                isConnected = await device.OpenConnectionAsync();
            }
            finally
            {
                // The signal is released in finally so that a throwing OpenConnectionAsync does
                // not leave pairing blocked.
                if (isPairingSignalTaken)
                {
                    _pairingOperationIsFinishedSignal.Set();
                }
            }

            lock (_sync)
            {
                // подключение могли прервать запросом отключения
                isConnected = isConnected && _connectingDevice == device;
                if (_connectingDevice == device)
                {
                    _connectingDevice = null;
                }

                if (isConnected)
                {
                    // ConnectionLost is subscribed only for a device that becomes active, inside
                    // the same lock.
                    device.ConnectionLost += OnDeviceConnectionLost;
                    ActiveDevice = device;
                    _activeAdapterType = adapterType;
                    _activeDeviceAddress = deviceAddress;
                }
            }

            if (!isConnected)
            {
                device.ConnectionAttemptStatusChanged -= OnDeviceConnectionAttemptStatusChanged;
                device.CloseConnection();
                _connectionLogger.Info("Не удалось подключить устройство. Адаптер: {0}", adapterType);
                return false;
            }

            _connectionLogger.Info("Устройство подключено. Адаптер: {0}", adapterType);
            DeviceConnected?.Invoke(this, EventArgs.Empty);
            return true;
        }

        /// <summary>
        /// Отключает активное устройство
        /// </summary>
        /// <param name="isErrorOccurred">Отключение из-за ошибки связи с устройством</param>
        /// <returns>Тип адаптера отключенного устройства (null, если устройство не было подключено)</returns>
        private AdapterType? DisconnectActiveDevice(bool isErrorOccurred)
        {
            IDevice device;
            AdapterType adapterType;
            lock (_sync)
            {
                // ConnectionLost is removed before the prepare event, so a loss during that phase
                // does not start a second disconnect.
                device = ActiveDevice;
                if (device == null)
                {
                    return null;
                }

                adapterType = _activeAdapterType;
                device.ConnectionLost -= OnDeviceConnectionLost;
            }

            // ActiveDevice is still set while these handlers run, so they can still talk to the
            // device.
            DevicePrepareForDisconnect?.Invoke(this, EventArgs.Empty);

            lock (_sync)
            {
                ActiveDevice = null;
            }

            device.ConnectionAttemptStatusChanged -= OnDeviceConnectionAttemptStatusChanged;
            device.CloseConnection();
            _connectionLogger.Info("Устройство отключено. Адаптер: {0}. Ошибка связи: {1}", adapterType, isErrorOccurred);

            // This is raised only after the connection has been closed.
            DeviceDisconnected?.Invoke(this, new DeviceDisconnectedEventArgs(isErrorOccurred, adapterType));
            return adapterType;
        }

        /// <summary>
        /// Запускает поиск заново тем же адаптером, если это разрешено
        /// </summary>
        /// <param name="adapterType">Тип адаптера отключенного устройства</param>
        private void RestartDiscovery(AdapterType adapterType)
        {
            // Remote devices never restart discovery.
            if (_isDiscoveryStartOnConnectionLostEnabled && adapterType != AdapterType.Remote)
            {
                StartDiscovery(adapterType);
            }
        }

        /// <summary>
        /// Found events from any adapter other than the current discovery adapter are ignored.
        /// </summary>
        private async void OnAdapterDeviceFound(object sender, AdapterDeviceEventArgs e)
        {
            IAdapter adapter = (IAdapter)sender;
            if (_discoveryAdapter != adapter)
            {
                return;
            }

            lock (_sync)
            {
                if (_connectingDevice != null || ActiveDevice != null)
                {
                    return;
                }
            }

            // Discovery stops before connecting, so later found events do not start more attempts.
            StopDiscovery();
            _connectionLogger.Info("Найдено устройство. Адрес: {0}. Адаптер: {1}", e.DeviceAddress, e.AdaterType);
            await ConnectDeviceAsync(adapter.DeviceFactory.CreateDevice(e.DeviceAddress), e.AdaterType, e.DeviceAddress);
        }

        private void OnAdapterDeviceLost(object sender, AdapterDeviceEventArgs e)
        {
            lock (_sync)
            {
                // Only a loss of the exact active device, with the same adapter type and address,
                // counts.
                if (ActiveDevice == null || _activeAdapterType != e.AdaterType || _activeDeviceAddress != e.DeviceAddress)
                {
                    return;
                }
            }

            _connectionLogger.Info("Устройство пропало. Адрес: {0}. Адаптер: {1}", e.DeviceAddress, e.AdaterType);
            // This is handled like a connection loss, so discovery may restart.
            OnDeviceConnectionLost(sender, EventArgs.Empty);
        }

        private void OnDeviceConnectionLost(object sender, EventArgs e)
        {
            AdapterType? adapterType = DisconnectActiveDevice(true);
            if (adapterType.HasValue)
            {
                RestartDiscovery(adapterType.Value);
            }
        }

        private void OnDeviceConnectionAttemptStatusChanged(object sender, ConnectionAttemptStatusChangedArgs e)
        {
            DeviceConnectionAttemptStatusChanged?.Invoke(this, e);
        }
    }
}
