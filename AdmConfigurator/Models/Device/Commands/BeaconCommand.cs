/*
 * Reads or sets the beacon value with "BEACON" or "BEACON n" and returns the digit the device
 * reports.
 */
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;
using System;
using System.Text.RegularExpressions;

namespace AdmConfigurator.Models.Device.Commands
{
    internal class BeaconCommand : TextCommand<Int32>
    {
        public BeaconCommand()
        {
            CommandData = "BEACON";
        }

        public BeaconCommand(Int32 cmdState)
        {
            // The value is sent as given, with no range check.
            CommandData = String.Format("BEACON {0}", cmdState);
        }

        protected override Int32 ProcessAnswerInternal(string answer)
        {
            var match = _beaconParsingRegex.Match(answer);

            if (!match.Success)
                throw new CommandAnswerParsingException(CommandData);

            var statusString = match.Groups["status"].Value;

            if (String.IsNullOrWhiteSpace(statusString))
                throw new CommandAnswerParsingException(CommandData, "status");

            return Int32.Parse(statusString);
        }

        /// <summary>
        /// Requires exactly one space after BEACON and captures one digit, so the parsed value is
        /// always 0 to 9; for example, "BEACON 3" gives 3.
        /// </summary>
        private readonly Regex _beaconParsingRegex = new Regex(@"BEACON (?<status>\d)");
    }
}
