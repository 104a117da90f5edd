/*
 * Exception for an asynchronous answer that could not be parsed. Its message is fixed at
 * construction and names the command and the raw answer content. A null command name or content is
 * rejected at once.
 */
using System;

namespace AdmConfigurator.Models.Device.Commands.Exceptions
{
    class AsyncAnswerParsingException : Exception
    {
        public override string Message { get; }

        public AsyncAnswerParsingException(string commandName, string answerContent)
        {
            if (commandName == null) throw new ArgumentNullException("commandName");
            if (answerContent == null) throw new ArgumentException("answerContent");

            Message = "Ошибка при обработке асинхронного ответа. Команда: " + commandName + ". Содержимое: " + answerContent;
        }
    }
}
