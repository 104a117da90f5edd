/*
 * Builds the INSTATIC request, either a plain read or a write of the input index and its active
 * level. It parses the device's echo into an (input index, active state) tuple. The write form
 * sends the flag as 0 or 1 with no space after the comma. The answer pattern allows optional
 * whitespace there, so both "5,1" and "5, 1" parse. An answer that does not match throws
 * CommandAnswerParsingException.
 */
using System;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.Static
{
    // Команда "INSTATIC" возвращает/настраивает параметры определения стоянки по дискретному входу
    // пример:
    // >> INSTATIC
    // << INSTATIC 5, 1
    // >> INSTATIC 5, 1
    // << INSTATIC 5, 1

    internal class InputStaticCommand : TextCommand<System.Tuple<int, bool>>
    {
        /// <summary>
        /// The active state is a single digit, so a reply like "INSTATIC 5,12" still matches and
        /// yields only its first digit.
        /// </summary>
        private readonly Regex _inputStaticAnswerRegex = new Regex(@"INSTATIC\s+(?<input>\d+),\s*(?<activeState>\d)");
        public const int AccelModeInputIndex = 15;
        public const bool AccelModeInputActiveState = true;

        public InputStaticCommand()
        {
            CommandData = "INSTATIC";
        }

        public InputStaticCommand(int inputIndex, bool activeStaticInputState)
        {
            CommandData = $"INSTATIC {inputIndex},{Convert.ToInt32(activeStaticInputState)}";
        }
        protected override System.Tuple<int, bool> ProcessAnswerInternal(string answer)
        {
            var match = _inputStaticAnswerRegex.Match(answer);
            if (!match.Success)
                throw new CommandAnswerParsingException(CommandData);

            var staticInputIndexString = match.Groups["input"].Value;
            var staticActiveInputStateString = match.Groups["activeState"].Value;

            if (string.IsNullOrWhiteSpace(staticInputIndexString))
                throw new CommandAnswerParsingException(CommandData, "injectionInputIndex");if (string.IsNullOrWhiteSpace(staticActiveInputStateString))
                throw new CommandAnswerParsingException(CommandData, "staticActiveInputState");

            int injectionInputIndex = int.Parse(staticInputIndexString);
            // Any non-zero digit maps to true, for example "1" or "2"; only "0" gives false.
            bool staticActiveInputState = Convert.ToBoolean(int.Parse(staticActiveInputStateString));

            return new Tuple<int, bool>(injectionInputIndex, staticActiveInputState);
        }
    }
}
