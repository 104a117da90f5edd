/*
 * Reads or sets the coordinate source used in tracker mode with "TMODE" and casts the reported
 * number to CoordinateSource.
 */
using System.Text.RegularExpressions;

using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands
{
    internal class TrackerModeCoordinateSourceCommand : Adm50SmallTimeoutCommand<CoordinateSource>
    {
        private const string CommandName = "TMODE";

        public TrackerModeCoordinateSourceCommand()
        {
            CommandData = CommandName;
        }

        public TrackerModeCoordinateSourceCommand(CoordinateSource coordinateSource)
        {
            // IsWriteCommand stays false, so writes get the quick post-execution wait, like reads.
            CommandData = string.Format("{0} {1}", CommandName, (int) coordinateSource);
        }

        protected override CoordinateSource ProcessAnswerInternal(string answer)
        {
            var match = AnswerRegex.Match(answer);

            if (!match.Success)
                throw new CommandAnswerParsingException(CommandData);

            var coordinateSourceString = match.Groups["coordinateSource"].Value;

            if (string.IsNullOrWhiteSpace(coordinateSourceString))
                throw new CommandAnswerParsingException(CommandData, "coordinateSource");

            // The cast accepts numbers that have no named CoordinateSource member.
            return (CoordinateSource) int.Parse(coordinateSourceString);
        }

        /// <summary>
        /// The pattern is case-insensitive and requires "=", so "tmode = 1" parses while "TMODE 1"
        /// throws.
        /// </summary>
        private static readonly Regex AnswerRegex = new Regex(@"TMODE\s*=\s*(?<coordinateSource>\d+)", RegexOptions.IgnoreCase);
    }
}
