/*
 * Reads or sets whether the camera is enabled through CAMENABLED: the parameterless form queries,
 * and the other form sends 1 or 0. The reply must contain CAMENABLED followed by a digit, in any
 * letter case, or parsing throws. A 0 maps to false and any other digit to true.
 */
using System;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.Camera
{
    internal class CameraEnabledCommand : TextCommand<bool>
    {
        private readonly Regex _camEnabledAnswerRegex = new Regex(
            @"CAMENABLED\s+(?<isCamEnabled>\d)", RegexOptions.IgnoreCase);

        public CameraEnabledCommand()
        {
            CommandData = "CAMENABLED";
        }

        public CameraEnabledCommand(bool isCameraEnabled)
        {
            CommandData = String.Format("CAMENABLED {0}", Convert.ToInt32(isCameraEnabled));
        }

        protected override bool ProcessAnswerInternal(string answer)
        {
            // Only one digit is captured, so "CAMENABLED 10" reads as 1 and gives true.
            var match = _camEnabledAnswerRegex.Match(answer);
            if (!match.Success)
                throw new CommandAnswerParsingException(CommandData);

            string isCamEnabled = match.Groups["isCamEnabled"].Value;
            if (String.IsNullOrWhiteSpace(isCamEnabled))
                throw new CommandAnswerParsingException(CommandData, "isCamEnabled");

            return Convert.ToBoolean(int.Parse(isCamEnabled));
        }
    }
}
