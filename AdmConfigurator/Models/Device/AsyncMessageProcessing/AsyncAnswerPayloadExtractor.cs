/*
 * Keeps a registry of asynchronous answer handlers keyed by command name and uses it to turn raw
 * answer text into a typed payload. Handlers must be registered with AddAsyncAnswer before
 * extraction. ExtractPayload looks a handler up by name, checks that it produces the requested
 * payload type and then hands parsing to it. When no handler fits or parsing fails, it logs the
 * problem and returns the type's default value instead of throwing.
 */
using System;
using System.Collections.Generic;
using AdmConfigurator.Models.Device.Commands.Exceptions;
using NLog;

namespace AdmConfigurator.Models.Device.AsyncMessageProcessing
{
    internal class AsyncAnswerPayloadExtractor : IAsyncAnswerPayloadExtractor
    {
        private readonly Dictionary<string, IAsyncAnswer> _asyncAnswerSet;
        private readonly ILogger _commandLogger = LogManager.GetLogger("CommandLogger");

        public AsyncAnswerPayloadExtractor()
        {
            _asyncAnswerSet = new Dictionary<string, IAsyncAnswer>();
        }

        public void AddAsyncAnswer(IAsyncAnswer asyncAnswer)
        {
            // Registering a second handler under the same name throws from Dictionary.Add. Lookup
            // uses the default case-sensitive comparer, and AsyncPacketProcessor uppercases
            // command names, so handlers should be keyed by the uppercase name.
            _asyncAnswerSet.Add(asyncAnswer.CommandName, asyncAnswer);
        }

        public TPayloadType ExtractPayload<TPayloadType>(string commandName, string answerContent)
        {
            if (commandName == null)
            {
                throw new ArgumentNullException(nameof(commandName));
            }

            if (answerContent == null)
            {
                throw new ArgumentNullException(nameof(answerContent));
            }

            try
            {
                if (!_asyncAnswerSet.ContainsKey(commandName))
                {
                    _commandLogger.Warn("Отсутствует обработчик асинхронного ответа для команды " + commandName);

                    return default(TPayloadType);
                }

                // The "as" cast yields null when the registered handler does not implement the
                // answer interface for TPayloadType, for example when a caller asks for a tuple
                // type other than the one the handler produces.
                var answerInstance = _asyncAnswerSet[commandName] as IAsyncAnswer<TPayloadType>;

                if (answerInstance == null)
                {
                    _commandLogger.Warn(string.Format("Не удалось найти обработчик асинхронного ответа команды {0} для c типом данных {1}", commandName, typeof(TPayloadType)));
                    return default(TPayloadType);
                }

                return answerInstance.ExtractPayload(answerContent);
            }
            catch (AsyncAnswerParsingException ex)
            {
                _commandLogger.Error(ex, "Ошибка разбора асинхронного ответа");
                // For reference payload types this default is null, which is what callers such as
                // BlePeripheryController test for to skip a message.
                return default (TPayloadType);
            }
            catch (Exception ex)
            {
                _commandLogger.Error(ex, "Неизвестная ошибка при обработке аснхронного ответа");
                return default(TPayloadType);
            }
        }
    }
}
