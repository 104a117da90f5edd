using System;
using System.Threading;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Core;
using AdmConfigurator.Models.Logging;
using NLog;

namespace AdmConfigurator.Models.Device.Parser
{
	/// <summary>
	/// Runs a background loop that reads from the connection through the active parser and
	/// re-raises that parser's PacketParsed as DataProcessed.
	/// </summary>
	internal class DataProcessor : IDataProcessor
	{
		public event EventHandler<PacketParsedEventArgs> DataProcessed;
		private readonly IParserStorage _parserStorage;
		private readonly AutoResetEvent _parserIsIdleEvent;
		private IParser _parser;
		private IConnection _deviceConnection;
		private readonly ILogger _errorLogger = LogManager.GetLogger("ErrorLogger");
		private readonly ILogger _applicationLogger = LogManager.GetLogger("ApplicationLogger");
		private readonly ICommandProcessor _commandProcessor;
		private Thread _dataProcessingThread;
		private bool _isProcessingData;
		private const int ReadRequestCountThreshold = 30;
		private const int AnswerableCommandWaitTimeoutMilliseconds = 100;
		private const int ParserIdleStateWaitTimeoutMilliseconds = 100;
		private const int NoDataDelayMilliseconds = 100;
		private const int DataProcessingThreadStackSize = 1024 * 100;

		public DataProcessor(ICommandProcessor commandProcessor)
		{
			_commandProcessor = commandProcessor;
			// Starts signaled so the first read or switch does not block. The event works as a
			// lock around parser use: WaitOne takes it and Set releases it.
			_parserIsIdleEvent = new AutoResetEvent(true);
			_parserStorage = new ParserStorage();
			_parser = _parserStorage.GetParser(PacketFormat.SyncAnswerFormat); // формат по умолчанию, т.к. только с ним сталкиваемся если не работает 920 модуль
			_parser.PacketParsed += OnPacketParsed;
		}

		public void Start(IConnection deviceConnection)
		{
			_deviceConnection = deviceConnection;
			_parserStorage.Initialize(_deviceConnection);

			_isProcessingData = true;
			// A background thread does not keep the process alive on exit. It gets a 100 KB stack.
			_dataProcessingThread = new Thread(ProcessDataFromConnection, DataProcessingThreadStackSize) {IsBackground = true};
			_dataProcessingThread.Start();
		}

		public void Stop()
		{
			// Only clears the flag. The loop checks it at the top of each iteration, and the
			// thread is not joined.
			_isProcessingData = false;
			_deviceConnection = null;
		}

		public void SwitchParser(PacketFormat packetFormat)
		{
			// Waits at most 100 ms. If that times out, the swap goes ahead anyway, and Set below
			// marks the parser idle in either case.
			_parserIsIdleEvent.WaitOne(ParserIdleStateWaitTimeoutMilliseconds); // парсер может работать с данными которые были прочитаны с COM-порта, но не обработаны
			// The handler moves with the parser, so only the active parser feeds DataProcessed.
			_parser.PacketParsed -= OnPacketParsed;
			_parser = _parserStorage.GetParser(packetFormat);
			_parser.PacketParsed += OnPacketParsed;
			_parserIsIdleEvent.Set();
		}

		public void ResetParser()
		{
			// когда команда провалилась, то парсер не переходит в начальное состояние, потому что могут получиться два ответа на одну команду, из-за этого
			// «отваливаются» последующие ответы, т.к. получаем не то, что ожидаем
				_parser.ResetState();
		}

		private void ProcessDataFromConnection()
		{
			try
			{
				var readRequestCount = 0; // сколько запросов на чтение данных с момента последней отправки состоялось
				var smartDelay = new SmartDelay(NoDataDelayMilliseconds);
				while (_isProcessingData)
				{
					var isDataAvailable = _deviceConnection.DataAvailable;
					// With no data, a read is forced once more than 30 sent answerable commands
					// have been counted, that is, on the 31st.
					if (isDataAvailable || readRequestCount > ReadRequestCountThreshold)
					{
						readRequestCount = 0;
						_applicationLogger.Trace("Try read data. Cause: {0}.", isDataAvailable ? "DataAvailable" : "Command was sent");

						// Same bounded 100 ms wait as in SwitchParser, so a parser swap holds up a
						// read for no longer than that.
						_parserIsIdleEvent.WaitOne(ParserIdleStateWaitTimeoutMilliseconds);
						_parser.ReadAndParseData();
						_parserIsIdleEvent.Set();
					}
					else
					{
						// если нет данных, то логично отправить запрос на чтение, но если слишком часто отправлять команды на чтение, то мы не дадим команде отправиться
						// т.к. поток приёма имеет высокий приоритет (ниже, чем у отправки, но выше, чем у GUI)
						if (_commandProcessor.AnswerableCommandWasSentEvent.WaitOne(AnswerableCommandWaitTimeoutMilliseconds))
						{
							// если с момента последней существенной команды сменился лишь UI, то считается, что стоим на месте и команды слать не следует
							readRequestCount++;
						}
						smartDelay.SleepIfNeed();
					}
				}
			}
			catch (Exception e)
			{
				_errorLogger.Error(e, "Ошибка при обработке данных с устройства");
			}
		}

		private void OnPacketParsed(object sender, PacketParsedEventArgs packetParsedEventArgs)
		{
			RaiseDataProcessed(packetParsedEventArgs);
		}

		protected virtual void RaiseDataProcessed(PacketParsedEventArgs e)
		{
			var handler = DataProcessed;
			handler?.Invoke(this, e);
		}
	}
}
