/*
 * Reads or writes the address and port of a numbered server slot and parses the reply into a
 * SetHostAnswer. The writing constructor picks the command form from the address: a blank address
 * sends the argument 0, an IP literal goes in a SETHOST command, and any other text goes in a DN
 * command. ProcessAnswerInternal tries, in order, a SETHOST or DN line with address:port, then a
 * SETHOST line with a single digit, then any =address:port text. It throws
 * CommandAnswerParsingException if none match.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.SetHost
{
    /// <summary>
    /// Parsed address text and port; both are set only by the constructor.
    /// </summary>
    internal class SetHostAnswer
    {
        public string Address { get; private set; }
        public int Port { get; private set; }

        public SetHostAnswer(string address, int port)
        {
            Address = address;
            Port = port;
        }
    }

    internal class SetHostCommand : Adm50SmallTimeoutCommand<SetHostAnswer>
    {
        private readonly Regex _answerParsingRegex = new Regex(@"=(?<address>\S*):(?<port>\d+)");
        /// <summary>
        /// These line patterns recognise only server slots 0 and 1 and are case-sensitive.
        /// </summary>
        private readonly Regex _answerParsingExternalFileSethostRegex = new Regex(@"SETHOST[0-1]\s+(?<address>\S*):(?<port>\d+)");
        private readonly Regex _answerParsingExternalFileIsServerEnableRegex = new Regex(@"SETHOST[0-1]\s+(?<isEnableServer>\d)");
        private readonly Regex _answerParsingExternalFileDnRegex = new Regex(@"DN[0-1]\s+(?<address>\S*):(?<port>\d+)");

        public SetHostCommand(int serverIndex = 0)
        {
            CommandData = "SETHOST" + serverIndex;
        }

        public SetHostCommand(string address, int port, int serverIndex = 0, bool isAddressWithDotDelimiter = false)
        {
            // Null is rejected, while an empty or blank address is a valid request handled below.
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }

            if (string.IsNullOrWhiteSpace(address))
            {
                // A blank address on slot 1 gives "SETHOST1 0", and the port is ignored.
                CommandData = String.Format("SETHOST{0} 0", serverIndex);
            }
            else
            {
                IPAddress ipAddress;
                // IPAddress.TryParse decides between the SETHOST and DN forms; IPv6 text also
                // parses and takes this branch.
                if (IPAddress.TryParse(address, out ipAddress))
                {
                    if (!isAddressWithDotDelimiter)
                    {
                        string addressString = address.Replace('.', ',');
                        CommandData = String.Format("SETHOST{0} {1},{2}", serverIndex, addressString, port);
                    }
                    else
                    {
                        CommandData = String.Format("SETHOST{0} {1}:{2}", serverIndex, address, port);
                    }
                }
                else
                {
                    // A host name such as "srv" with port 80 on slot 1 gives "DN1 srv:80".
                    CommandData = String.Format("DN{0} {1}:{2}", serverIndex, address, port);
                }
            }

            IsWriteCommand = true;
        }

        protected override SetHostAnswer ProcessAnswerInternal(string answer)
        {
            // All three patterns run up front. SETHOST with address:port wins over DN, and both
            // win over the single-digit form. That order matters because the single-digit pattern
            // would also match a SETHOST line whose address starts with a digit.
            Match answerParsingExternalFileSethostMatch = _answerParsingExternalFileSethostRegex.Match(answer);
            Match answerParsingExternalFileDnMatch = _answerParsingExternalFileDnRegex.Match(answer);
            Match answerParsingExternalFileIsServerEnableMatch = _answerParsingExternalFileIsServerEnableRegex.Match(answer);

            Match relevantMatch = answerParsingExternalFileSethostMatch.Success ? answerParsingExternalFileSethostMatch : answerParsingExternalFileDnMatch;

            if (answerParsingExternalFileSethostMatch.Success || answerParsingExternalFileDnMatch.Success)
            {
                string address = relevantMatch.Groups["address"].Value;
                string portString = relevantMatch.Groups["port"].Value;
                
                int port = 0;
                if (!String.IsNullOrEmpty(portString))
                {
                    // The regex ensures digits, but int.Parse throws OverflowException for ports
                    // beyond int range.
                    port = int.Parse(portString);
                }

                return new SetHostAnswer(address, port);
            }

            if (answerParsingExternalFileIsServerEnableMatch.Success)
            {
                string isEnableServer = answerParsingExternalFileIsServerEnableMatch.Groups["isEnableServer"].Value;

                // This form carries no address, so the answer gets the one-character string "\0"
                // and port 0.
                string address = "\0";
                int port = 0;

                return new SetHostAnswer(address, port);
            }

            // Reached only when none of the line forms matched.
            Match setHostParsingMatch = _answerParsingRegex.Match(answer);

            if (!setHostParsingMatch.Success)
            {
                throw new CommandAnswerParsingException(CommandData);
            }

            var addressDefault = setHostParsingMatch.Groups["address"].Value;

            string portStringDefault = setHostParsingMatch.Groups["port"].Value;

            int portDefault = 0;
            if (!String.IsNullOrEmpty(portStringDefault))
            {
                portDefault = int.Parse(portStringDefault);
            }

            return new SetHostAnswer(addressDefault, portDefault);
        }
    }
}
