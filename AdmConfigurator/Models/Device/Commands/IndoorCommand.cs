/*
 * Reads or sets the indoor value with "INDOOR" or "INDOOR n" and returns the digit the device
 * reports.
 */
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;
using System;
using System.Text.RegularExpressions;

namespace AdmConfigurator.Models.Device.Commands
{
    internal class IndoorCommand : TextCommand<Int32>
    {
        public IndoorCommand()
        {
            CommandData = "INDOOR";
        }

        public IndoorCommand(Int32 cmdState)
        {
            // The value is sent as given, with no range check.
            CommandData = String.Format("INDOOR {0}", cmdState);
        }

        protected override Int32 ProcessAnswerInternal(string answer)
        {
            var match = _indoorParsingRegex.Match(answer);

            if (!match.Success)
                throw new CommandAnswerParsingException(CommandData);

            var statusString = match.Groups["status"].Value;

            if (String.IsNullOrWhiteSpace(statusString))
                throw new CommandAnswerParsingException(CommandData, "status");

            return Int32.Parse(statusString);
        }

        /// <summary>
        /// Needs exactly one space after INDOOR and captures one digit, so the result is always 0
        /// to 9; for example, "INDOOR 1" gives 1.
        /// </summary>
        private readonly Regex _indoorParsingRegex = new Regex(@"INDOOR (?<status>\d)");
    }
}
