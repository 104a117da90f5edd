/*
 * Builds the MAKECALLTIME text command, either as a bare query or with a seconds value to set, and
 * reads the integer back from the device's reply.
 */
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.Headset
{
    internal class MakeCallTimeCommand : TextCommand<int>
    {
        /// <summary>
        /// Matches the name, optional spaces, an equals sign and digits anywhere in the reply, so
        /// "MAKECALLTIME = 30" yields 30.
        /// </summary>
        private readonly Regex _makeCallTimeTimeAnswerRegex = new Regex("MAKECALLTIME\\s*=\\s*(?<value>\\d+)");
        public MakeCallTimeCommand()
        {
            CommandData = "MAKECALLTIME";
        }

        public MakeCallTimeCommand(int makeCallTimeSeconds)
        {
            CommandData = $"MAKECALLTIME {makeCallTimeSeconds}";
        }

        protected override int ProcessAnswerInternal(string answer)
        {
            var match = _makeCallTimeTimeAnswerRegex.Match(answer);
            if (!match.Success)
            {
                throw new CommandAnswerParsingException(CommandData);
            }

            var value = match.Groups["value"].Value;
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new CommandAnswerParsingException(CommandData, "makeCallTimeSeconds");
            }

            // The group holds only digits, so int.Parse can fail here only with OverflowException,
            // for values above Int32.MaxValue.
            return int.Parse(value);
        }
    }
}
