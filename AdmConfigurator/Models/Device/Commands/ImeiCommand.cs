/*
 * Requests the IMEI and returns the digits that follow IMEI in the reply, or null when the reply
 * has no such part.
 */
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands
{
    internal class ImeiCommand : TextCommand<string>
    {
        /// <summary>
        /// Digits only, returned as a string so leading zeros survive. The length is not checked.
        /// </summary>
        private readonly Regex _imeiAnswerRegex = new Regex(@"IMEI\s*(?<imei>\d+)");

        public ImeiCommand()
        {
            CommandData = "IMEI";
        }

        protected override string ProcessAnswerInternal(string answer)
        {
            Match imeiAnswerMatch = _imeiAnswerRegex.Match(answer);

            if (!imeiAnswerMatch.Success)
            {
                return null;
            }
            return imeiAnswerMatch.Groups["imei"].Value;
        }
    }
}
