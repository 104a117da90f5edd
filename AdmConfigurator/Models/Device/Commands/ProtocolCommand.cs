/*
 * Reads, checks or sets the data protocol, globally or per server, with "PROTOCOL", and returns a
 * pair of the protocol and a busy flag. A busy answer is checked first and returns NavigationData
 * with the flag set. Otherwise the number after PROTOCOL is cast to AdmProtocol, and an answer
 * without one falls back to NavigationData instead of throwing.
 */
using System;
using System.Text.RegularExpressions;

using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands
{
    internal class ProtocolCommand : TextCommand<Tuple<AdmProtocol, bool>>
    {
        public ProtocolCommand(bool isBbBusyCheckCommand = false)
        {
            if (isBbBusyCheckCommand)
            {
                // This form is the busy check; a "busy for N sec" answer is what sets the second
                // tuple item.
                CommandData = "PROTOCOL ???";
            }
            else
            {
                CommandData = "PROTOCOL";    
            }
        }

        public ProtocolCommand(int serverIndex)
        {
            // The index is appended with no space, so index 2 gives "PROTOCOL2".
            CommandData = "PROTOCOL" + serverIndex;
        }

        public ProtocolCommand(AdmProtocol protocolSettings)
        {
            CommandData = string.Format("PROTOCOL {0}", (uint)protocolSettings);
        }

        public ProtocolCommand(AdmProtocol protocolSettings, int serverIndex)
        {
            // For example, index 2 and protocol value 5 give "PROTOCOL2 5".
            CommandData = string.Format("PROTOCOL{0} {1}", serverIndex, (uint)protocolSettings);
        }

        protected override Tuple<AdmProtocol, bool> ProcessAnswerInternal(string answer)
        {
            bool isProtocolBusy = false;

            var match = _protocolParsingRegex.Match(answer);
            
            if (_protocolBusyParsingRegex.Match(answer).Success)
            {
                isProtocolBusy = true;
                return new Tuple<AdmProtocol, bool>(AdmProtocol.NavigationData, isProtocolBusy);
            }
            else
            {
                if (match.Success)
                {

                    var protocolString = match.Groups["protocol"].Value;


                    if (string.IsNullOrWhiteSpace(protocolString))
                        return new Tuple<AdmProtocol, bool>(AdmProtocol.NavigationData, isProtocolBusy);
                    
                    // uint.Parse throws OverflowException beyond uint.MaxValue; "PROTOCOL=5" gives
                    // ((AdmProtocol)5, false).
                    return new Tuple<AdmProtocol, bool>((AdmProtocol)(uint.Parse(protocolString)), isProtocolBusy);
                }
                else
                {
                    return new Tuple<AdmProtocol, bool>(AdmProtocol.NavigationData, isProtocolBusy);
                }
            }
        }

        private readonly Regex _protocolParsingRegex = new Regex(@"PROTOCOL=?\s*(?<protocol>\d+)", RegexOptions.IgnoreCase);
        /// <summary>
        /// Matches answers such as "protocol busy for 30 sec", in any letter case.
        /// </summary>
        private readonly Regex _protocolBusyParsingRegex = new Regex(@"PROTOCOL busy for ?\s*(?<busyTimer>\d+) sec", RegexOptions.IgnoreCase);
    }
}
