/*
 * Sends OWTEMP and turns each "index=temperature;" pair in the reply into an OwTempSensorInfo,
 * throwing CommandAnswerParsingException when no pair is found.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.OneWire
{
    internal class OwtempCommand : TextCommand<List<OwTempSensorInfo>>
    {
        /// <summary>
        /// The lazy temperature group stops at the first semicolon, so "1=23.5;2=-300;" yields two
        /// matches; a pair without a trailing semicolon is not matched.
        /// </summary>
        private readonly Regex _owTempSensorDataRegex = new Regex("(?<index>\\d+)=(?<temp>.+?);");

        public OwtempCommand()
        {
            CommandData = "OWTEMP";
        }

        protected override List<OwTempSensorInfo> ProcessAnswerInternal(string answer)
        {
            MatchCollection matches = _owTempSensorDataRegex.Matches(answer);
            if (matches.Count == 0)
                throw new CommandAnswerParsingException(CommandData);

            var owTempSensorInfos = new List<OwTempSensorInfo>();
            foreach (Match match in matches)
            {
                uint index = UInt32.Parse(match.Groups["index"].Value);
                // The invariant culture expects a dot as the decimal separator, and text that is
                // not a number makes float.Parse throw FormatException.
                float temperature = float.Parse(match.Groups["temp"].Value, NumberFormatInfo.InvariantInfo);
                var owTempSensorInfo = new OwTempSensorInfo(index, temperature);
                owTempSensorInfos.Add(owTempSensorInfo);
            }

            return owTempSensorInfos;
        }
    }
}
