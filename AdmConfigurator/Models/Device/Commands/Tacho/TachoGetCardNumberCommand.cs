/*
 * Asks for the card number in a given slot. It returns the rest of the reply line after the slot
 * number and colon, ignoring letter case in the command name.
 */
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.Tacho
{
    internal class TachoGetCardNumberCommand : TextCommand<string>
    {
        /// <summary>
        /// Any slot number in the reply is matched, so "TACHOGETCARDNUMBER 1: 123" gives "123". The
        /// card text may be empty and runs to the end of the line, keeping trailing spaces.
        /// </summary>
        private readonly Regex _getCardNumberAnswerRegex = new Regex(@"TACHOGETCARDNUMBER\s+(\d+):\s*(?<cardNumberString>.*)", RegexOptions.IgnoreCase);

        public TachoGetCardNumberCommand(byte cardSlotIndex)
        {
            CommandData = string.Format("TACHOGETCARDNUMBER {0}", cardSlotIndex);
        }

        protected override string ProcessAnswerInternal(string answer)
        {
            Match tachoCommandAnswerParsingMatch = _getCardNumberAnswerRegex.Match(answer);

            if (!tachoCommandAnswerParsingMatch.Success)
            {
                throw new CommandAnswerParsingException(CommandData);
            }

            string cardNumberString = tachoCommandAnswerParsingMatch.Groups["cardNumberString"].Value;
            if (cardNumberString == null)
            {
                throw new CommandAnswerParsingException(CommandData, cardNumberString);
            }

            return cardNumberString;
        }
    }
}
