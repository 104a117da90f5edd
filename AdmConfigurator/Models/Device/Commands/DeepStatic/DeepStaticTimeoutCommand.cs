/*
 * Builds the TSTIME text command, which either reads the timeout or writes it as an unsigned
 * integer. The number in the answer is parsed as a UInt32.
 */
using System;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.DeepStatic
{
    internal class DeepStaticTimeoutCommand : Adm50SmallTimeoutCommand<UInt32>
    {
        /// <summary>
        /// Matches, for example, "TSTIME = 300", capturing the whole run of digits after the equals
        /// sign.
        /// </summary>
        private readonly Regex _deepStaticTimeoutAnswerRegex = new Regex(@"TSTIME\s*=\s*(?<deepStaticTimeout>\d+)");

        /// <summary>
        /// Чтение таймаута на вход в ГСРМ
        /// </summary>
        public DeepStaticTimeoutCommand()
        {
            CommandData = "TSTIME";
        }

        /// <summary>
        /// Комадна настройки таймаута на вход в ГСРМ
        /// </summary>
        /// <param name="deepStaticEnterTimeout"></param>
        public DeepStaticTimeoutCommand(UInt32 deepStaticEnterTimeout)
        {
            // A timeout of 300 produces the command text "TSTIME 300".
            CommandData = String.Format("TSTIME {0}", deepStaticEnterTimeout);
            IsWriteCommand = true;
        }

        protected override uint ProcessAnswerInternal(string answer)
        {
            Match match = _deepStaticTimeoutAnswerRegex.Match(answer);
            if (!match.Success)
            {
                // Если маска ответа не подошла, возбуждаем исключения
                throw new CommandAnswerParsingException(CommandData);
            }

            string deepStaticTimeout = match.Groups["deepStaticTimeout"].Value;
            if (String.IsNullOrWhiteSpace(deepStaticTimeout))
            {
                throw new CommandAnswerParsingException(CommandData, "deepStaticTimeout");
            }

            // A digit run larger than UInt32.MaxValue, such as eleven digits, makes UInt32.Parse
            // throw OverflowException.
            return UInt32.Parse(deepStaticTimeout);
        }
    }
}
