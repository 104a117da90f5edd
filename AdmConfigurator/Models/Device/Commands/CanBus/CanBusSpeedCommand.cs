/*
 * Queries or sets the CAN bus speed with CANSPEED, sending the enum's byte value when setting. The
 * reply number is parsed as a byte and cast to CanBusSpeed without a range check. Numbers above
 * 255 therefore throw OverflowException, and undefined numbers give unnamed enum values.
 */
using System;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.CanBus
{
    [CLSCompliant(false)]
    internal class CanBusSpeedCommand : TextCommand<CanBusSpeed>
    {
        /// <summary>
        /// Unlike the camera patterns, this one is case-sensitive.
        /// </summary>
        private readonly Regex _canBusSpeedAnswerRegex = new Regex(@"CANSPEED\s+(?<speed>\d+)");

        public CanBusSpeedCommand()
        {
            CommandData = "CANSPEED";
        }

        public CanBusSpeedCommand(CanBusSpeed speed)
        {
            CommandData = String.Format("CANSPEED {0}", (byte)speed);
        }

        protected override CanBusSpeed ProcessAnswerInternal(string answer)
        {
            var match = _canBusSpeedAnswerRegex.Match(answer);
            if (!match.Success)
                throw new CommandAnswerParsingException(CommandData);

            string speed = match.Groups["speed"].Value;
            if (String.IsNullOrWhiteSpace(speed))
                throw new CommandAnswerParsingException(CommandData, "speed");

            return (CanBusSpeed)byte.Parse(speed);
        }
    }
}
