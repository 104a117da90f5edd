/*
 * Reads or sets the protocol type, with or without a server slot number in the command. The number
 * after SETPROTOCOL in the reply is parsed into a ProtocolType. A missing or unreadable number
 * raises CommandAnswerParsingException.
 */
using System;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;
using NLog;

namespace AdmConfigurator.Models.Device.Commands
{
    internal class SetProtocolCommand : TextCommand<ProtocolType>
    {
        /// <summary>
        /// The slot digits are optional, so both "SETPROTOCOL 2" and "SETPROTOCOL1 2" give 2.
        /// </summary>
        private readonly Regex _protocolTypeRegex = new Regex(@"SETPROTOCOL\d*\s+(?<protocolType>\d+)");


        public SetProtocolCommand()
        {
            CommandData = "SETPROTOCOL";
        }

        public SetProtocolCommand(int serverIndex)
        {
            CommandData = "SETPROTOCOL" + serverIndex;
        }

        public SetProtocolCommand(ProtocolType protocolType)
        {
            // Type value 2 gives "SETPROTOCOL 2".
            CommandData = String.Format("SETPROTOCOL {0}", (int) protocolType);
        }

        public SetProtocolCommand(ProtocolType protocolType, int serverIndex)
        {
            // Slot comes first, then type, so type value 2 on slot 1 gives "SETPROTOCOL1 2".
            CommandData = String.Format("SETPROTOCOL{0} {1}", serverIndex, (int) protocolType);
        }

        protected override ProtocolType ProcessAnswerInternal(string answer)
        {
            Match protocolTypeParsingMatch = _protocolTypeRegex.Match(answer);

            if (!protocolTypeParsingMatch.Success)
            {
                throw new CommandAnswerParsingException(CommandData, "protocolType");
            }

            string protocolTypeString = protocolTypeParsingMatch.Groups["protocolType"].Value;

            if (string.IsNullOrWhiteSpace(protocolTypeString))
            {
                throw new CommandAnswerParsingException(CommandData, "protocolType");
            }

            ProtocolType parsedProtocolType;
            // Numeric text parses even when no ProtocolType member has that value. This fails only
            // when the digits do not fit the enum's underlying type.
            bool parsingResult = Enum.TryParse(protocolTypeString, out parsedProtocolType);

            if (!parsingResult)
            {
                throw new CommandAnswerParsingException(CommandData);
            }

            return parsedProtocolType;
        }
    }
}
