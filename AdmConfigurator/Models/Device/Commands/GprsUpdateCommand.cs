/*
 * Sends "UPDATE" and reports success only when the whole answer, lower-cased, is exactly "start
 * update", with no extra spaces or text.
 */
using System;

using AdmConfigurator.Models.Device.Commands.Core.Text;

namespace AdmConfigurator.Models.Device.Commands
{
    internal class GprsUpdateCommand : TextCommand<Boolean>
    {
        public GprsUpdateCommand()
        {
            CommandData = CommandName;
        }
        
        protected override Boolean ProcessAnswerInternal(String answer)
        {
            return answer.ToLower().Equals("start update");
        }
        
        private const String CommandName = "UPDATE";
    }
}
