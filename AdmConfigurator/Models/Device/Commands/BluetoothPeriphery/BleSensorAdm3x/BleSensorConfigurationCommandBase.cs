/*
 * Builds the requests and parses the answers for BLE pairing-list commands; each subclass only
 * supplies the command name. The two constructors produce read, delete or write request text, and
 * ProcessAnswerInternal extracts every (index, address) pair from the answer.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.BluetoothPeriphery.BleSensorAdm3x
{
    internal abstract class BleSensorConfigurationCommandBase : TextCommand<List<Tuple<int, string>>>
    {
        /// <summary>
        /// Accepts e.g. "(1): a1b2c3d4e5f6" in any letter case. The address is exactly twelve hex
        /// digits.
        /// </summary>
        private readonly Regex _bleSensorRegex = new Regex(@"\((?<index>\d+)\)\s*:\s*(?<address>[0-9A-F]{12})", RegexOptions.IgnoreCase);

        protected BleSensorConfigurationCommandBase(string commandName, bool needRead = true)
        {
            // With the name BLESENSOR, a read sends "BLESENSOR" and a delete sends "BLESENSOR 0".
            CommandData = needRead ? $"{commandName}" : commandName + " 0";
        }

        protected BleSensorConfigurationCommandBase(string commandName, int index, string address)
        {
            if (string.IsNullOrWhiteSpace(address))
            {
                // A blank address is sent as 0, so index 3 with no address gives "<name> 3,0".
                address = "0";
            }

            CommandData = $"{commandName} {index},{address}";
        }

        protected override List<Tuple<int, string>> ProcessAnswerInternal(string answer)
        {
            var matches = _bleSensorRegex.Matches(answer);
            // An answer with no pairs gives null, not an empty list or an exception.
            if (matches.Count == 0)
                return null;

            var equalityRes = new List<Tuple<int, string>>();
            foreach (Match match in matches)
            {
                string address = match.Groups["address"].Value;
                if (string.IsNullOrWhiteSpace(address))
                    throw new CommandAnswerParsingException(CommandData, "address");

                string indexString = match.Groups["index"].Value;
                if (string.IsNullOrWhiteSpace(indexString))
                    throw new CommandAnswerParsingException(CommandData, "index");

                int index = int.Parse(indexString);

                // Pairs stay in answer order, and repeated indices are all kept.
                equalityRes.Add(new Tuple<int, string>(index, address));
            }

            return equalityRes;
        }
    }
}
