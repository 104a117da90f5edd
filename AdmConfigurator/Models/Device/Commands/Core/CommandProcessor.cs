using System;
using AdmConfigurator.Models.Device.Core;
using AdmConfigurator.Models.Device.Parser;
using GalaSoft.MvvmLight.Threading;
using NLog;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device.Commands.Core.Binary;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using Peldevio.Localization;

namespace AdmConfigurator.Models.Device.Commands.Core
{
    /// <summary>
    /// One background thread sends queued commands one at a time. Answers arrive through
    /// IDataProcessor.DataProcessed, which releases the next command. After a send, a caller gets a
    /// Guid token and redeems it once for the answer.
    /// </summary>
    internal class CommandProcessor : ICommandProcessor, IDataSubscriber<IDataProcessor>
    {
        #region Поля
        /// <summary>
        /// Таймаут ожидания отправки команды из очереди
        /// </summary>
        private const int NewCommandDequeueTimeout = 200;
        /// <summary>
        /// Таймаут ожидания отправки команды
        /// </summary>
        private const int CommandWaitForSendTimeout = 15000;
        /// <summary>
        /// Таймаут ожидания получения данных в отладочном режиме
        /// </summary>
        private const int DebugDataReceiveWaitTimeout = 3000;
        /// <summary>
        /// Событие готовности к отправке новой команды
        /// </summary>
        private readonly AutoResetEvent _readyToProcessCommandEvent;
        /// <summary>
        ///  Устройство/интерфейс для обработки команд
        /// </summary>
        private IConnection _deviceConnection;
        /// <summary>
        /// Очередь команд для обработки 
        /// </summary>
        private readonly BlockingCollection<WaitableCommand> _commandQueue;
        /// <summary>
        /// Текущая обрабатываемая команда(находящаяся в состоянии ожидания ответа)
        /// </summary>
        private WaitableCommand _currentCommand;
        /// <summary>
        /// Таблица отправленных команд с ответами, которые можно получить по специальному токену
        /// </summary>
        private readonly ConcurrentDictionary<Guid, WaitableCommand> _sentCommandTable;
        /// <summary>
        /// Логгер команд
        /// </summary>
        private readonly Logger _commandLogger = LogManager.GetLogger("CommandLogger");
        /// <summary>
        /// Обработчик потока данных (реакция на приход данных)
        /// </summary>
        private IDataProcessor _dataProcessor;
        /// <summary>
        /// Сериалайзер текстовых команд
        /// </summary>
        private readonly ICommandSerializer<string> _textCommandSerializer;
        /// <summary>
        /// Сериализатор бинарных команд
        /// </summary>
        private readonly ICommandSerializer<byte[]> _binaryCommandSerializer;
        /// <summary>
        /// Поток, работающий в качестве обработчика команд
        /// </summary>
        private Thread _commandProcessingThread;
        /// <summary>
        /// Событие ожидания ответа на команду
        /// </summary>
        public ManualResetEvent AnswerableCommandWasSentEvent { get; private set; }
        /// <summary>
        /// Флаг остановки обработки команд
        /// </summary>
        private bool _isStopped;
        /// <summary>
        /// Таймаут ожидания ответа на команду
        /// </summary>
        private int _currentCommandAnswerWaitTimeout;
        /// <summary>
        /// Флаг наличия дополнительных задержек после выполнения команды
        /// </summary>
        private bool _postExecutionTimeoutsEnabled;
        /// <summary>
        /// Флаг включения режима работы по старому протоколу (без обсчета контрольной суммы, паузы до особому алгоритму и т.д.)
        /// </summary>
        private bool _isLegacyDebugModeEnabled;
        /// <summary>
        /// Тип протокола для отправки команд
        /// </summary>
        private CommandProtocolType _sendCommandProtocolType;
        #endregion
        #region events
        /// <summary>
        /// Событие "Команда была отправлена"
        /// </summary>
        public event EventHandler OnCommandSent;
        #endregion
        #region Свойства
        /// <summary>
        /// Флаг того, последняя отправленная команда имеет тип KeepAlive
        /// </summary>
        public bool IsLastCommandKeepAlive { get; private set; }

        #endregion
        #region public-методы
        /// <summary>
        /// Конструктор
        /// </summary>
        public CommandProcessor()
        {
            _textCommandSerializer = new TextCommandSerializer();
            _binaryCommandSerializer = new BinaryCommandSerializer();
            _isLegacyDebugModeEnabled = false;
            _currentCommandAnswerWaitTimeout = 0;
            _postExecutionTimeoutsEnabled = false;
            // The event starts signalled so the first dequeued command does not wait for an answer
            // that was never requested.
            _readyToProcessCommandEvent = new AutoResetEvent(true);
            AnswerableCommandWasSentEvent = new ManualResetEvent(false);
            _sentCommandTable = new ConcurrentDictionary<Guid, WaitableCommand>();
            _commandQueue = new BlockingCollection<WaitableCommand>();
            _currentCommand = null;
            IsLastCommandKeepAlive = false;
        }
        /// <summary>
        /// Включить обработку команд устройства
        /// </summary>
        public void Start(IConnection deviceConnection, CommandProtocolType sendCommandProtocolType)
        {
            // Дожидаемся завершения предыдущего обработчика команд
            if (_isStopped)
            {
                // ClearCommandQueue in Stop sets the ready event, so the old thread leaves its
                // wait and sees _isStopped after at most the dequeue timeout or a post-execution
                // sleep.
                _commandProcessingThread?.Join();
            }

            // Устанавливаем соединение
            if (_deviceConnection == null)
            {
                // An existing connection is kept. A new one is taken only after Stop has cleared
                // the old one.
                _deviceConnection = deviceConnection;
            }

            // Даем сигнал на проход первой команды
            _readyToProcessCommandEvent.Set();

            // Сбрасываем флаг остановки
            _isStopped = false;
            IsLastCommandKeepAlive = false;

            // Применяем настройки команд
            _sendCommandProtocolType = sendCommandProtocolType;
            // Both serializers get the same protocol, because one queue may mix text and binary
            // commands.
            _textCommandSerializer.SetCommandProtocolType(sendCommandProtocolType);
            _binaryCommandSerializer.SetCommandProtocolType(sendCommandProtocolType);

            // Запускаем обработчик команд
            _commandProcessingThread 
                = new Thread(ProcessCommands, 102400 /* max stack size 100 Kb */)
                {IsBackground = true};
            // As a background thread it does not keep the process alive on exit.
            _commandProcessingThread.Start();
        }

        /// <summary>
        /// Выключить обработку команд
        /// </summary>
        public void Stop()
        {
            // The flag is set first so the worker loop exits. ClearCommandQueue then sets every
            // pending command's events, so awaiting callers wake instead of running to their
            // timeouts.
            _isStopped = true;
            _deviceConnection = null;
            IsLastCommandKeepAlive = false;
            ClearCommandQueue();
        }

        /// <summary>
        /// Установить флаг дополнительных таймаутов после выполнения команды
        /// </summary>
        /// <param name="postExecutionTimeoutsEnabled">Флаг добавочных таймаутов</param>
        public void SetPostExecutionTimeouts(bool postExecutionTimeoutsEnabled)
        {
            _postExecutionTimeoutsEnabled = postExecutionTimeoutsEnabled;
        }

        /// <summary>
        /// Включить/выключить "старый" режим работы ADMConfigurator
        /// </summary>
        /// <param name="isLegacyDebugModeEnabled">Флаг включения "старого" режима работы</param>
        public void SwitchLegacyDebugMode(bool isLegacyDebugModeEnabled)
        {
            _isLegacyDebugModeEnabled = isLegacyDebugModeEnabled;
            // Queued and waiting commands are released rather than sent under the new mode.
            ClearCommandQueue();
        }

        /// <summary>
        /// Отправка обычной команды без ответа асинхронно
        /// </summary>
        /// <param name="command">Объект отправляемой команды</param>
        public async Task SendCommandAsync(ICommand command)
        {
            if (_isStopped)
            {
                return;
            }
            var newCommand = new WaitableCommand(command);
            if (!_commandQueue.TryAdd(newCommand))
            {
                _commandLogger.Error("Не удалось добавить команду в очередь");
            }

            // Ждем отправки в очередь и выставляем событие
            if (!await newCommand.CommandSentEvent.WaitOneAsync(CommandWaitForSendTimeout))
            {
                // The wait ends when the worker writes the command, when ClearCommandQueue
                // releases it, or after 15000 ms. The method returns normally in every case, and a
                // timeout is only logged.
                _commandLogger.Error("Время ожидания для отправки команды истекло");
            }
        }

        /// <summary>
        /// Отправка команды с ответом асинхронно 
        /// </summary>
        /// <typeparam name="TAnswer">Тип ответа</typeparam>
        /// <param name="command">Объект отправляемой команды</param>
        /// <returns>Токен ожидания ответа на команду (null в случае ошибки)</returns>
        public async Task<Guid?> SendCommandAsync<TAnswer>(IAnswerableCommand<TAnswer> command)
        {
            // A stopped processor hands out no token, and SendAndReceiveAnswerAsync then yields
            // default(TAnswer).
            if (_isStopped)
            {
                return null;
            }
            var newCommand = new WaitableCommand(command);
            if (!_commandQueue.TryAdd(newCommand))
            {
                _commandLogger.Error("Не удалось добавить команду с ответом в очередь");
                return null;
            }

            // Ждем отправки в очередь и выставляем событие
            if (!await newCommand.CommandSentEvent.WaitOneAsync(CommandWaitForSendTimeout))
            {
                _commandLogger.Error("Превышено время ожидания отправки команды");
                return null;
            }

            // После успешной отправки генерируем токен ожидания ответа
            var receiveAnswerToken = Guid.NewGuid();
            // The token is created only after the write, so the table holds only commands that
            // reached the send step.
            if (!_sentCommandTable.TryAdd(receiveAnswerToken, newCommand))
            {
                _commandLogger.Error("Не удалось добавить токен ожидания ответа в таблицу");
                return null;
            }
            return receiveAnswerToken;
        }

        /// <summary>
        /// Получение ответа на ранее отправленную команду
        /// </summary>
        /// <typeparam name="TAnswer">Тип ответа</typeparam>
        /// <param name="commandToken">Токен отправленной команды</param>
        /// <returns>Полученные данные с устройства, преобразованные в ответ</returns>
        public async Task<TAnswer> ReceiveAnswerAsync<TAnswer>(Guid commandToken)
        {
            if (_isStopped)
            {
                return default(TAnswer);
            }
            // The finally below removes the token on every outcome. A token can therefore be
            // redeemed once, and a second call logs and returns default.
            if (!_sentCommandTable.TryGetValue(commandToken, out WaitableCommand sentCommand) 
                || sentCommand == null)
            {
                _commandLogger.Error("Не удалось добавить найти токен ожидания ответа в таблице");
                return default(TAnswer);
            }
            // The wait uses _currentCommandAnswerWaitTimeout. The worker sets it for the most
            // recently dequeued command, which may be later than this token's command.
            try
            {
                // Ждем ответа (с заранее установленным таймаутом)
                if (!await sentCommand.AnswerReceivedEvent.WaitOneAsync(_currentCommandAnswerWaitTimeout))
                {
                    // Переключаем парсинг потока данных на формат ответа команды
                    _dataProcessor.SwitchParser(sentCommand.PacketFormat);
                    // On timeout the parser is put back into this command's format and reset
                    // before the next answer is parsed.
                    _dataProcessor.ResetParser();
                    _commandLogger.Error("Превышено время ожидания ответа команды");
                    return default(TAnswer);
                }
                // The cast uses the caller's TAnswer. Redeeming a token with a different answer
                // type gives default.
                var command = sentCommand.GetInternalCommand() as IAnswerableCommand<TAnswer>;
                if (command == null)
                {
                    _commandLogger.Error("Команда, к которой ожидался ответ, не является командой с ответом");
                    return default(TAnswer);
                }
                return command.GetAnswer();
            }
            finally
            {
                // После завершения команды, токен нужно удалить из таблицы ожиданий
                _sentCommandTable.TryRemove(commandToken, out WaitableCommand commandToRemove);
            }
        }

        /// <summary>
        /// Отправка команды и ожидание ответа асинхронно
        /// </summary>
        /// <typeparam name="TAnswer">Тип ответа</typeparam>
        /// <param name="command">Команда для отправки</param>
        /// <returns>Ответ на команду</returns>
        public async Task<TAnswer> SendAndReceiveAnswerAsync<TAnswer>(IAnswerableCommand<TAnswer> command)
        {
            Guid? token  = await SendCommandAsync(command);
            if (token == null)
            {
                return default(TAnswer);
            }
            return await ReceiveAnswerAsync<TAnswer>(token.Value);
        }
        #endregion

        #region Методы
        /// <summary>
        /// Обработчик очереди команд(запускается в отдельном потоке)
        /// </summary>
        private void ProcessCommands()
        {
            try
            {
                _commandLogger.Info("ProcessCommands Thread Started");
                while (!_isStopped)
                {
                    // The 200 ms TryTake timeout lets the loop notice _isStopped while the queue
                    // is empty.
                    if (!_commandQueue.TryTake(out WaitableCommand command, NewCommandDequeueTimeout))
                    {
                        continue;
                    }
                    if (command == null)
                    {
                        throw new NullReferenceException("Из очереди была извлечена неинициализированная команда");
                    }
                    // Outside legacy mode, a command goes out only after the previous answer set
                    // the ready event, or after the previous command's answer timeout elapses. A
                    // timeout of 0 just tests the event. Legacy mode sends back to back.
                    if (!_isLegacyDebugModeEnabled)
                    {
                        _readyToProcessCommandEvent.WaitOne(_currentCommandAnswerWaitTimeout);
                        // WaitOne already clears the event on success. This Reset drops a Set that
                        // arrives after a timed-out wait, so a late answer cannot release the
                        // command after this one.
                        _readyToProcessCommandEvent.Reset();
                    }
                    // The parser is switched before the write, so the reply is read in the new
                    // command's format. It is switched only when the format changes.
                    if (_currentCommand == null || _currentCommand.PacketFormat != command.PacketFormat)
                    {
                        // Переключаем парсинг потока данных на формат ответа команды
                        _dataProcessor.SwitchParser(command.PacketFormat);
                    }
                    _currentCommand = command;
                    // The event is cleared before sending and set again below only if an answer is
                    // expected.
                    AnswerableCommandWasSentEvent.Reset();
                    // Under ADM6, every command except AdmRcKeepAliveCommand waits 35000 ms,
                    // whatever its own AnswerWaitTimeout.
                    if (_sendCommandProtocolType == CommandProtocolType.ADM6)
                    {
                        if ((_currentCommand.GetInternalCommand() is AdmRcKeepAliveCommand))
                        {
                            _currentCommandAnswerWaitTimeout = (int)_currentCommand.AnswerWaitTimeout;
                        }
                        else
                        {
                            _currentCommandAnswerWaitTimeout = 35000;
                        }
                    }
                    else
                    {
                        if (!_isLegacyDebugModeEnabled)
                        {
                            _currentCommandAnswerWaitTimeout = (int) _currentCommand.AnswerWaitTimeout;
                        }
                        else
                        {
                            // Legacy mode always uses a fixed 3000 ms.
                            _currentCommandAnswerWaitTimeout = DebugDataReceiveWaitTimeout;
                        }
                     }
                    // Сериализация команды
                    byte[] serializedCommand = SerializeCommand(_currentCommand);
                    // A command that is neither CommandBase<string> nor CommandBase<byte[]>, or
                    // that serializes to nothing, is skipped. Its CommandSentEvent is not set, so
                    // its sender waits the full 15000 ms.
                    if (serializedCommand == null || serializedCommand.Length == 0)
                    {
                        continue;
                    }
                    // отправка команды на устройство
                    _deviceConnection.Write(serializedCommand, 0, serializedCommand.Length);
                    // Запоминаем, была ли отправленная команда командой KeepAlive
                    IsLastCommandKeepAlive = _currentCommand.IsKeepAlive;
                    // Выставляем событие отправленной команды
                    _currentCommand.CommandSentEvent.Set();
                    // Генерируем соответствующее событие
                    RaiseOnCommandSent();
                    // Ожидаем получения ответа или таймаута (ответ только для команд с ответом)
                    if (_currentCommandAnswerWaitTimeout > 0 && !_isLegacyDebugModeEnabled)
                    {
                        // This is set only for commands that expect an answer, meaning a positive
                        // timeout outside legacy mode. OnDataProcessed resets it once the answer
                        // is complete.
                        AnswerableCommandWasSentEvent.Set();
                    }
                    // Обработка доп. таймаутов выполнения команд (если в А.Р.М. включен флаг доп. задержек) 
                    if (_postExecutionTimeoutsEnabled && (int) _currentCommand.PostExecutionWaitTimeout > 0)
                    {
                        // The sleep holds the worker, so the next command is delayed by
                        // PostExecutionWaitTimeout ms on top of the answer wait.
                        Thread.Sleep((int)_currentCommand.PostExecutionWaitTimeout);
                    }
                }
                _commandLogger.Info("ProcessCommands Thread Finished");
            }
            catch (Exception e)
            {
                // Any exception, from Write, a parser or a null command, ends the worker thread.
                // Queued commands are then no longer sent until Start creates a new thread.
                _commandLogger.Error(e, "ProcessCommands interrupt with an error");
            }
        }

        /// <summary>
        /// Подписка на событие обработки потока данных
        /// </summary>
        /// <param name="dataProcessor">Обработчик потока данных</param>
        public void Subscribe(IDataProcessor dataProcessor)
        {
            _dataProcessor = dataProcessor;
            dataProcessor.DataProcessed += OnDataProcessed;
        }
        
        /// <summary>
        /// Отписка от события обработки потока данных
        /// </summary>
        /// <param name="dataProcessor">Обработчик потока данных</param>
        public void UnSubscribe(IDataProcessor dataProcessor)
        {
            dataProcessor.DataProcessed -= OnDataProcessed;
        }

        /// <summary>
        /// Метод-обработчик события парсинга пакетов, поступающих через интерфейс к устройству
        /// </summary>
        /// <param name="sender">Источник</param>
        /// <param name="packetParsedEventArgs">Параметры обработанного пакета</param>
        private void OnDataProcessed(object sender, PacketParsedEventArgs packetParsedEventArgs)
        {
            // Asynchronous packets are not answers and must not complete the current command.
            if (packetParsedEventArgs.Format == PacketFormat.AsyncAnswerFormat)
            {
                return;
            }
            byte[] answerData = packetParsedEventArgs.Data;
            // Any other packet is taken as the answer to the last written command.
            ProcessCommandAnswer(_currentCommand, answerData);
            var internalMultipartCommand = _currentCommand.GetInternalCommand() as IMultiPartAnswerableCommand;
            // Если команда ожидает доп. части ответа - просто выходим, не выставляя событие "ответ на команду получен"
            if (internalMultipartCommand != null && !internalMultipartCommand.IsAnswerCompleted)
            {
                return;
            }
            // Иначе, выставляем событие "ответ на команду получен"
            _currentCommand.AnswerReceivedEvent.Set();
            // и даем сигнал отправки останутывшихся в очереди команд
            _readyToProcessCommandEvent.Set();
            AnswerableCommandWasSentEvent.Reset();
        }  
        /// <summary>
        /// Очистка очереди команд и таблицы обрабатываемых команд (для экстренного выключения обработки)
        /// </summary>
        private void ClearCommandQueue()
        {
            // Выставляем непройденное событие для текущей обрабатываемой команды
            if (_currentCommand != null)
            {
                // Setting both events wakes any SendCommandAsync or ReceiveAnswerAsync that is
                // waiting, instead of letting it run to its timeout.
                _currentCommand.AnswerReceivedEvent.Set();
                _currentCommand.CommandSentEvent.Set();
            }
            // TryTake without a timeout returns false if another thread emptied the queue in
            // between, which ends the loop.
            while (_commandQueue.Count > 0)
            {
                // Выставляем непройденное событие для остальных команд в очереди
                if (!_commandQueue.TryTake(out WaitableCommand commandToRemove)) break;
                if (commandToRemove != null)
                {
                    commandToRemove.AnswerReceivedEvent.Set();
                    commandToRemove.CommandSentEvent.Set();
                }
            }
            foreach (WaitableCommand command in _sentCommandTable.Values)
            {
                // Выставляем непройденное событие для отправленных команд
                if (command != null)
                {
                    command.AnswerReceivedEvent.Set();
                    command.CommandSentEvent.Set();
                }
            }
            // After clearing, outstanding tokens are unknown, and ReceiveAnswerAsync on them logs
            // and returns default.
            _sentCommandTable.Clear();
            // Ставим сигнал, чтобы обработчик смог выйти
            _readyToProcessCommandEvent.Set();
        }

        /// <summary>
        /// Сериализация команды в последовательность байт
        /// </summary>
        /// <param name="command">Команда</param>
        /// <returns>Последовательность байт, готовая к отправке через поток</returns>
        private byte[] SerializeCommand(WaitableCommand command)
        {
            ICommand sentCommand = command.GetInternalCommand();
            var textCommand = sentCommand as CommandBase<string>;
            if (textCommand != null)
            {
                // String-based commands are checked first. The serializer converts the string
                // according to the protocol set in Start.
                return _textCommandSerializer.Serialize(textCommand.CommandData);
            }
            var binaryCommand = sentCommand as CommandBase<byte[]>;
            if (binaryCommand != null)
            {
                return _binaryCommandSerializer.Serialize(binaryCommand.CommandData);
            }
            return null;
        }

        /// <summary>
        /// Десериализация данных в ответ на команду
        /// </summary>
        /// <param name="command">Команда</param>
        /// <param name="data">Десериализуемые данные</param>
        private void ProcessCommandAnswer(WaitableCommand command, byte[] data)
        {
            ICommand sentCommand = command.GetInternalCommand();
            var textCommand = sentCommand as CommandBase<string>;
            if (textCommand != null)
            {
                // The answer is decoded by the serializer of the same kind that encoded the
                // command.
                string answer = _textCommandSerializer.Deserialize(data);
                textCommand.ProcessAnswer(answer);
            }
            else
            {
                var binaryCommand = sentCommand as CommandBase<byte[]>;
                if (binaryCommand != null)
                {
                    byte[] answer = _binaryCommandSerializer.Deserialize(data);
                    binaryCommand.ProcessAnswer(answer);
                }
            }
        }

        /// <summary>
        /// Вывод отладочной информации для очистки очереди команд при отправке с неактивного окна
        /// </summary>
        /// <param name="format">Формат строки</param>
        /// <param name="parameters">Перечень параметров для форматирования</param>
        [System.Diagnostics.Conditional ("CLEAR_COMMAND_QUEUE_DEBUG")]
        private void LogClearQueueDebugMessage(string format, params object[] parameters)
        {

        }
        /// <summary>
        /// Вызов события "Команда бала отправлена"
        /// </summary>
        protected virtual void RaiseOnCommandSent()
        {
            // This is raised on the worker thread, so handlers that touch the UI must marshal the
            // call themselves.
            OnCommandSent?.Invoke(this, EventArgs.Empty);
        }
        #endregion
    }
}
