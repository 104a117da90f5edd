/*
 * Requests the DDD transfer. It returns true when the reply contains TACHOGETDDD, start and upload
 * separated by whitespace, in any letter case, and false otherwise.
 */
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.Tacho
{
    internal class TachoGetDddCommand : TextCommand<bool>
    {
        private readonly Regex _getDddFileAnswerRegex = new Regex(@"TACHOGETDDD\s+start\s+upload", RegexOptions.IgnoreCase);

        public TachoGetDddCommand()
        {
            CommandData =  "TACHOGETDDD";
        }

        protected override bool ProcessAnswerInternal(string answer)
        {
            return _getDddFileAnswerRegex.IsMatch(answer);
        }
    }
}
