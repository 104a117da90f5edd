/*
 * Parses an asynchronous HSCONNECT result into the headset address, whether the operation
 * succeeded, and whether it was a connect or a disconnect. The opcode digit 0 gives false, and any
 * other digit gives true.
 */
using System;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.AsyncMessageProcessing;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.BluetoothPeriphery
{
    internal class HeadsetConnectionOperationAsyncAnswer : IAsyncAnswer<Tuple<string, bool, bool>>
    {
        /// <summary>
        /// The address and its comma are optional, so a result without them leaves the address as
        /// an empty string, not null. The result word must be upper-case OK or FAIL.
        /// </summary>
        private readonly Regex _headsetConnectionOperationResultRegex = new Regex(
            @"((?<address>[0123456789ABCDEF]+),)?\s+(?<opcode>\d):\s*.*nnect\s+(?<result>(OK)|(FAIL))");

        public string CommandName
        {
            get { return "HSCONNECT"; }
        }

        public Tuple<string, bool, bool> ExtractPayload(string answerContent)
        {
            var match = _headsetConnectionOperationResultRegex.Match(answerContent);
            if (!match.Success)
            {
                throw new AsyncAnswerParsingException(CommandName, answerContent);
            }
            string address = match.Groups["address"].Value;
            bool result = match.Groups["result"].Value == "OK";
            bool connectionState = Convert.ToBoolean(int.Parse(match.Groups["opcode"].Value));

            return new Tuple<string, bool, bool>(address, result, connectionState);
        }
    }
}
