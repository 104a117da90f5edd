/*
 * Reads or writes the SOS button polarity with "SOSPOL" and converts the reported 0 or 1 to
 * SosButtonPolarity. Writes get the longer Adm50 post-execution wait.
 */
using System;
using System.Text.RegularExpressions;

using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands
{
    internal class SosButtonPolarityCommand : Adm50SmallTimeoutCommand<SosButtonPolarity>
    {
        public SosButtonPolarityCommand()
        {
            CommandData = "SOSPOL";
        }

        public SosButtonPolarityCommand(SosButtonPolarity polarity)
        {
            CommandData = String.Format("SOSPOL {0}", (int)polarity);
            IsWriteCommand = true;
        }

        protected override SosButtonPolarity ProcessAnswerInternal(string answer)
        {
            var match = _sosButtonPolarityRegex.Match(answer);

            if (!match.Success)
                throw new CommandAnswerParsingException(CommandData);

            string polarityString = match.Groups["polarity"].Value;

            if (string.IsNullOrWhiteSpace(polarityString))
                throw new CommandAnswerParsingException(CommandData, "polarity");

            return (SosButtonPolarity)Int32.Parse(polarityString);
        }

        /// <summary>
        /// Only "=" or one whitespace character may follow SOSPOL, and only 0 or 1 is accepted. So
        /// "SOSPOL=1" gives 1, while "SOSPOL 2" throws.
        /// </summary>
        private readonly Regex _sosButtonPolarityRegex = new Regex(@"SOSPOL[=\s](?<polarity>[01])");
    }
}
