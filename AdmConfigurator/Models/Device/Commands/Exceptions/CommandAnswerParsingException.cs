/*
 * Exception for a synchronous command answer that could not be parsed. Its message names the
 * command and, with the two-argument constructor, the parameter that failed. Both constructors
 * throw ArgumentNullException for a null argument, so the message always holds real names.
 */
using System;

namespace AdmConfigurator.Models.Device.Commands.Exceptions
{
    class CommandAnswerParsingException : Exception
    {
        public override string Message { get; }

        public CommandAnswerParsingException(string commandName)
        {
            if (commandName == null) throw new ArgumentNullException("commandName");

            Message = "Ошибка при обработке синхронного ответа. Команда: " + commandName + ".";
        }

        public CommandAnswerParsingException(string commandName, string parameterName)
        {
            if (commandName == null) throw new ArgumentNullException("commandName");
            if (parameterName == null) throw new ArgumentNullException("parameterName");

            Message = "Ошибка при обработке синхронного ответа. Команда: " + commandName + ". Параметр: " + parameterName;
        }
    }
}
