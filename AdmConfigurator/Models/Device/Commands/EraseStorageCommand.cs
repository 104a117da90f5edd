/*
 * Sends "ERASE FLASH" and treats any answer containing "erasing", in any letter case, as
 * acceptance.
 */
using AdmConfigurator.Models.Device.Commands.Core.Text;

namespace AdmConfigurator.Models.Device.Commands
{
    internal class EraseStorageCommand : TextCommand<bool>
    {
        public const string CommandString = "ERASE FLASH";

        public EraseStorageCommand()
        {
            CommandData = CommandString;
        }

        protected override bool ProcessAnswerInternal(string answer)
        {
            return answer.ToLower().Contains("erasing");
        }
    }
}
