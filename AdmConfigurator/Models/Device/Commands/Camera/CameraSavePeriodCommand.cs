/*
 * Queries or sets the camera save period with CAMPERIOD; the set form sends the given number of
 * seconds. Both forms read the number after CAMPERIOD, in any letter case, as a uint. A parsing
 * exception is thrown when the keyword and number are missing.
 */
using System;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.Camera
{
    internal class CameraSavePeriodCommand : TextCommand<uint>
    {
        private readonly Regex _cameraPeriodAnswerRegex = new Regex(@"CAMPERIOD\s+(?<period>\d+)",
            RegexOptions.IgnoreCase);

        public CameraSavePeriodCommand()
        {
            CommandData = "CAMPERIOD";
        }

        public CameraSavePeriodCommand(uint periodInSeconds)
        {
            CommandData = String.Format("CAMPERIOD {0}", periodInSeconds);
        }

        protected override uint ProcessAnswerInternal(string answer)
        {
            var match = _cameraPeriodAnswerRegex.Match(answer);
            if (!match.Success)
                throw new CommandAnswerParsingException(CommandData);

            string period = match.Groups["period"].Value;
            if (String.IsNullOrWhiteSpace(period))
                throw new CommandAnswerParsingException(CommandData, "period");

            // A value beyond uint range throws OverflowException from Parse.
            return uint.Parse(period);
        }
    }
}
