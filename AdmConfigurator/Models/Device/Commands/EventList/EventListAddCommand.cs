/*
 * Builds the command that adds a number to the alarm event list, choosing the command word by
 * protocol version. The answer counts as success when it contains that number.
 */
using System;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.Core.Text;

namespace AdmConfigurator.Models.Device.Commands.EventList
{
    /// <summary>
    /// Команда добавления события в тревожный список
    /// </summary>
    internal class EventListAddCommand : TextCommand<bool>
    {
        private readonly string _alarmNumber;

        /// <summary>
        /// <see cref="CommandPostExecutionTimeout.Adm50_WritableTimeout" />
        /// </summary>
        public override CommandPostExecutionTimeout PostExecutionWaitTimeout
        {
            get
            {
                return CommandPostExecutionTimeout.Adm50_WritableTimeout;
            }
        }

        public EventListAddCommand(string alarmNumber, bool supportEventListCommandV2)
        {
            // Blank numbers are rejected here; an empty string would make the Contains check true
            // for any answer.
            if (String.IsNullOrWhiteSpace(alarmNumber))
            {
                throw new ArgumentNullException("alarmNumber");
            }

            _alarmNumber = alarmNumber;

            CommandData = "EVENTLIST";
            // With v2 support the text is "EVENTLIST 123"; otherwise it is "EVENTLISTADD 123".
            if (!supportEventListCommandV2)
            {
                CommandData += "ADD";
            }
            CommandData += " " + _alarmNumber;
        }

        protected override bool ProcessAnswerInternal(string answer)
        {
            // This is a plain substring test, so the number "12" is also found inside a reply that
            // contains "123".
            return answer.Contains(_alarmNumber);
        }
    }
}
