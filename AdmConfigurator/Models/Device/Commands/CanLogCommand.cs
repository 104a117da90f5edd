/*
 * Reads or sets the CAN logging mode with "CANLOG", sending and receiving the CanLogMode enum as
 * its integer value.
 */
using System.Text.RegularExpressions;

using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands
{
    internal class CanLogCommand : TextCommand<CanLogMode>
    {
        public CanLogCommand()
        {
            CommandData = "CANLOG";
        }

        public CanLogCommand(CanLogMode canLogMode)
        {
            CommandData = string.Format("CANLOG {0}", (int) canLogMode);
        }

        protected override CanLogMode ProcessAnswerInternal(string answer)
        {
            var match = _canLogParsingRegex.Match(answer);

            if (!match.Success)
                throw new CommandAnswerParsingException(CommandData);

            var statusString = match.Groups["status"].Value;

            if (string.IsNullOrWhiteSpace(statusString))
                throw new CommandAnswerParsingException(CommandData, "status");

            // The cast does not check that the digit names a defined CanLogMode member; "CANLOG 2"
            // simply yields (CanLogMode)2.
            return (CanLogMode) (int.Parse(statusString));
        }

        /// <summary>
        /// One space and a single digit are required, so only modes 0 to 9 can be read back.
        /// </summary>
        private readonly Regex _canLogParsingRegex = new Regex(@"CANLOG (?<status>\d)");
    }
}
