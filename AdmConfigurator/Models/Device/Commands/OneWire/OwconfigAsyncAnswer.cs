/*
 * Parses the asynchronous OWCONFIG message into the number of configured sensors, throwing
 * AsyncAnswerParsingException when the message has no sensors count.
 */
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.AsyncMessageProcessing;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.OneWire
{
    class OwconfigAsyncAnswer : IAsyncAnswer<int>
    {
        public string CommandName { get { return "OWCONFIG";  } }

        public int ExtractPayload(string answerContent)
        {
            var match = _owScanResultRegex.Match(answerContent);
            if (!match.Success)
                throw new AsyncAnswerParsingException(CommandName, answerContent);

            var configuredSensorsInt = 0;
            // A failed TryParse returns 0 instead of throwing.
            int.TryParse(match.Groups["configuredSensorsCount"].Value, out configuredSensorsInt);
            return configuredSensorsInt;
        }

        /// <summary>
        /// Only one digit is captured, so "sensors 12" yields 1.
        /// </summary>
        private readonly Regex _owScanResultRegex = new Regex("sensors\\s+?(?<configuredSensorsCount>\\d)");
    }
}
