/*
 * Reads or sets the modes of two pulse inputs with "IMPULSE", using the long answer timeout. It
 * maps the two reported numbers to a two-element PulseInputMode list in din0, din1 order.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands
{
    internal class ImpulseCommand : TextCommand<List<PulseInputMode>>
    {
        #region Overrides of Command

        public override CommandAnswerWaitTimeout AnswerWaitTimeout
        {
            get { return CommandAnswerWaitTimeout.Long; }
        }

        #endregion

        public ImpulseCommand()
        {
            CommandData = "IMPULSE";
        }

        public ImpulseCommand(List<PulseInputMode> pulseInputModes)
        {
            if (pulseInputModes == null)
                throw new ArgumentNullException("pulseInputModes");

            // The command format carries exactly two inputs, so a null list or a list of any other
            // length fails at construction.
            if (pulseInputModes.Count != 2)
                throw new ArgumentException(string.Format("Невозможно создать команду Impulse со списком параметров длиной {0}", pulseInputModes.Count));

            // Element 0 is sent first; for example, modes with values 1 and 2 give "IMPULSE 1,2".
            CommandData = string.Format("IMPULSE {0},{1}", (int) pulseInputModes[0], (int) pulseInputModes[1]);
        }

        protected override List<PulseInputMode> ProcessAnswerInternal(string answer)
        {
            var match = _impulseAnswerRegex.Match(answer);

            if (!match.Success)
                throw new CommandAnswerParsingException(CommandData);

            var din0ModeString = match.Groups["din0Mode"].Value;
            if (string.IsNullOrWhiteSpace(din0ModeString))
                throw new CommandAnswerParsingException(CommandData, "din0PulseMode");

            var din1ModeString = match.Groups["din1Mode"].Value;
            if (string.IsNullOrWhiteSpace(din1ModeString))
                throw new CommandAnswerParsingException(CommandData, "din1PulseMode");

            return new List<PulseInputMode> { (PulseInputMode)int.Parse(din0ModeString), (PulseInputMode)int.Parse(din1ModeString) };
        }

        /// <summary>
        /// At least one space must follow IMPULSE, and the second number must end the answer. The
        /// lazy groups still take whole numbers because of the comma and the end anchor, so
        /// "IMPULSE 10,2" gives 10 and 2.
        /// </summary>
        private readonly Regex _impulseAnswerRegex = new Regex(@"IMPULSE\s+(?<din0Mode>\d+?),\s*(?<din1Mode>\d+?)$");
    }
}
