/*
 * Sends BTSCANSTART and reports success when the reply contains "scan is started", in any letter
 * case. Devices found during the scan arrive separately as asynchronous messages under the same
 * command name.
 */
using AdmConfigurator.Models.Device.Commands.Core.Text;

namespace AdmConfigurator.Models.Device.Commands.BluetoothPeriphery
{
    internal class BluetoothScanStartCommand : TextCommand<bool>
    {
        public const string CommandName = "BTSCANSTART";

        public BluetoothScanStartCommand()
        {
            CommandData = CommandName;
        }

        protected override bool ProcessAnswerInternal(string answer)
        {
            return answer.ToLowerInvariant().Contains("scan is started");
        }
    }
}
