/*
 * Reads or writes the two periods, one used in motion and one at rest, with the "PERIOD" command.
 * It accepts two answer formats and returns the values as a PeriodAnswer. Writes get the longer
 * Adm50 post-execution wait.
 */
using System.Text.RegularExpressions;

using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands
{
    internal class PeriodAnswer
    {
        public int MovePeriod { get; private set; }

        public int StayPeriod { get; private set; }

        public PeriodAnswer(int movePeriod, int stayPeriod)
        {
            MovePeriod = movePeriod;
            StayPeriod = stayPeriod;
        }
    }

    internal class PeriodCommand : Adm50SmallTimeoutCommand<PeriodAnswer>
    {
        public PeriodCommand()
        {
            CommandData = "PERIOD";
        }

        public PeriodCommand(int periodInMove, int periodInStatic)
        {
            // The first argument becomes the move period and the second the static one, matching
            // the order in which the parser reads them back.
            CommandData = string.Format("PERIOD {0},{1}", periodInMove, periodInStatic);
            IsWriteCommand = true;
        }

        protected override PeriodAnswer ProcessAnswerInternal(string answer)
        {
            var match = _periodAnswerRegex.Match(answer);
            var matchAdm007 = _periodAnswerRegexAdm007.Match(answer);

            // The min/max form takes precedence; the comma form is used only when it fails.
            match = match.Success ? match : matchAdm007;

            if (!match.Success)
                throw new CommandAnswerParsingException(CommandData);

            var movePeriodAnswerString = match.Groups["move"].Value;

            if (string.IsNullOrWhiteSpace(movePeriodAnswerString))
                throw new CommandAnswerParsingException(CommandData, "movePeriod");

            var staticPeriodAnswerString = match.Groups["static"].Value;

            if (string.IsNullOrWhiteSpace(staticPeriodAnswerString))
                throw new CommandAnswerParsingException(CommandData, "StayPeriod");

            // int.Parse throws OverflowException for a value beyond int.MaxValue.
            int movePeriod = int.Parse(movePeriodAnswerString);
            int stayPeriod = int.Parse(staticPeriodAnswerString);

            return new PeriodAnswer(movePeriod, stayPeriod);
        }

        private readonly Regex _periodAnswerRegex = new Regex(@"PERIOD\s*min=(?<move>\d+)\s*max=(?<static>\d+)");
        /// <summary>
        /// Reads the comma form: "PERIOD 10, 60" gives move 10 and stay 60, just as the first
        /// pattern reads "PERIOD min=10 max=60".
        /// </summary>
        private readonly Regex _periodAnswerRegexAdm007 = new Regex(@"PERIOD\s*(?<move>\d+),\s*(?<static>\d+)");
    }
}
