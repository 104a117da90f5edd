/*
 * Asks for the module and SDK version strings with "QLVERSION". It returns them as a (module, sdk)
 * tuple taken from the two single-quoted values in the answer.
 */
using System;
using System.Text.RegularExpressions;

using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands
{
    internal class MC60_ModuleVersionCommmand : TextCommand<Tuple<String, String>>
    {
        public MC60_ModuleVersionCommmand()
        {
            CommandData = "QLVERSION";
        }

        protected override Tuple<String, String> ProcessAnswerInternal(String answer)
        {
            var match = _qlversionAnswerRegex.Match(answer);

            if (!match.Success)
                throw new CommandAnswerParsingException(CommandData);

            var moduleVersionString = match.Groups["module"].Value;

            // Empty quotes match the pattern but are rejected here, and the exception names the
            // field that was blank.
            if (String.IsNullOrWhiteSpace(moduleVersionString))
                throw new CommandAnswerParsingException(CommandData, "moduleVersion");

            var sdkVersionString = match.Groups["sdk"].Value;

            if (String.IsNullOrWhiteSpace(sdkVersionString))
                throw new CommandAnswerParsingException(CommandData, "sdkVersion");

            return new Tuple<String, String>(moduleVersionString, sdkVersionString);
        }

        /// <summary>
        /// The pattern is case-insensitive, each lazy group stops at its closing quote, and
        /// whitespace must follow the comma. So "qlversion 'A', 'B'" gives ("A", "B").
        /// </summary>
        private readonly Regex _qlversionAnswerRegex = new Regex(@"QLVERSION\s+'(?<module>.*?)',\s+'(?<sdk>.*?)'", RegexOptions.IgnoreCase);
    }
}
