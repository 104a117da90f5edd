/*
 * Sends text typed by the user unchanged and returns the device's reply unchanged, waiting with
 * the Long timeout.
 */
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.Core.Text;

namespace AdmConfigurator.Models.Device.Commands
{
    internal class UserInputCommand : TextCommand<string>
    {
        public override CommandAnswerWaitTimeout AnswerWaitTimeout
        {
            get { return CommandAnswerWaitTimeout.Long; }
        }

        public UserInputCommand(string command)
        {
            // The text is stored as given, with no check for null or blank input.
            CommandData = command;
        }

        protected override string ProcessAnswerInternal(string answer)
        {
            return answer;
        }
    }
}
