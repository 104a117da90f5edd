/*
 * Reads or sets whether card number transmission is on and parses the single digit after
 * TACHOTRCARDNUMBER into a bool. A reply without that digit raises CommandAnswerParsingException.
 */
using System;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.Tacho
{
    internal class TachoTransmitCardNumberCommand : TextCommand<bool>
    {
        /// <summary>
        /// Only one digit is captured, so "TACHOTRCARDNUMBER 10" reads as 1.
        /// </summary>
        private readonly Regex _cardNumberTransmitAnswerRegex = new Regex(@"TACHOTRCARDNUMBER\s+(?<isCardNumberTransmit>\d)", RegexOptions.IgnoreCase);

        public TachoTransmitCardNumberCommand()
        {
            CommandData = "TACHOTRCARDNUMBER";
        }

        public TachoTransmitCardNumberCommand(bool isCardNumberTransmitEnabled)
        {
            // Convert.ToInt32 maps true to 1 and false to 0, giving "TACHOTRCARDNUMBER 1" or
            // "TACHOTRCARDNUMBER 0".
            CommandData = string.Format("TACHOTRCARDNUMBER {0}", Convert.ToInt32(isCardNumberTransmitEnabled));
        }

        protected override bool ProcessAnswerInternal(string answer)
        {
            Match tachoCommandAnswerParsingMatch = _cardNumberTransmitAnswerRegex.Match(answer);

            if (!tachoCommandAnswerParsingMatch.Success)
            {
                throw new CommandAnswerParsingException(CommandData);
            }

            string isCardNumberTransmitString = tachoCommandAnswerParsingMatch.Groups["isCardNumberTransmit"].Value;
            if (string.IsNullOrWhiteSpace(isCardNumberTransmitString))
            {
                throw new CommandAnswerParsingException(CommandData, "isCardNumberTransmit");
            }

            // Any non-zero digit gives true and 0 gives false.
            return Convert.ToBoolean(int.Parse(isCardNumberTransmitString));
        }
    }
}
