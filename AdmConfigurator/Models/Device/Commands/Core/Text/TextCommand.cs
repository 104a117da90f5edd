/*
 * Abstract base for answerable commands whose request and raw answer are strings; subclasses call
 * ValidateParamString while parsing replies.
 */
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.Core.Text
{
    /// <summary>
    /// Текстовая команда c ответом 
    /// </summary>
    /// <typeparam name="TAnswer">Тип полученного ответа</typeparam>
    internal abstract class TextCommand<TAnswer> : CommandAnswerableBase<string, TAnswer>
    {
        protected void ValidateParamString(string parameterString, string paramName)
        {
            if (string.IsNullOrWhiteSpace(parameterString))
            {
                // A null, empty or whitespace-only field fails parsing, passing the sent command
                // text and the parameter name to the exception.
                throw new CommandAnswerParsingException(CommandData, paramName);
            }
        }
    }
}
