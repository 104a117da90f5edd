/*
 * Reads or sets whether the SOS button is enabled using "SOFF". Its digit is the inverse of the
 * enabled state, so 1 means off.
 */
using System;
using System.Text.RegularExpressions;

using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands
{
    internal class SosButtonEnabledStateCommand : Core.Text.TextCommand<bool>
    {
        public SosButtonEnabledStateCommand()
        {
            CommandData = CommandName;
        }

        public SosButtonEnabledStateCommand(bool isEnabled)
        {
            // Enabled sends "SOFF 0"; disabled sends "SOFF 1".
            bool sosButtonState = !isEnabled;
            CommandData = string.Format("{0} {1}", CommandName, Convert.ToInt32(sosButtonState));
        }

        protected override bool ProcessAnswerInternal(string answer)
        {
            var match = AnswerRegex.Match(answer);

            if (!match.Success)
                throw new CommandAnswerParsingException(CommandData);

            var sosButtonStateString = match.Value;
            
            ValidateParamString(sosButtonStateString, "sosButtonEnabledState");

            // The digit is inverted back, so "SOFF 0" yields true.
            return !Convert.ToBoolean(Int32.Parse(sosButtonStateString));
        }

        private const string CommandName = "SOFF";

        /// <summary>
        /// Takes the first digit anywhere in the answer, not one tied to SOFF.
        /// </summary>
        private static readonly Regex AnswerRegex = new Regex(@"\d");
    }
}
