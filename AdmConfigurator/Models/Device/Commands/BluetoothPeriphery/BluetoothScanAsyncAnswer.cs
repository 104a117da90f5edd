/*
 * Parses one asynchronous BTSCANSTART message into a tuple of scan-finished flag, device name and
 * address. A message containing "scan is over", in any case, gives true with null name and
 * address. Any other message must match the device pattern, or an AsyncAnswerParsingException is
 * thrown.
 */
using System;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.AsyncMessageProcessing;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.BluetoothPeriphery
{
    internal class BluetoothScanAsyncAnswer : IAsyncAnswer<Tuple<bool, string, string>>
    {
        /// <summary>
        /// Matches "[n] name. Address: HEX". The greedy name runs to the last dot before "Address",
        /// and only upper-case hex is accepted because no IgnoreCase is set.
        /// </summary>
        private readonly Regex _bluetoothPeripheryDeviceRegex = new Regex(
            @"\[\d+\]\s+(?<name>.*)\.\s*Address:\s*(?<address>[0123456789ABCDEF]+)");

        public string CommandName
        {
            get { return "BTSCANSTART"; }
        }

        public Tuple<bool, string, string> ExtractPayload(string answerContent)
        {
            string name = null;
            string address = null;

            var isScanOver = answerContent.ToLowerInvariant().Contains("scan is over");
            if (!isScanOver)
            {
                var match = _bluetoothPeripheryDeviceRegex.Match(answerContent);
                if (!match.Success)
                    throw new AsyncAnswerParsingException(CommandName, answerContent);

                name = match.Groups["name"].Value;
                address = match.Groups["address"].Value;
            }

            return new Tuple<bool, string, string>(isScanOver, name, address);
        }
    }
}
