/*
 * Reads or sets the PIN for a numbered SIM slot and returns the digits that follow the first
 * equals sign in the reply. A reply without an equals sign raises CommandAnswerParsingException.
 */
using System;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands
{
    internal class PinCommand : TextCommand<string>
    {
        /// <summary>
        /// \d* may match zero digits, so a reply ending in "=" returns an empty string instead of
        /// throwing.
        /// </summary>
        private readonly Regex _pinParsingRegex = new Regex(@"=\s*(?<pin>\d*)");

        public PinCommand(int simIndex, string pin)
        {
            // With no PIN the command only queries: simIndex 1 gives "PIN1", and with pin 0000 it
            // gives "PIN1 0000".
            if (string.IsNullOrWhiteSpace(pin))
            {
                CommandData = String.Format("PIN{0}", simIndex);
            }
            else
            {
                CommandData = String.Format("PIN{0} {1}", simIndex, pin);
            }
        }

        protected override string ProcessAnswerInternal(string answer)
        {
            Match imeiAnswerMatch = _pinParsingRegex.Match(answer);

            if (!imeiAnswerMatch.Success)
            {
                throw new CommandAnswerParsingException(CommandData);
            }

            return imeiAnswerMatch.Groups["pin"].Value;
        }
    }
}
