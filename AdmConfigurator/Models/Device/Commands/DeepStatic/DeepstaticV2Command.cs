/*
 * Defines the STATICPOWER text command, which reads or writes a mode and a timeout in minutes, and
 * the answer object that carries both values back. The write form sends the mode as its numeric
 * value. The parser reads the two numbers at the end of the answer and builds a
 * DeepStaticV2Answer, throwing CommandAnswerParsingException when the pattern does not match.
 */
using System;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.DeepStatic
{
    /// <summary>
    /// Holds a parsed STATICPOWER answer; its values are set only by the constructor.
    /// </summary>
    internal class DeepStaticV2Answer
    {
        public UInt32 DeepStaticV2TimeoutMinutes {
            get;
            private set;
        }

        public DeepStaticV2Mode DeepStaticV2Mode {
            get;
            private set;
        }

        public DeepStaticV2Answer(DeepStaticV2Mode deepStaticV2Mode, UInt32 deepStaticV2TimeoutMinutes)
        {
            DeepStaticV2Mode = deepStaticV2Mode;
            DeepStaticV2TimeoutMinutes = deepStaticV2TimeoutMinutes;
        }
    }

    internal class DeepStaticV2Command : TextCommand<DeepStaticV2Answer>
    {
        /// <summary>
        /// Expects one space and a comma with no spaces, as in "STATICPOWER 2,15". Because $
        /// anchors the timeout at the end of the input, the lazy +? still takes every digit up to
        /// that end.
        /// </summary>
        private readonly Regex _answerParsingRegex = new Regex(@"STATICPOWER (?<mode>\d),(?<timeout>\d+?)$");

        private const UInt32 _defaultTimeoutMinutes = 5;

        /// <summary>
        /// Команда чтения режима работы модулей при переходе в DEEP STATIC
        /// </summary>
        public DeepStaticV2Command()
        {
            CommandData = "STATICPOWER";
        }

        /// <summary>
        /// Команда записи режима работы модулей при переходе в DEEP STATIC
        /// </summary>
        /// <param name="deepStaticV2Mode"></param>
        /// <param name="deepStaticV2TimeoutMinutes"></param>
        public DeepStaticV2Command(DeepStaticV2Mode deepStaticV2Mode, UInt32 deepStaticV2TimeoutMinutes)
        {
            // The mode is cast to UInt32, so a mode of value 2 with 15 minutes gives "STATICPOWER
            // 2,15".
            CommandData = String.Format("STATICPOWER {0},{1}", (UInt32)deepStaticV2Mode, deepStaticV2TimeoutMinutes);
        }

        protected override DeepStaticV2Answer ProcessAnswerInternal(string answer)
        {
            Match match = _answerParsingRegex.Match(answer);
            if (!match.Success)
            {
                // Если маска ответа не подошла, возбуждаем исключения
                throw new CommandAnswerParsingException(CommandData);
            }

            string modeString = match.Groups["mode"].Value;
            string timeoutString = match.Groups["timeout"].Value;

            // These fallbacks of None and five minutes are kept unless both captured groups
            // contain text.
            DeepStaticV2Mode deepStaticV2Mode = DeepStaticV2Mode.None;
            UInt32 deepStaticV2TimeoutMinutes = _defaultTimeoutMinutes;

            if (!String.IsNullOrEmpty(modeString) && !String.IsNullOrEmpty(timeoutString))
            {
                // The parsed number is cast to the enum without a range check, so a digit with no
                // named member still becomes a DeepStaticV2Mode value.
                deepStaticV2Mode = (DeepStaticV2Mode)UInt32.Parse(modeString);
                deepStaticV2TimeoutMinutes = UInt32.Parse(timeoutString);
            }

            return new DeepStaticV2Answer(deepStaticV2Mode, deepStaticV2TimeoutMinutes);
        }
    }
}
