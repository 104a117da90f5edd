/*
 * Listens to a data processor and keeps only asynchronous-answer packets whose first byte is 0x03.
 * It decodes the remaining bytes as text and republishes them. In Transfer mode, raw text is
 * raised through AsyncPacketReceived. In Parse mode, the default, the text is split at the first
 * colon or whitespace into an uppercased command name and content, then raised through
 * AsyncPacketParsed. Subscribe must be called before any packet is handled, and SetMode takes
 * effect from the next packet.
 */
using System;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Parser;
using NLog;

namespace AdmConfigurator.Models.Device.AsyncMessageProcessing
{
    internal class AsyncPacketProcessor : IAsyncPacketProcessor, IDataSubscriber<IDataProcessor>
    {
        private readonly TextCommandSerializer _textCommandSerializer;

        /// <summary>
        /// The lazy command group stops at the first colon or whitespace, so "NAME:AA:BB" splits
        /// into command "NAME" and content "AA:BB"; any later colons stay in the content.
        /// </summary>
        private readonly Regex _asyncAnswerPrefixRegex = new Regex("^(?<command>.*?)[:\\s](?<content>.*$)");

        private AsyncPacketProcessorMode _workingMode;

        public event EventHandler<StringDataEventArgs> AsyncPacketReceived;

        public event EventHandler<AsyncAnswerParsedArgs> AsyncPacketParsed;

        private readonly ILogger _commandLogger = LogManager.GetLogger("CommandLogger");

        public AsyncPacketProcessor()
        {
            _workingMode = AsyncPacketProcessorMode.Parse;
            _textCommandSerializer = new TextCommandSerializer();
        }

        public void SetMode(AsyncPacketProcessorMode mode)
        {
            _workingMode = mode;
        }

        public void Subscribe(IDataProcessor dataProcessor)
        {
            dataProcessor.DataProcessed += OnDataProcessed;
        }

        public void UnSubscribe(IDataProcessor dataProcessor)
        {
            dataProcessor.DataProcessed -= OnDataProcessed;
        }

        private void OnDataProcessed(object sender, PacketParsedEventArgs e)
        {
            if (e.Format != PacketFormat.AsyncAnswerFormat)
            {
                return;
            }

            byte[] data = e.Data;

            // An empty packet, or one holding only the prefix byte, has no text to decode and is
            // dropped.
            if (data.Length <= 1)
            {
                return;
            }

            bool isPrefixCorrect = data[0] == 0x03;

            if (!isPrefixCorrect)
            {
                return;
            }

            // The prefix byte is excluded, so decoding starts at offset 1 and covers the remaining
            // Length - 1 bytes.
            int messageLength = data.Length - 1;

            //! Возможны ситуации, когда клиентский код не может разобрать удовлетворяющий по формату пакет от устройства
            string messageContent = _textCommandSerializer.Deserialize(data, 1, messageLength);
            // Null means the serializer could not decode the bytes; the packet is dropped without
            // a log entry.
            if (messageContent == null)
            {
                return;
            }

            _commandLogger.Trace("<- {0}", messageContent);

            switch (_workingMode)
            {
                case AsyncPacketProcessorMode.Transfer:
                    RaiseAsyncPacketReceived(new StringDataEventArgs(messageContent));
                    break;
                case AsyncPacketProcessorMode.Parse:
                    {
                        var matcher = _asyncAnswerPrefixRegex.Match(messageContent);

                        if (!matcher.Success)
                        {
                            return;
                        }

                        // Асинхронные пакеты BLE сенсоров вида: $BLEAUTOCATCH:AA:BB:CC:DD:EE:FF:-55
                        string commandName = matcher.Groups["command"].Value.ToUpperInvariant();
                        string content = matcher.Groups["content"].Value;
                        // A message with only a separator and blanks after it, such as "NAME: ",
                        // reaches here with whitespace content and is logged and dropped.
                        if (string.IsNullOrWhiteSpace(content))
                        {
                            _commandLogger.Warn("Command {0} has no content", commandName);
                            return;
                        }

                        RaiseAsyncPacketParsed(new AsyncAnswerParsedArgs(commandName, content));
                    }
                    break;
                default:
                    // Reached only when the mode holds a value other than the two handled ones;
                    // the exception is thrown on whatever thread raised DataProcessed.
                    throw new NotSupportedException(
                        string.Format("Неизвестный тип работы обработчика асинхронных пакетов: {0}", _workingMode));
            }
        }

        protected virtual void RaiseAsyncPacketReceived(StringDataEventArgs e)
        {
            // The delegate is copied first so that an unsubscribe between the null check and the
            // call cannot leave it null.
            EventHandler<StringDataEventArgs> handler = AsyncPacketReceived;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void RaiseAsyncPacketParsed(AsyncAnswerParsedArgs e)
        {
            EventHandler<AsyncAnswerParsedArgs> handler = AsyncPacketParsed;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
