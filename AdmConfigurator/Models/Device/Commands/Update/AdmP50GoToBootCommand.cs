/*
 * Sends BOOT and treats any reply containing that text as success. The text is matched
 * case-sensitively and may appear anywhere in the reply.
 */
using System;
using AdmConfigurator.Models.Device.Commands.Core.Text;

namespace AdmConfigurator.Models.Device.Commands.Update
{
    internal class AdmP50GoToBootCommand : TextCommand<bool>
    {
        public AdmP50GoToBootCommand()
        {
            CommandData = "BOOT";
        }

        protected override bool ProcessAnswerInternal(string answer)
        {
            return answer.Contains(CommandData);
        }
    }
}
