/*
 * Builds the command that reads the alarm event list and extracts each listed number from the
 * answer. The regex used for parsing is chosen by protocol version in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.Core.Text;

namespace AdmConfigurator.Models.Device.Commands.EventList
{
    internal class EventListShowCommand : TextCommand<List<String>>
    {
        /// <summary>
        /// The older form drops a leading plus, so "(1) = +123" yields "123".
        /// </summary>
        private readonly Regex _eventListShowAnswerRegex = new Regex(@"\(\d+\)\s*=\s*\+?(?<number>\d+)");
        /// <summary>
        /// The v2 form keeps the plus inside the captured group, so "(1) = +123" yields "+123".
        /// </summary>
        private readonly Regex _eventListShowV2AnswerRegex = new Regex(@"\(\d+\)\s*=\s*(?<number>\+?\d+)");
        private readonly Regex _answerRegex;

        /// <summary>
        /// Команда получения тревожного списка.
        /// </summary>
        /// <param name="supportEventListCommandV2">Поддерживает ли прибор команду "EVENTLIST" ver.2.0</param>
        public EventListShowCommand(bool supportEventListCommandV2)
        {
            CommandData = "EVENTLIST";
            if (!supportEventListCommandV2)
            {
                CommandData += "SHOW";
            }

            // The regex is fixed here, so one instance always parses answers in the form it was
            // built for.
            _answerRegex = supportEventListCommandV2 ? _eventListShowV2AnswerRegex : _eventListShowAnswerRegex;
        }

        protected override List<string> ProcessAnswerInternal(string answer)
        {
            var matches = _answerRegex.Matches(answer);
            // An answer with no entries returns null rather than an empty list, so callers get
            // null for an empty or unrecognised reply.
            if (matches.Count == 0)
            {
                return null;
            }

            var eventsList = new List<String>();
            foreach (Match match in matches)
            {
                var eventNumber = match.Groups["number"].Value;
                if (!String.IsNullOrWhiteSpace(eventNumber))
                {
                    eventsList.Add(eventNumber);
                }
            }

            return eventsList;
        }
    }
}
