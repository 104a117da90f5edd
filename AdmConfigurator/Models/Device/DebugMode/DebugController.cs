using System;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Parser;
using NLog;

namespace AdmConfigurator.Models.Device.DebugMode
{
    /// <summary>
    /// Контроллер отладочного режима устройства. Предоставляет команды записи уровней лога,
    /// подписывается на события пакетов, парсит и транслирует пользовательу отладочные сообщения
    /// от устройства.
    /// </summary>
    internal class DebugController : IDebugController, IDataSubscriber<IDataProcessor>
    {
        /// <summary>
        /// Задержка перед фактическим выполнением команды "восстановления исходных настроек
        /// параметров отладочного лога". Обязательное ожидание введено, т.к. в некоторых случаях
        /// устройство не успевало полностью передать отладочные в ключенные настройки, после чего
        /// команда сброса настроек на устройстве выполнялась раньше, отчего в конфигураторе выводились
        /// лишние данные, которые в противном случае при ожидании были бы отключены.
        /// </summary>
        private const int ResetDebugChannelsAnswerWaitTimeout = 500;

        /// <summary>
        /// Значение битовой маски, соответствующее отключенному текущему логу.
        /// </summary>
        private const int NoChannelsEnabled = 0;

        /// <summary>
        /// Процессор команд.
        /// </summary>
        private readonly ICommandProcessor _commandProcessor;

        /// <summary>
        /// Сериализатор команд.
        /// </summary>
        private readonly TextCommandSerializer _textDataSerializer;

        /// <summary>
        /// Логгер команд.
        /// </summary>
        private readonly ILogger _commandLogger = LogManager.GetLogger("CommandLogger");

        /// <summary>
        /// Событие, генерируемое при получении онлайн-отладочных данных.
        /// Передает пришедшие с устройства данные.
        /// </summary>
        public event EventHandler<StringDataEventArgs> DebugOutputReceived;

        /// <summary>
        /// Событие, генерируемое при успешной записи значения битовой маски
        /// отвечающей за настройку разрешения на вывод в отладочном режиме
        /// различных внутренних сообщений.
        /// Передает записанные в устройство отладочные каналы. Используется
        /// как триггер после подачи команды на устройство для вызова операции
        /// проверки того, что оно успешно с ней справилось.
        /// </summary>
        public event EventHandler<DebugChannelWrittenEventArgs> DebugChannelsWritten;

        /// <summary>
        /// Значение отладочных каналов, которые можно включить и отправить на устройство
        /// посредством системы событий.
        /// </summary>
        public int DebugChannels { get; set; }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="commandProcessor"></param>
        public DebugController(ICommandProcessor commandProcessor)
        {
            _commandProcessor = commandProcessor;
            // The mask starts empty. WriteDebugChannels called before any SwitchDebugChannel
            // therefore sends 0, which turns every channel off.
            DebugChannels = NoChannelsEnabled;
            _textDataSerializer = new TextCommandSerializer();
        }

        /// <summary>
        /// Отправить в устройство установленные пользователем настройки уровня отладочного лога.
        /// </summary>
        public async Task WriteDebugChannels()
        {
            // True only when the device echoed the exact mask. On any other answer no event is
            // raised, so DebugChannelsWritten subscribers never see a rejected mask.
            var channelsWritten = await SendDebugChannelsWriteCommand(DebugChannels);
            if (channelsWritten)
            {
                // DebugChannels is read again here, after the await, rather than taken from the
                // value that was sent.
                RaiseDebugChannelsWritten(new DebugChannelWrittenEventArgs(DebugChannels));
            }
        }

        /// <summary>
        /// Восстановить исходные настройки уровня отладочного лога.
        /// </summary>
        public async Task ResetDebugChannels()
        {
            // The result of the write is ignored. The delay below runs whether or not the device
            // confirmed the zero mask.
            await SendDebugChannelsWriteCommand(NoChannelsEnabled);
            // Обязательное ожидание. См. комментарий к ResetDebugChannelsAnswerWaitTimeout.
            await Task.Delay(ResetDebugChannelsAnswerWaitTimeout);
        }

        /// <summary>
        /// Функция переключения настроек уровня отладочного лога.
        /// </summary>
        /// <param name="debugChannelType"></param>
        /// <param name="isEnabled"></param>
        public void SwitchDebugChannel(int debugChannelType, bool isEnabled)
        {
            var channels = DebugChannels;
            // One bit per channel. For example, debugChannelType 3 gives bitMask 8 (binary 1000).
            // C# uses only the low 5 bits of an int shift count, so 32 gives 1 and 33 gives 2.
            var bitMask = (1 << debugChannelType);
            channels = isEnabled ? BitHelper.SetMask(channels, bitMask) : BitHelper.ClearMask(channels, bitMask);
            // Only the local value changes here. Nothing reaches the device until
            // WriteDebugChannels is called.
            DebugChannels = channels;
        }

        /// <summary>
        /// Подписаться на события, генерируемые анализатором пакетов.
        /// </summary>
        /// <param name="dataProcessor"></param>
        public void Subscribe(IDataProcessor dataProcessor)
        {
            // Each Subscribe adds another handler. Subscribing twice to the same processor
            // delivers every packet twice, and each UnSubscribe removes only one of them.
            dataProcessor.DataProcessed += OnDataProcessed;
        }

        /// <summary>
        /// Отписаться от событий, генерируемых анализатором пакетов.
        /// </summary>
        /// <param name="dataProcessor"></param>
        public void UnSubscribe(IDataProcessor dataProcessor)
        {
            dataProcessor.DataProcessed -= OnDataProcessed;
        }

        /// <summary>
        /// Слушатель событий, генерируемых анализатором пакетов.
        /// Обрабатывает пакеты форматов:
        ///   - Синхронные ответы (кроме ответов на Keep Alive команды)
        ///   - Асинхронные (онлайн) данные с сообщением
        ///   - Ответы CAN шины
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDataProcessed(object sender, PacketParsedEventArgs e)
        {
            // This handler sees every parsed packet, so every format the data processor can
            // produce must have a case here.
            switch (e.Format)
            {
                case PacketFormat.SyncAnswerFormat:
                    // Ответы на Keep Alive команды не выводятся
                    if (!_commandProcessor.IsLastCommandKeepAlive)
                    {
                        ProcessSyncDebugData(e);
                    }
                    break;
                case PacketFormat.AsyncAnswerFormat:
                    ProcessAsyncDebugData(e);
                    break;
                case PacketFormat.CanBusAnswerFormat:
                    // CAN bus answers are decoded as whole-packet text, the same way as sync
                    // answers.
                    ProcessSyncDebugData(e);
                    break;
                default:
                    // Thrown inside the DataProcessed handler, so it propagates to the code that
                    // raised that event.
                    throw new ArgumentOutOfRangeException(
                        $"Обработчик отладочных сообщений получил неизвестный формат пакета: {e.Format}");
            }
        }

        /// <summary>
        /// Обработать синхронные данные.
        /// Данные разбираются как ASCII текст и передаются пользователю.
        /// </summary>
        /// <param name="e"></param>
        private void ProcessSyncDebugData(PacketParsedEventArgs e)
        {
            string outputMessage;
            var data = e.Data;

            if (e.Format == PacketFormat.AsyncAnswerFormat)
            {
                // Простая сверка на минимальный размер пакета.
                // 1 байт - признак типа пакета, 1 байт - минимальная длина строки ASCII команды.
                if (data.Length <= 1)
                {
                    return;
                }
                // Парсинг в формате ASCII текста.
                outputMessage = _textDataSerializer.Deserialize(data, 1, data.Length - 1);
            }
            else
            {
                outputMessage = _textDataSerializer.Deserialize(data);
            }
            RaiseDebugOutputDataReceived(new StringDataEventArgs(outputMessage));            
        }

        /// <summary>
        /// Обработать асинхронные сообщения устройства: отладочные данные и
        /// сообщения об ошибках.
        /// </summary>
        /// <param name="e"></param>
        private void ProcessAsyncDebugData(PacketParsedEventArgs e)
        {
            // The first byte is the type marker, so a packet must carry at least one text byte
            // after it.
            var data = e.Data;
            // Простая сверка на минимальный размер пакета.
            // 1 байт - признак типа пакета, 1 байт - минимальная длина строки ASCII команды.
            if (data.Length <= 1)
            {
                return;
            }

            // Проверка первого байта - признак типов асинхронных ответов.
            var isDebugDataPack = data[0] == 0x3;
            var isErrorFaiLog = data[0] == 0xA;
            // Only these two type markers are shown to the user. Packets with any other first byte
            // are dropped without output.
            if (!isDebugDataPack && !isErrorFaiLog)
            {
                return;
            }

            // Парсинг в формате ASCII текста.
            var messageLength = data.Length - 1;
            var debugMessage = _textDataSerializer.Deserialize(data, 1, messageLength);

            // Если парсить не удалось, обработать в клиентском приложении нечего.
            if (debugMessage == null)
            {
                return;
            }

            // В лог команд пишутся только отладочные сообщения.
            if (isDebugDataPack)
            {
                _commandLogger.Trace("<- {0}", debugMessage);
            }

            RaiseDebugOutputDataReceived(new StringDataEventArgs(debugMessage));
        }

        /// <summary>
        /// Отправить команду установки отладочного лога.
        /// </summary>
        /// <returns></returns>
        private async Task<bool> SendDebugChannelsWriteCommand(int debugChannels)
        {
            var sendTextCommand = new DebugModeCommand(debugChannels);
            // The device answers with the mask it applied. Any mismatch counts as failure.
            var answer = await _commandProcessor.SendAndReceiveAnswerAsync<int>(sendTextCommand);
            return answer == debugChannels;            
        }

        /// <summary>
        /// Handlers run synchronously on the thread that called this method. For debug output, that
        /// is the thread processing packets.
        /// </summary>
        protected virtual void RaiseDebugOutputDataReceived(StringDataEventArgs e)
        {
            DebugOutputReceived?.Invoke(this, e);
        }

        protected virtual void RaiseDebugChannelsWritten(DebugChannelWrittenEventArgs e)
        {
            DebugChannelsWritten?.Invoke(this, e);
        }
    }
}
