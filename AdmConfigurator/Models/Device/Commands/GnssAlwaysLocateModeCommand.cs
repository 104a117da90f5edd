/*
 * Reads or sets the GNSS always-locate mode with "NAVLP" and "NAVLP 0" or "NAVLP 1", and parses
 * the reported digit into a bool.
 */
using System;
using System.Text.RegularExpressions;

using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands
{
    internal class GnssAlwaysLocateModeCommand : Adm50SmallTimeoutCommand<bool>
    {
        public GnssAlwaysLocateModeCommand()
        {
            CommandData = CommandName;
        }

        public GnssAlwaysLocateModeCommand(bool isAlwaysLocateModeEnabled)
        {
            // IsWriteCommand is left false here, so writes get the same quick post-execution wait
            // as reads.
            CommandData = string.Format("{0} {1}", CommandName, Convert.ToInt32(isAlwaysLocateModeEnabled));
        }

        protected override bool ProcessAnswerInternal(string answer)
        {
            var match = AnswerRegex.Match(answer);

            if (!match.Success)
                throw new CommandAnswerParsingException(CommandData);

            var locateModeString = match.Groups["isALMode"].Value;

            if (string.IsNullOrWhiteSpace(locateModeString))
                throw new CommandAnswerParsingException(CommandData, "alwaysLocate");

            // Any nonzero digit means enabled; "NAVLP=1" or "NAVLP 1" gives true.
            return Convert.ToBoolean(Int32.Parse(locateModeString));
        }

        private const string CommandName = "NAVLP";
        /// <summary>
        /// Static, so all instances share one Regex. An "=" or whitespace must separate NAVLP from
        /// the digit.
        /// </summary>
        private static readonly Regex AnswerRegex = new Regex(@"NAVLP\s*[=\s]\s*(?<isALMode>\d)");
    }
}
