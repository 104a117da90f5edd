/*
 * Reads or writes the device functioning mode with "DMODE" and converts the answer's number to
 * DeviceFunctioningMode. Writes get the longer Adm50 post-execution wait.
 */
using System.Text.RegularExpressions;

using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands
{
    internal class DeviceModeCommand : Adm50SmallTimeoutCommand<DeviceFunctioningMode>
    {
        public DeviceModeCommand()
        {
            CommandData = "DMODE";
        }

        public DeviceModeCommand(DeviceFunctioningMode mode)
        {
            CommandData = string.Format("DMODE {0}", (int)mode);
            IsWriteCommand = true;
        }

        protected override DeviceFunctioningMode ProcessAnswerInternal(string answer)
        {
            var externalDeviceModeAnswerRegexMatch = _externalDeviceModeAnswerRegex.Match(answer);
            var deviceModeAnswerRegexMatch = _deviceModeAnswerRegex.Match(answer);
            // The bare-number pattern is preferred, so the first run of digits anywhere in the
            // answer becomes the mode; for example, "DMODE 2" gives 2.
            var match = deviceModeAnswerRegexMatch.Success ? deviceModeAnswerRegexMatch : externalDeviceModeAnswerRegexMatch;

            if (match == Match.Empty)
                throw new CommandAnswerParsingException(CommandData);

            // The enum cast does not check that the number is a defined mode.
            return (DeviceFunctioningMode) int.Parse(match.Value);
        }

        private readonly Regex _deviceModeAnswerRegex = new Regex(@"\d+");
        private readonly Regex _externalDeviceModeAnswerRegex = new Regex(@"DMODE\s*(?<deviceMode>\d+)");
    }
}
