/*
 * Reads or sets the tacho type and port index. The two numbers after TACHOENABLED in the reply are
 * parsed into a tuple, type first and port second. A reply that does not match raises
 * CommandAnswerParsingException.
 */
using System;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.Tacho
{
    internal class TachoEnabledCommand : TextCommand<Tuple<int, int>>
    {
        /// <summary>
        /// Case-sensitive, unlike the other tacho replies; "TACHOENABLED 1,2" gives type 1 and port
        /// 2.
        /// </summary>
        private readonly Regex _tachoEnabledAnswerRegex = new Regex(@"TACHOENABLED\s+(?<tachoType>\d+),(?<portIndex>\d+)");

        public TachoEnabledCommand()
        {
            CommandData = "TACHOENABLED";
        }

        public TachoEnabledCommand(int tachoType, int portIndex)
        {
            // Arguments are written in the same order the reply is parsed: type, then port.
            CommandData = String.Format("TACHOENABLED {0},{1}", tachoType, portIndex);
        }

        protected override Tuple<int, int> ProcessAnswerInternal(string answer)
        {
            Match tachoCommandAnswerParsingMatch = _tachoEnabledAnswerRegex.Match(answer);

            if (!tachoCommandAnswerParsingMatch.Success)
            {
                throw new CommandAnswerParsingException(CommandData);

            }

            string tachoTypeString = tachoCommandAnswerParsingMatch.Groups["tachoType"].Value;
            if (string.IsNullOrWhiteSpace(tachoTypeString))
            {
                throw new CommandAnswerParsingException(CommandData, "tachoType");
            }

            string portIndexString = tachoCommandAnswerParsingMatch.Groups["portIndex"].Value;
            if (string.IsNullOrWhiteSpace(portIndexString))
            {
                throw new CommandAnswerParsingException(CommandData, "portIndex");
            }

            // The regex ensures digits, but int.Parse throws OverflowException for numbers beyond
            // int range.
            int tachoType = int.Parse(tachoTypeString);
            int portIndex = int.Parse(portIndexString);


            return new Tuple<int, int>(tachoType, portIndex);
        }
    }
}
