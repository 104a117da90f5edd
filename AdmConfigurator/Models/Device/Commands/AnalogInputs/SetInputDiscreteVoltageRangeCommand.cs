/*
 * Sets the voltage window in which an analog input counts as discrete true or false. The
 * constructor builds "INTRUE" or "INFALSE" followed by the input index, minimum and maximum.
 * ProcessAnswerInternal reads the reply back as a tuple of state, input, minimum and maximum.
 */
using System;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.AnalogInputs
{
    /// <summary>
    /// Отправляет команду конфигурации значений допустимых диапазонов входного напряжения аналогового входа для дискретного контроллера.
    /// </summary>
    class SetInputDiscreteVoltageRangeCommand : TextCommand<Tuple<bool, int, int, int>>
    {
        /// <summary>
        /// Matching ignores case and needs at least one whitespace character after the keyword, so
        /// "intrue 3,100,200" matches too.
        /// </summary>
        private readonly Regex _answerTrueRegex = new Regex(@"INTRUE\s+(?<inputValue>\d+),(?<minValue>\d+),(?<maxValue>\d+)+", RegexOptions.IgnoreCase);

        private readonly Regex _answerFalseRegex = new Regex(@"INFALSE\s+(?<inputValue>\d+),(?<minValue>\d+),(?<maxValue>\d+)+", RegexOptions.IgnoreCase);

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="inputIndex">Индекс входа.</param>
        /// <param name="discreteState">Состояние дискретного входа.</param>
        /// <param name="minValue">Минимальное значение напряжения.</param>
        /// <param name="maxValue">Максимальное значение напряжения.</param>
        public SetInputDiscreteVoltageRangeCommand(int inputIndex, bool discreteState, int minValue, int maxValue)
        {
            string discreteStateToken = discreteState ? "TRUE" : "FALSE";

            // For input 3, true, 100 and 200, this gives "INTRUE 3,100,200".
            CommandData = string.Format("IN{0} {1},{2},{3}", discreteStateToken, inputIndex, minValue, maxValue);
        }

        protected override Tuple<bool, int, int, int> ProcessAnswerInternal(string answer)
        {
            Match matchTrue = _answerTrueRegex.Match(answer);
            Match matchFalse = _answerFalseRegex.Match(answer);

            bool discreteState = false;
            int inputNumber = 0;
            int minValue = 0;
            int maxValue = 0;

            // A TRUE reply wins when both keywords are present. When neither matches, the failed
            // match is used, and its empty groups make the checks below throw.
            Match match = matchTrue.Success ? matchTrue : matchFalse;

            if (matchTrue.Success)
            {
                discreteState = true;
            }

            string inputNumberStr = match.Groups["inputValue"].Value;
            // Each field is checked in turn, so the first empty field stops parsing with a
            // CommandAnswerParsingException.
            if (string.IsNullOrWhiteSpace(inputNumberStr))
            {
                throw new CommandAnswerParsingException("minSpeed");
            }
            string minValueStr = match.Groups["minValue"].Value;
            if (string.IsNullOrWhiteSpace(minValueStr))
            {
                throw new CommandAnswerParsingException("minValue");
            }
            string maxValueStr = match.Groups["maxValue"].Value;
            if (string.IsNullOrWhiteSpace(maxValueStr))
            {
                throw new CommandAnswerParsingException("maxValue");
            }

            // Digit strings beyond the int range make int.Parse throw OverflowException instead of
            // the parsing exception above.
            inputNumber = int.Parse(inputNumberStr);
            minValue = int.Parse(minValueStr);
            maxValue = int.Parse(maxValueStr);

            // A reply of "INFALSE 1,50,900" yields (false, 1, 50, 900).
            return new Tuple<bool, int, int, int>(discreteState, inputNumber, minValue, maxValue);
        }
    }
}
