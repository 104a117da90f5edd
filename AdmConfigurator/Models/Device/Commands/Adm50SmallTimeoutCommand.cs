/*
 * Chooses the wait applied after a text command runs from one flag. Subclasses set IsWriteCommand
 * to true in their write constructors to get the Adm50 writable timeout, and reads keep the quick
 * one.
 */
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.Core.Text;

namespace AdmConfigurator.Models.Device.Commands
{
    internal abstract class Adm50SmallTimeoutCommand<TAnswer> : TextCommand<TAnswer>
    {
        protected bool IsWriteCommand;

        protected Adm50SmallTimeoutCommand()
        {
            IsWriteCommand = false;
        }

        public override CommandPostExecutionTimeout PostExecutionWaitTimeout
        {
            get
            {
                return IsWriteCommand
                    ? CommandPostExecutionTimeout.Adm50_WritableTimeout
                    : CommandPostExecutionTimeout.Quick;
            }
        }
    }
}
