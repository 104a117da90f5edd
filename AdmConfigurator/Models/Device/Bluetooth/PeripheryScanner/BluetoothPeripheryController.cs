using System;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device.AsyncMessageProcessing;
using AdmConfigurator.Models.Device.Bluetooth.PeripheryScanner;
using AdmConfigurator.Models.Device.Commands.BluetoothPeriphery;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Parser;

namespace AdmConfigurator.Models.Device.Bluetooth.PeripheryScanner
{
    /// <summary>
    /// Объект для работы с сканером периферийного устройства.
    /// По средством данного объекта мы дёргаем команды bts и hsconnect, а также следим за тем что нам ответят
    /// </summary>
    internal class BluetoothPeripheryController : IBluetoothPeripheryController, IDataSubscriber<IAsyncPacketProcessor>
    {
        private readonly ICommandProcessor _commandProcessor;
        private readonly IAsyncAnswerPayloadExtractor _asyncAnswerPayloadExtractor;

        /// <summary>
        /// придёт когда мы нашли периферийку
        /// </summary>
        public event EventHandler<BluetoothPeripheryDeviceFoundArgs> BluetoothPeripheryDeviceFound;

        /// <summary>
        /// событие о том что мы завершили сканирование
        /// (приходит, когда устройство сообщает в ответе BTSCANSTART, что сканирование остановлено)
        /// </summary>
        public event EventHandler BluetoothPeripheryScanIsCompleted;

        /// <summary>
        /// событие о том что подключились к хедсету/отключились - 
        /// сразу придёт то сообщение о том что получилось/не получилось и к какому состоянию мы хотели прийти. 
        /// </summary>
        public event EventHandler<HeadsetConnectionOperationResultArgs> HeadsetConnectionOperationIsFinished;

        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="commandProcessor">процессор команд - для того чтобы слать асинхронные команды</param>
        /// <param name="asyncAnswerPayloadExtractor">экстрактор - для того чтобы вычленять полезную нагрузку ответа (без хеадеров и т.д)</param>
        public BluetoothPeripheryController(ICommandProcessor commandProcessor, IAsyncAnswerPayloadExtractor asyncAnswerPayloadExtractor)
        {
            _commandProcessor = commandProcessor;
            _asyncAnswerPayloadExtractor = asyncAnswerPayloadExtractor;
        }

        /// <inheritdoc />
        public async Task<bool> StartScanAsync()
        {
            // The bool is only the device's answer to the start command. Found devices and the end
            // of the scan arrive later as async BTSCANSTART packets, handled in
            // OnAsyncPacketParsed.
            var cmd = new BluetoothScanStartCommand();
            return await _commandProcessor.SendAndReceiveAnswerAsync<bool>(cmd);
        }

        /// <inheritdoc />
        public async Task<bool> StopScanAsync()
        {
            var cmd = new BluetoothScanStopCommand();
            return await _commandProcessor.SendAndReceiveAnswerAsync<bool>(cmd);
        }

        /// <inheritdoc />
        public Task<bool> ConnectHeadsetAsync(string headsetAddress)
        {
            // The result of the operation also arrives later as an HSCONNECT packet. It is raised
            // as HeadsetConnectionOperationIsFinished with the address and the requested state, so
            // handlers can match it to this call.
            var cmd = new HeadsetConnectionOperationCommand(headsetAddress, true);
            return _commandProcessor.SendAndReceiveAnswerAsync<bool>(cmd);
        }

        /// <inheritdoc />
        public Task<bool> DisconnectHeadsetAsync(string headsetAddress)
        {
            var cmd = new HeadsetConnectionOperationCommand(headsetAddress, false);
            return _commandProcessor.SendAndReceiveAnswerAsync<bool>(cmd);
        }

        /// <inheritdoc />
        public Task<BluetoothDeviceInformation> GetBluetoothDeviceInfoAsync()
        {
            var cmd = new BluetoothDeviceInformationCommand();
            return _commandProcessor.SendAndReceiveAnswerAsync<BluetoothDeviceInformation>(cmd);
        }

        /// <summary>
        /// метод подписки
        /// </summary>
        /// <param name="asyncPacketProcessor">объект асинхронного пакета</param>
        public void Subscribe(IAsyncPacketProcessor asyncPacketProcessor)
        {
            // A null processor is ignored. Events are multicast, so subscribing twice attaches the
            // handler twice and every found device would be raised twice. Pair each Subscribe with
            // one UnSubscribe on the same processor.
            if (asyncPacketProcessor != null)
                asyncPacketProcessor.AsyncPacketParsed += OnAsyncPacketParsed;
        }

        /// <summary>
        /// метод отписки
        /// </summary>
        /// <param name="asyncPacketProcessor">объект асинхронного пакета</param>
        public void UnSubscribe(IAsyncPacketProcessor asyncPacketProcessor)
        {
            if (asyncPacketProcessor != null)
                asyncPacketProcessor.AsyncPacketParsed -= OnAsyncPacketParsed;
        }

        /// <summary>
        /// при получении асинхронного пакета нам нужно понять не наши ли это сообщения о том что
        /// нашли периферию или подключились к хедсету/отключились от нет
        /// </summary>
        private void OnAsyncPacketParsed(object sender, AsyncAnswerParsedArgs e)
        {
            string name = e.Command;
            string content = e.AnswerContent;

            if (name == "BTSCANSTART")
            {
                var payload = _asyncAnswerPayloadExtractor.ExtractPayload<Tuple<bool, string, string>>(name, content);
                // A null payload drops the packet without raising any event.
                if (payload == null) return;
                //тот вариант когда пришёл статус - что сканирование остановилось
                if (payload.Item1)
                {
                    // A stop status carries no device, so the name and address are not read.
                    RaiseBluetoothPeripheryScanIsCompleted();
                    return;
                }
                var deviceName = payload.Item2;
                var deviceAddress = payload.Item3;

                // Devices without an address are never reported, whatever their name.
                bool isSuitable = FilterDeviceName(deviceName, deviceAddress);
                if (isSuitable)
                    RaiseBluetoothPeripheryDeviceFound(deviceName, deviceAddress);
            }

            if (name == "HSCONNECT")
            {
                // The tuple order is address, success, desired state, and it is passed to the
                // event in that order.
                var payload = _asyncAnswerPayloadExtractor.ExtractPayload<Tuple<string, bool, bool>>(name, content);
                if (payload == null) return;

                var headsetDeviceAddress = payload.Item1;
                var isOperationSuccessful = payload.Item2;
                var desiredConnectionState = payload.Item3;

                RaiseHeadsetConnectionOperationIsFinished(headsetDeviceAddress, isOperationSuccessful, desiredConnectionState);
            }
        }

        /// <summary>
        /// фильтр устройства - пропускаем устройства с адресом, имя которых пустое или не начинается на adm
        /// </summary>
        /// <param name="deviceName">имя устройства</param>
        /// <param name="deviceAddress">адрес устройства</param>
        /// <returns>true - устройство нужно показать</returns>
        private bool FilterDeviceName(string deviceName, string deviceAddress)
        {
            // The address is checked first, so a device with no address is hidden even if its name
            // would pass.
            if (string.IsNullOrWhiteSpace(deviceAddress)) return false;
            // An empty or whitespace-only name is shown, because only names that start with adm
            // are excluded.
            if (string.IsNullOrWhiteSpace(deviceName)) return true;

            var admPart = "adm";

            // The match is case-insensitive through ToLower. "ADM-01" and "Adm_x" are hidden.
            // "Headset adm" is shown because adm is not at the start.
            if (!deviceName.ToLower().StartsWith(admPart))
                return true;

            return false;
        }

        /// <summary>
        /// рейзим событие о том что мы нашли периферию
        /// </summary>
        /// <param name="name">имя устройства</param>
        /// <param name="address">адрес устройства</param>
        protected virtual void RaiseBluetoothPeripheryDeviceFound(string name, string address)
        {
            var eventArgs = new BluetoothPeripheryDeviceFoundArgs(name, address);
            BluetoothPeripheryDeviceFound?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// рейзим событие о том что мы закончили искать периферию
        /// </summary>
        protected virtual void RaiseBluetoothPeripheryScanIsCompleted()
        {
            // Handlers get null here, not EventArgs.Empty, so they must not dereference the args.
            BluetoothPeripheryScanIsCompleted?.Invoke(this, null);
        }

        /// <summary>
        /// рейзим событие о том что мы закончили подключаться к хедсету или отключаться
        /// </summary>
        /// <param name="headsetAddress">адрес хедсета</param>
        /// <param name="isOperationSuccessful">операция успешна?</param>
        /// <param name="desiredConnectionState">желаемый статус соединения</param>
        protected virtual void RaiseHeadsetConnectionOperationIsFinished(string headsetAddress,
            bool isOperationSuccessful, bool desiredConnectionState)
        {
            var eventArgs = new HeadsetConnectionOperationResultArgs(headsetAddress, isOperationSuccessful,
                desiredConnectionState);
            HeadsetConnectionOperationIsFinished?.Invoke(this, eventArgs);
        }
    }

    /// <summary>
    /// Аргументы события одключении/отключении хедсета
    /// </summary>
    internal class HeadsetConnectionOperationResultArgs : EventArgs
    {
        /// <summary>
        /// Мак-адрес хедсета
        /// </summary>
        public string Address { get; }

        /// <summary>
        /// Успешное подключение/отключение
        /// </summary>
        public bool Success { get; }

        /// <summary>
        /// Желаемое состояние: true - подключение, false - отключение
        /// </summary>
        public bool DesiredConnectionState { get; }

        /// <summary>
        /// The values are fixed at construction, so a handler cannot change what later handlers of
        /// the same event see.
        /// </summary>
        public HeadsetConnectionOperationResultArgs(string address, bool success, bool desiredConnectionState)
        {
            Address = address;
            Success = success;
            DesiredConnectionState = desiredConnectionState;
        }
    }
}
