/*
 * Sends the fixed erase text. The reply counts as a confirmation only when it echoes that same
 * text, ignoring case.
 */
using System;
using AdmConfigurator.Models.Device.Commands.Core.Text;

namespace AdmConfigurator.Models.Device.Commands
{
    internal class FactoryResetCommand : TextCommand<bool>
    {
        public const string CommandString = "ERASE EEPROM";

        public FactoryResetCommand()
        {
            CommandData = CommandString;
        }

        protected override bool ProcessAnswerInternal(string answer)
        {
            // The whole reply must equal the command text, so extra characters around the echo,
            // including spaces, give false.
            return answer.Equals(this.CommandData, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
