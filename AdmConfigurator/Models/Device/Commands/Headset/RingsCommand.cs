/*
 * Builds the RINGS text command as a query or with a number to set, and parses the integer the
 * device reports back.
 */
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.Headset
{
    internal class RingsCommand : TextCommand<int>
    {
        private readonly Regex _ringsAnswerRegex = new Regex("RINGS\\s*=\\s*(?<value>\\d+)");
        public RingsCommand()
        {
            CommandData = "RINGS";
        }

        public RingsCommand(int makeCallTimeSeconds)
        {
            // RingsCommand(3) sends "RINGS 3"; the reply must contain RINGS, an equals sign and
            // digits, such as "RINGS = 3".
            CommandData = $"RINGS {makeCallTimeSeconds}";
        }

        protected override int ProcessAnswerInternal(string answer)
        {
            var match = _ringsAnswerRegex.Match(answer);
            if (!match.Success)
            {
                throw new CommandAnswerParsingException(CommandData);
            }

            var value = match.Groups["value"].Value;
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new CommandAnswerParsingException(CommandData, "ringsCount");
            }

            // Digit-only text can still exceed Int32.MaxValue, and then int.Parse throws
            // OverflowException.
            return int.Parse(value);
        }
    }
}
