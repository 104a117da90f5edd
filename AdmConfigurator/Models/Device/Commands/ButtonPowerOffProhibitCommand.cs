/*
 * Reads or sets whether the power button may switch the device off, using "POFF" and "POFF 0" or
 * "POFF 1". The reported digit is parsed back into a bool.
 */
using System;
using System.Text.RegularExpressions;

using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands
{
    internal class ButtonPowerOffProhibitCommand : TextCommand<bool>
    {
        public ButtonPowerOffProhibitCommand()
        {
            CommandData = "POFF";
        }

        public ButtonPowerOffProhibitCommand(bool isButtonPowerOffProhibited)
        {
            CommandData = String.Format("POFF {0}", Convert.ToInt32(isButtonPowerOffProhibited));
        }

        protected override bool ProcessAnswerInternal(string answer)
        {
            var match = _buttonPowerOffProhibitedAnswerRegex.Match(answer);

            if (!match.Success)
                throw new CommandAnswerParsingException(CommandData);

            var isProhibitedString = match.Groups["isProhibited"].Value;

            if (String.IsNullOrWhiteSpace(isProhibitedString))
                throw new CommandAnswerParsingException(CommandData, "isButtonPowerOffProhibited");

            // Any nonzero digit is true; "POFF=1", "POFF 1" and "POFF = 0" all match the pattern
            // below.
            return Convert.ToBoolean(Int32.Parse(isProhibitedString));
        }

        /// <summary>
        /// An "=" or whitespace must separate POFF from the digit, so "POFF1" does not match and
        /// throws.
        /// </summary>
        private readonly Regex _buttonPowerOffProhibitedAnswerRegex = new Regex(@"POFF\s*[=\s]\s*(?<isProhibited>\d)");
    }
}
