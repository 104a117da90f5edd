/*
 * Reads the sensor type of every RS-232 port, or assigns one type to one port. The reply is parsed
 * into a list of types in the order the ports appear in it. A reply without the SET232: prefix and
 * at least one n=m pair raises CommandAnswerParsingException.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.Set232
{
    internal class Set232Command : TextCommand<List<AdmDevice_Rs232_SensorType>>
    {
        /// <summary>
        /// The repeated group keeps every capture. "SET232: 1=0, 2=3" gives captures "0" and "3".
        /// Port numbers are matched but not kept, so list position follows reply order.
        /// </summary>
        private readonly Regex _set232AnswerRegex = new Regex(@"SET232:.*?(((\d+=(?<rs232mode>\d+)),?\s*)+)");

        public Set232Command()
        {
            CommandData = "SET232";
        }

        public Set232Command(int portIndex, AdmDevice_Rs232_SensorType sensorType)
        {
            // The enum is written as its byte value, so port 2 with type value 3 gives "SET232
            // 2,3".
            CommandData = string.Format("SET232 {0},{1}", portIndex, (byte)sensorType);
        }

        protected override List<AdmDevice_Rs232_SensorType> ProcessAnswerInternal(string answer)
        {
            Match set232CommandAnswerParsingMatch = _set232AnswerRegex.Match(answer);

            if (!set232CommandAnswerParsingMatch.Success)
            {
                throw new CommandAnswerParsingException(CommandData);
            }

            CaptureCollection rs232ModeString = set232CommandAnswerParsingMatch.Groups["rs232mode"].Captures;

            if (rs232ModeString == null)
            {
                throw new CommandAnswerParsingException(CommandData, "ports rs232Mode");
            }

            List<AdmDevice_Rs232_SensorType> rs232Modes = new List<AdmDevice_Rs232_SensorType>();

            foreach (var mode in rs232ModeString)
            {
                // The cast accepts values with no named member, and int.Parse throws
                // OverflowException beyond int range.
                AdmDevice_Rs232_SensorType rs232Mode = (AdmDevice_Rs232_SensorType)int.Parse(((Capture)mode).Value);
                rs232Modes.Add(rs232Mode);
            }

            return rs232Modes;
        }
    }
}
