/*
 * Sends BTSCANSTOP and reports success when the reply contains "scan is over", in any letter case.
 * This is the same wording that marks the end of the asynchronous scan messages.
 */
using AdmConfigurator.Models.Device.Commands.Core.Text;

namespace AdmConfigurator.Models.Device.Commands.BluetoothPeriphery
{
    internal class BluetoothScanStopCommand : TextCommand<bool>
    {
        public BluetoothScanStopCommand()
        {
            CommandData = "BTSCANSTOP";
        }

        protected override bool ProcessAnswerInternal(string answer)
        {
            return answer.ToLowerInvariant().Contains("scan is over");
        }
    }
}
