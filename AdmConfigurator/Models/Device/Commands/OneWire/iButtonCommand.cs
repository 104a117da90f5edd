/*
 * Builds the IBUTTON command as a query or with a state value, and parses the single-digit reply
 * into an int.
 */
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.OneWire
{
    internal class iButtonCommand : TextCommand<int>
    {
        public string CommandName;
        /// <summary>
        /// Needs exactly one whitespace character after IBUTTON and takes only one digit, so
        /// "IBUTTON 1" gives 1.
        /// </summary>
        private readonly Regex _iButtonAnswerParsingRegex = new Regex("IBUTTON\\s(?<iButtonResponse>\\d)");

        public iButtonCommand()
        {
            CommandData = "IBUTTON";
        }

        public iButtonCommand(iButtonState iButtonstate)
        {
            // Only states whose integer value is 0 or 1 set CommandData, for example "IBUTTON 1";
            // any other value leaves CommandData unassigned by this constructor.
            if ((int)iButtonstate < 2 && (int)iButtonstate >= 0)
            {
                CommandData = $"IBUTTON {(int)iButtonstate}";
            }
        }

        protected override int ProcessAnswerInternal(string answer)
        {
            var match = _iButtonAnswerParsingRegex.Match(answer);
            if (!match.Success)
            {
                match = _iButtonAnswerParsingRegex.Match(answer);
                if (!match.Success)
                {
                    throw new CommandAnswerParsingException(CommandData);
                }
            }

            var iButtonResponse = match.Groups["iButtonResponse"].Value;
            var iButtonResponseInt = 0;
            if (iButtonResponse !=null)
            {
                iButtonResponseInt = int.Parse(iButtonResponse);
            }

            return iButtonResponseInt;
        }
    }
}
