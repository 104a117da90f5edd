/*
 * Sends "DEBUGINFO n" to select debug channels and reports success by returning the requested
 * value, without inspecting the device's answer.
 */
using AdmConfigurator.Models.Device.Commands.Core.Text;

namespace AdmConfigurator.Models.Device.Commands
{
    internal class DebugModeCommand : TextCommand<int>
    {
        private readonly int _debugChannels;

        public DebugModeCommand(int debugChannels)
        {
            _debugChannels = debugChannels;

            CommandData = string.Format("DEBUGINFO {0}", _debugChannels);
        }

        protected override int ProcessAnswerInternal(string answer)
        {
            return _debugChannels;
        }
    }
}
