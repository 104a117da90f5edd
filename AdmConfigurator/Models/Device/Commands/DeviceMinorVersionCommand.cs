/*
 * Asks the device for its minor version with "MINORVER", waits the long answer timeout, and
 * returns the digits as a string.
 */
using System.Text.RegularExpressions;

using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands
{
    internal class DeviceMinorVersionCommand : TextCommand<string>
    {
        public DeviceMinorVersionCommand()
        {
            CommandData = "MINORVER";
        }

        public override Core.CommandAnswerWaitTimeout AnswerWaitTimeout
        {
            get { return Core.CommandAnswerWaitTimeout.Long; }
        }

        protected override string ProcessAnswerInternal(string answer)
        {
            var match = _minorVersionAnswerRegex.Match(answer);

            if (!match.Success)
                throw new CommandAnswerParsingException(CommandData);

            // The version is returned as text, so leading zeros survive; "MINORVER 07" yields
            // "07".
            return match.Groups["minorVersion"].Value;
        }

        /// <summary>
        /// Exactly one whitespace character must follow MINORVER.
        /// </summary>
        private readonly Regex _minorVersionAnswerRegex = new Regex(@"MINORVER\s(?<minorVersion>\d+)");
    }
}
