/*
 * Builds the command that clears the alarm event list, in either the v2 numeric form or the older
 * keyword form. The answer counts as success when it contains the keyword expected for the form
 * that was sent.
 */
using System;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.Core.Text;

namespace AdmConfigurator.Models.Device.Commands.EventList
{
    internal class EventListClearCommand : TextCommand<bool>
    {
        /// <summary>
        /// Код операции команды "EVENTLIST" v.2.0
        /// </summary>
        private const Int32 EventListV2ClearOpCode = 255;

        /// <summary>
        /// Kept so that the answer check matches the form the command was sent in.
        /// </summary>
        private readonly Boolean _supportEventListCommandV2;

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

        public EventListClearCommand(bool supportEventListCommandV2)
        {
            _supportEventListCommandV2 = supportEventListCommandV2;

            CommandData = "EVENTLIST";
            if (supportEventListCommandV2)
            {
                // The v2 form clears with the opcode, giving "EVENTLIST 255"; the older form gives
                // "EVENTLISTCLEAR".
                CommandData += String.Format(" {0}", EventListV2ClearOpCode);
            }
            else
            {
                CommandData += "CLEAR";
            }
        }

        protected override bool ProcessAnswerInternal(string answer)
        {
            // The older reply is checked for "EVENT LIST" with a space, and the v2 reply for
            // "EVENTLIST" without one.
            string answerKeyword = _supportEventListCommandV2 ? "EVENTLIST" : "EVENT LIST";

            return answer.Contains(answerKeyword);
        }
    }
}
