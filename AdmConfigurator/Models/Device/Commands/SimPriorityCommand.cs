/*
 * Reads or sets the SIM priority. The first run of digits anywhere in the reply is parsed into a
 * SimPriority, and failure raises CommandAnswerParsingException.
 */
using System;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands
{
    internal class SimPriorityCommand : TextCommand<SimPriority>
    {
        /// <summary>
        /// Takes the first number whatever surrounds it, so "SIMPRIORITY 2" gives 2. The value is
        /// not checked against defined members.
        /// </summary>
        private readonly Regex _simPriorityRegex = new Regex(@"\d+");


        public SimPriorityCommand()
        {
            CommandData = "SIMPRIORITY";
        }

        public SimPriorityCommand(SimPriority simPriority)
        {
            CommandData = String.Format("SIMPRIORITY {0}", (int) simPriority);
        }

        protected override SimPriority ProcessAnswerInternal(string answer)
        {
            SimPriority simPriority;

            if (!Enum.TryParse(_simPriorityRegex.Match(answer).Value, out simPriority))
            {
                throw new CommandAnswerParsingException(CommandData);
            }

            return simPriority;
        }
    }
}
