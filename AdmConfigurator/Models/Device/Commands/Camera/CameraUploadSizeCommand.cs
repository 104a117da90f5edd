/*
 * Queries the camera upload size with CAMUPLOADSIZE and returns the number after the keyword,
 * matched in any letter case, as a uint. A reply without that form throws
 * CommandAnswerParsingException. A number too large for uint makes Parse throw OverflowException.
 */
using System;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.Camera
{
    internal class CameraUploadSizeCommand : TextCommand<uint>
    {
        private readonly Regex _cameraUploadSizeAnswerRegex = new Regex(@"CAMUPLOADSIZE\s+(?<uploadSize>\d+)",
            RegexOptions.IgnoreCase);

        public CameraUploadSizeCommand()
        {
            CommandData = "CAMUPLOADSIZE";
        }

        protected override uint ProcessAnswerInternal(string answer)
        {
            var match = _cameraUploadSizeAnswerRegex.Match(answer);
            if (!match.Success)
                throw new CommandAnswerParsingException(CommandData);

            string uploadSize = match.Groups["uploadSize"].Value;
            if (String.IsNullOrWhiteSpace(uploadSize))
                throw new CommandAnswerParsingException(CommandData, "uploadSize");

            return uint.Parse(uploadSize);
        }
    }
}
