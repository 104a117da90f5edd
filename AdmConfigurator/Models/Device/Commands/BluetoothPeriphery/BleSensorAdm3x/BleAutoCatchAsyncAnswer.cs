/*
 * Parses one asynchronous BLEAUTOCATCH message into a six-part tuple: whether the scan has ended,
 * then the found device's index, name, address, signal level and type. A message containing "scan
 * is over", in any letter case, yields true with zero index and level, null name and address, and
 * NoDevice. Any other message must match the device pattern, or an AsyncAnswerParsingException is
 * thrown.
 */
using System;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.AsyncMessageProcessing;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.BluetoothPeriphery.BleSensorAdm3x
{
    internal class BleAutoCatchAsyncAnswer : IAsyncAnswer<Tuple<bool, int, string, string, int, BleAutoCatchDeviceType>>
    {
        /// <summary>
        /// Expects "[index; type]", then any text, then a quoted name, a hexadecimal address and a
        /// level that may be negative. For example, "[2; 1] ... name: 'X'; address: 'A0B1'; rssi:
        /// -70" gives index 2, type 1 and level -70.
        /// </summary>
        private readonly Regex _bluetoothPeripheryDeviceRegex = new Regex(
            @"\[(?<index>\d+);\s*(?<type>\d+)].*name:\s*'(?<name>.*?)';\s*address:\s*'(?<address>[0-9A-F]+)';\s*rssi:\s*(?<rssi>-?\d+)", RegexOptions.IgnoreCase);

        public string CommandName
        {
            get { return "BLEAUTOCATCH"; }
        }

        public Tuple<bool, int, string, string, int, BleAutoCatchDeviceType> ExtractPayload(string answerContent)
        {
            var index = 0;
            string name = null;
            string address = null;
            var rssi = 0;
            var type = BleAutoCatchDeviceType.NoDevice;

            var isScanOver = answerContent.ToLowerInvariant().Contains("scan is over");
            if (!isScanOver)
            {
                var match = _bluetoothPeripheryDeviceRegex.Match(answerContent);
                if (!match.Success)
                    throw new AsyncAnswerParsingException(CommandName, answerContent);

                name = match.Groups["name"].Value;
                address = match.Groups["address"].Value;
                index = int.Parse(match.Groups["index"].Value);
                rssi = int.Parse(match.Groups["rssi"].Value);
                // The type number is cast without a range check, so a number with no named member
                // still becomes an enum value.
                type = (BleAutoCatchDeviceType)int.Parse(match.Groups["type"].Value);
            }

            return new Tuple<bool, int, string, string, int, BleAutoCatchDeviceType>(isScanOver, index, name, address, rssi, type);
        }
    }
}
