/*
 * Queries or sets the camera event settings with CAMEVENT: an alarm input index, a shot count and
 * a shot period. The set form joins the three values with commas. Both forms parse the "CAMEVENT
 * a,b,c" reply, in any letter case, into a byte, byte and uint tuple. A reply that does not match,
 * such as ERROR, throws CommandAnswerParsingException.
 */
using System;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.Camera
{
    /// <summary>
    /// Команда, управляуцая процессом запечатления фотографий во время сигнала тревоги.
    /// Если CameraEventCommand запрашивается без параметров, 
    /// устройство возвращает строку вида CAMEVENT 0,0,0. 
    /// Если установка параметров выполнена с ошибкой, устройство вернет ERROR.
    /// </summary>
    internal class CameraEventCommand : TextCommand<Tuple<byte, byte, uint>>
    {
        /// <summary>
        /// Whitespace is allowed only after the keyword, not around the commas.
        /// </summary>
        private readonly Regex _cameraEventAnswerRegex =
            new Regex(@"CAMEVENT\s+(?<inputIndex>\d+),(?<shootCount>\d+),(?<shootPeriod>\d+)",
                RegexOptions.IgnoreCase);

        /// <summary>
        /// Если CameraEventCommand запрашивается без параметров, 
        /// устройство возвращает строку вида CAMEVENT 0,0,0. 
        /// </summary>
        public CameraEventCommand()
        {
            CommandData = "CAMEVENT";
        }

        /// <summary>
        /// For input 2, three shots and period 10, this sends "CAMEVENT 2,3,10".
        /// </summary>
        public CameraEventCommand(byte alarmInputIndex, byte shootCount, uint shootPeriod)
        {
            CommandData = String.Format("CAMEVENT {0},{1},{2}", alarmInputIndex, shootCount, shootPeriod);
        }

        protected override Tuple<byte, byte, uint> ProcessAnswerInternal(string answer)
        {
            var match = _cameraEventAnswerRegex.Match(answer);
            if (!match.Success)
                throw new CommandAnswerParsingException(CommandData);

            string inputIndex = match.Groups["inputIndex"].Value;
            if (String.IsNullOrWhiteSpace(inputIndex))
                throw new CommandAnswerParsingException(CommandData, "inputIndex");

            string shootCount = match.Groups["shootCount"].Value;
            if (String.IsNullOrWhiteSpace(shootCount))
                throw new CommandAnswerParsingException(CommandData, "shootCount");

            string shootPeriod = match.Groups["shootPeriod"].Value;
            if (String.IsNullOrWhiteSpace(shootPeriod))
                throw new CommandAnswerParsingException(CommandData, "shootPeriod");

            // The pattern accepts any number of digits. A value above 255 in either of the first
            // two fields, or beyond uint range for the period, makes Parse throw OverflowException
            // instead of a parsing exception.
            byte inputIndexValue = byte.Parse(inputIndex);
            byte shootCountValue = byte.Parse(shootCount);
            uint shootPeriodValue = uint.Parse(shootPeriod);

            return new Tuple<byte, byte, uint>(inputIndexValue, shootCountValue, shootPeriodValue);
        }
    }
}
