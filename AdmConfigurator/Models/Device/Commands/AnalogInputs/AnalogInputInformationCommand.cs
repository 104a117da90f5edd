/*
 * Asks the device for one analog input's settings and turns the text answer into an
 * AnalogInputInformation. The constructor builds the request from the input index.
 * ProcessAnswerInternal, a TextCommand override, finds five numbers with a single regex and
 * converts each into a property.
 */
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.AnalogInputs
{
    internal class AnalogInputInformationCommand : TextCommand<AnalogInputInformation>
    {
        /// <summary>
        /// Each .*? lazily skips other text, so labels may have other output before them. The
        /// unescaped .. matches any two characters, so for "InTrue 100..250" trueMin is 100 and
        /// trueMax is 250.
        /// </summary>
        private readonly Regex _analogInputInformationAnswerRegex = new Regex(@".*?" + "Filter" + @"\s*" + "time" + @"\s*" + @"(?<filterTime>\d+)" + @".*?" + "InTrue" + @"\s+" + @"(?<trueMin>\d+)" + ".." + @"(?<trueMax>\d+)" + @".*?" + "InFalse" + @"\s+" + @"(?<falseMin>\d+)" + ".." + @"(?<falseMax>\d+)");

        public AnalogInputInformationCommand(int inputIndex)
        {
            // For input index 2 the request is "ININFO 2". CommandData is also carried in every
            // parsing exception below.
            CommandData = $"ININFO {inputIndex}";
        }

        protected override AnalogInputInformation ProcessAnswerInternal(string answer)
        {
            var match = _analogInputInformationAnswerRegex.Match(answer);
            // A missing label or number fails the whole match, so a partial answer gives no
            // settings at all.
            if (!match.Success)
                throw new CommandAnswerParsingException(CommandData);

            var settings = new AnalogInputInformation();

            string filterTimeString = match.Groups["filterTime"].Value;
            if (string.IsNullOrWhiteSpace(filterTimeString))
                throw new CommandAnswerParsingException(CommandData, "filterTime");
            // A digit run beyond the int range makes int.Parse throw OverflowException instead of
            // the parsing exception.
            settings.AveragingFilterTime = int.Parse(filterTimeString);

            string trueMinString = match.Groups["trueMin"].Value;
            if (string.IsNullOrWhiteSpace(trueMinString))
                throw new CommandAnswerParsingException(CommandData, "trueMin");            
            settings.TrueMinVoltage = int.Parse(trueMinString);

            string trueMaxString = match.Groups["trueMax"].Value;
            if (string.IsNullOrWhiteSpace(trueMaxString))
                throw new CommandAnswerParsingException(CommandData, "trueMax");
            settings.TrueMaxVoltage = int.Parse(trueMaxString);

            string falseMinString = match.Groups["falseMin"].Value;
            if (string.IsNullOrWhiteSpace(falseMinString))
                throw new CommandAnswerParsingException(CommandData, "falseMin");
            settings.FalseMinVoltage = int.Parse(falseMinString);

            string falseMaxString = match.Groups["falseMax"].Value;
            if (string.IsNullOrWhiteSpace(falseMaxString))
                throw new CommandAnswerParsingException(CommandData, "falseMax");
            settings.FalseMaxVoltage = int.Parse(falseMaxString);

            return settings;
        }
    }
}
