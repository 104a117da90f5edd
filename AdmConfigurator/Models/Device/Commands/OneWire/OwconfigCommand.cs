/*
 * Builds OWCONFIG as a sensor-count query or as a start/stop request and maps the reply to an int:
 * 1 when configuration started, 0 for the OWCONFIG error reply, and otherwise the sensor count
 * read from the reply.
 */
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.OneWire
{
    internal class OwconfigCommand : TextCommand<int>
	{
        public const string CommandName = "OWCONFIG";
        private readonly bool _isStartConfigComamnd;
        private const string _owConfigCorrectErrorMsg = "OWCONFIG error";

        /// <summary>
        /// Two reply shapes carry the count: "sensors3" with no space, or "OWCONFIG 3" with exactly
        /// one space; each captures a single digit.
        /// </summary>
        private readonly Regex _owconfigAsyncAnswerParsingRegex = new Regex("sensors(?<sensorsCount>\\d)");
        private readonly Regex _owconfigAnswerParsingRegex = new Regex("OWCONFIG (?<sensorsCount>\\d)");

        /// <summary>
        /// Query sensors count
        /// </summary>
        public OwconfigCommand()
        {
            _isStartConfigComamnd = false;
            CommandData = CommandName;
        }

        /// <summary>
        /// Config start/stop
        /// </summary>
        /// <param name="isStartConfig"></param>
        public OwconfigCommand(bool isStartConfig)
        {
            _isStartConfigComamnd = isStartConfig;

            var isStartConfigValue = _isStartConfigComamnd ? 1 : 0;
            // true sends "OWCONFIG 1" and false sends "OWCONFIG 0".
            CommandData = $"{CommandName} {isStartConfigValue}";
        }

        protected override int ProcessAnswerInternal(string answer)
        {
            // The text checks run before the regexes, so a reply containing "started" returns 1
            // even if it also holds a count.
            if (answer.Contains("started"))
                return 1;

            if (answer.Contains(_owConfigCorrectErrorMsg))
                return 0;

            // The no-space form is tried first, then the form that starts with the command name.
            var match = _owconfigAsyncAnswerParsingRegex.Match(answer);
            if (!match.Success)
            {
                match = _owconfigAnswerParsingRegex.Match(answer);
                if (!match.Success)
                {
                    throw new CommandAnswerParsingException(CommandData);
                }
            }

            string sensorsCount = match.Groups["sensorsCount"].Value;
            int sensorsCountInt = 0;
            if (sensorsCount != null)
            {
                sensorsCountInt = int.Parse(sensorsCount);
            }

            return sensorsCountInt;
        }
    }
}
