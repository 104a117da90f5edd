/*
 * Builds HSCONNECT with an address to connect a headset, or with 0 to disconnect. The reply counts
 * as success when it contains "Connecting device" or "Disconnecting device" followed by the given
 * address.
 */
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;

namespace AdmConfigurator.Models.Device.Commands.BluetoothPeriphery
{
    internal class HeadsetConnectionOperationCommand : TextCommand<bool>
    {
        public const string CommandName = "HSCONNECT";

        private readonly Regex _headsetConnectionOperationResultRegex;

        public HeadsetConnectionOperationCommand(string address, bool connectionState)
        {
            var operationText = "";
            if (connectionState)
            {
                CommandData = "HSCONNECT " + address;
                operationText = "Connecting";
            }
            else
            {
                CommandData = "HSCONNECT 0";
                operationText = "Disconnecting";
            }

            // The address is part of the expected reply even when disconnecting, although the
            // command itself then sends 0. For example, disconnecting address 00AA expects
            // "Disconnecting device 00AA".
            var regexPattern = operationText + "\\s+device\\s+" + address;
            _headsetConnectionOperationResultRegex = new Regex(regexPattern);
        }

        protected override bool ProcessAnswerInternal(string answer)
        {
            return _headsetConnectionOperationResultRegex.IsMatch(answer);
        }
    }
}
