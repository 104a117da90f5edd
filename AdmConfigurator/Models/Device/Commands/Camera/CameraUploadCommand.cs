/*
 * Queries or sets whether camera uploads are enabled with CAMUPLOAD, sending 1 or 0 when setting.
 * The reply must hold CAMUPLOAD followed by one digit, in any letter case, and anything else
 * throws. A 0 gives false and any other digit gives true.
 */
using System;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.Camera
{
    internal class CameraUploadCommand : TextCommand<bool>
    {
        /// <summary>
        /// Only one digit is captured, so "CAMUPLOAD 10" reads as 1 and gives true.
        /// </summary>
        private readonly Regex _cameraUploadAnswerRegex =
            new Regex(@"CAMUPLOAD\s+(?<uploadEnabled>\d)", RegexOptions.IgnoreCase);

        public CameraUploadCommand()
        {
            CommandData = "CAMUPLOAD";
        }

        public CameraUploadCommand(bool isUploadEnabled)
        {
            CommandData = String.Format("CAMUPLOAD {0}", Convert.ToInt32(isUploadEnabled));
        }

        protected override bool ProcessAnswerInternal(string answer)
        {
            var match = _cameraUploadAnswerRegex.Match(answer);
            if (!match.Success)
                throw new CommandAnswerParsingException(CommandData);

            string uploadEnabled = match.Groups["uploadEnabled"].Value;
            if (String.IsNullOrWhiteSpace(uploadEnabled))
                throw new CommandAnswerParsingException(CommandData, "uploadEnabled");

            return Convert.ToBoolean(int.Parse(uploadEnabled));
        }
    }
}
