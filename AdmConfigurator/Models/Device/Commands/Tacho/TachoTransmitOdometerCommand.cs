/*
 * Reads or sets whether odometer transmission is on and parses the digit after TACHOTRODOMETR into
 * a bool. A missing digit raises CommandAnswerParsingException.
 */
using System;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.Tacho
{
    internal class TachoTransmitOdometerCommand : TextCommand<bool>
    {
        /// <summary>
        /// Matches ignoring case and captures only the first digit, so "tachotrodometr 1" gives 1.
        /// </summary>
        private readonly Regex _odometerTransmitAnswerRegex = new Regex(@"TACHOTRODOMETR\s+(?<isTrOdometerEnabled>\d)", RegexOptions.IgnoreCase);

        public TachoTransmitOdometerCommand()
        {
            CommandData = "TACHOTRODOMETR";
        }

        public TachoTransmitOdometerCommand(bool isOdometerTransmitEnabled)
        {
            // true is sent as 1 and false as 0.
            CommandData = string.Format("TACHOTRODOMETR {0}", Convert.ToInt32(isOdometerTransmitEnabled));
        }

        protected override bool ProcessAnswerInternal(string answer)
        {
            Match tachoCommandAnswerParsingMatch = _odometerTransmitAnswerRegex.Match(answer);

            if (!tachoCommandAnswerParsingMatch.Success)
            {
                throw new CommandAnswerParsingException(CommandData);
            }

            string isTrOdometerEnabledString = tachoCommandAnswerParsingMatch.Groups["isTrOdometerEnabled"].Value;
            if (string.IsNullOrWhiteSpace(isTrOdometerEnabledString))
            {
                throw new CommandAnswerParsingException(CommandData, "isTrOdometerEnabled");
            }

            // Digit 0 gives false and digits 1 to 9 give true.
            return Convert.ToBoolean(int.Parse(isTrOdometerEnabledString));
        }
    }
}
