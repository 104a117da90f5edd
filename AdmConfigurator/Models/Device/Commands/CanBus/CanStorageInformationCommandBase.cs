/*
 * Shared reply parser for CAN commands whose answer is a command prefix followed by four
 * comma-separated numbers. A subclass supplies the prefix pattern and the command text. The base
 * joins the prefix to the number pattern to build a regex on first use. It then maps the numbers,
 * in order, to total size, free space, maximum tag count and remaining tag count.
 */
using System;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.CanBus
{
    [CLSCompliant(false)]
    internal abstract class CanStorageInformationCommandBase : TextCommand<CanStorageInformation>
    {
        /// <summary>
        /// With the CANDEF prefix, the reply "CANDEF 1024,512,100,40" gives total 1024, free 512,
        /// max 100 and remaining 40. No spaces are allowed around the commas.
        /// </summary>
        private const string CanStorageInformationPatternPart =
            @"(?<totalSize>\d+),(?<remainedSpace>\d+),(?<maxCount>\d+),(?<remainedCount>\d+)";

        private Regex _answerParsingRegex;

        protected abstract string CommandPatternPart { get; }

        protected override CanStorageInformation ProcessAnswerInternal(string answer)
        {
            // The regex is built on the first parse, not at construction, and this instance reuses
            // it for later replies.
            if (_answerParsingRegex == null)
            {
                var patternString = String.Format("{0}{1}", CommandPatternPart, CanStorageInformationPatternPart);
                _answerParsingRegex = new Regex(patternString);
            }

            var match = _answerParsingRegex.Match(answer);
            if (!match.Success)
                throw new CommandAnswerParsingException(CommandData);

            string totalSize = match.Groups["totalSize"].Value;
            if (String.IsNullOrWhiteSpace(totalSize))
                throw new CommandAnswerParsingException(CommandData, "totalSize");
            // Values beyond uint range make Parse throw OverflowException, not a parsing
            // exception.
            uint totalSizeValue = uint.Parse(totalSize);

            string remainedSpace = match.Groups["remainedSpace"].Value;
            if (String.IsNullOrWhiteSpace(remainedSpace))
                throw new CommandAnswerParsingException(CommandData, "remainedSpace");
            uint freeSpaceValue = uint.Parse(remainedSpace);

            string maxCount = match.Groups["maxCount"].Value;
            if (String.IsNullOrWhiteSpace(maxCount))
                throw new CommandAnswerParsingException(CommandData, "maxCount");
            uint maxTagCountValue = uint.Parse(maxCount);

            string remainedCount = match.Groups["remainedCount"].Value;
            if (String.IsNullOrWhiteSpace(remainedCount))
                throw new CommandAnswerParsingException(CommandData, "remainedCount");
            uint remainedTagCountValue = uint.Parse(remainedCount);

            return new CanStorageInformation(totalSizeValue, freeSpaceValue, maxTagCountValue, remainedTagCountValue);
        }
    }
}
