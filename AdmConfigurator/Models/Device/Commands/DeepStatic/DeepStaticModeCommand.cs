/*
 * Builds the TSMODE text command, either in read form or in write form with two 0/1 flags. It
 * parses the device's answer into a pair of booleans, GSM first and GPS second. Any mismatch
 * throws CommandAnswerParsingException.
 */
using System;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.DeepStatic
{
    internal class DeepStaticModeCommand : Adm50SmallTimeoutCommand<Tuple<bool, bool>>
    {
        /// <summary>
        /// Matches, for example, "TSMODE = 1, 0". Each flag is exactly one digit, and because the
        /// pattern is not anchored, text around the match is ignored.
        /// </summary>
        private readonly Regex _deepStaticModeAnswerRegex = new Regex(@"TSMODE\s*=\s*(?<gsmEnabled>\d),\s*(?<gpsEnabled>\d)");

        /// <summary>
        /// Команда чтения флагов разрешения работы устройств при включении
        /// глубокого статического режима
        /// </summary>
        public DeepStaticModeCommand()
        {
            CommandData = "TSMODE";
        }

        /// <summary>
        /// Команда записи флагов разрешения работы устройств при включении
        /// глубокого статического режима
        /// </summary>
        /// <param name="isGsmModuleEnabled"></param>
        /// <param name="isGpsModuleEnabled"></param>
        public DeepStaticModeCommand(Boolean isGsmModuleEnabled, Boolean isGpsModuleEnabled)
        {
            // Convert.ToInt32 on a bool gives 1 or 0, so (true, false) produces "TSMODE 1,0".
            CommandData = String.Format("TSMODE {0},{1}", Convert.ToInt32(isGsmModuleEnabled), Convert.ToInt32(isGpsModuleEnabled));
            IsWriteCommand = true;
        }

        protected override Tuple<bool, bool> ProcessAnswerInternal(string answer)
        {
            Match match = _deepStaticModeAnswerRegex.Match(answer);
            if (!match.Success)
            {
                // Если маска ответа не подошла, возбуждаем исключения
                throw new CommandAnswerParsingException(CommandData);
            }

            // A successful match already requires a digit in each group, so these checks only
            // guard against an absent group value.
            string gsmEnabled = match.Groups["gsmEnabled"].Value;
            if (String.IsNullOrWhiteSpace(gsmEnabled))
            {
                throw new CommandAnswerParsingException(CommandData, "gsmEnabled");
            }

            string gpsEnabled = match.Groups["gpsEnabled"].Value;
            if (String.IsNullOrWhiteSpace(gpsEnabled))
            {
                throw new CommandAnswerParsingException(CommandData, "gpsEnabled");
            }

            // Any nonzero digit becomes true: "2" parses to 2 and Convert.ToBoolean turns it into
            // true, while "0" gives false.
            Boolean isGsmEnabled = Convert.ToBoolean(Int32.Parse(gsmEnabled));
            Boolean isGpsEnabled = Convert.ToBoolean(Int32.Parse(gpsEnabled));

            return new Tuple<bool, bool>(isGsmEnabled, isGpsEnabled);
        }
    }
}
