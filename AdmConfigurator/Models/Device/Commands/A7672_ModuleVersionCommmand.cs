/*
 * Sends the text command SCVERSION and turns the device's answer into a pair of strings: the
 * module version first, then the SDK version. The answer must hold SCVERSION followed by two
 * single-quoted, comma-separated values. If there is no match, or either value is empty or blank,
 * CommandAnswerParsingException is thrown.
 */
using System;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands
{
    /// <summary>
    /// Команда SCVERSION A7672, открывающая пользователю информацию по версиям прошивки модуля связи A7672 и его SDK
    /// </summary>
    internal class A7672_ModuleVersionCommmand : TextCommand<Tuple<string, string>>
    {
        /// <summary>
        /// Matching ignores case and may start anywhere in the answer. The lazy groups stop at the
        /// first closing quote, so SCVERSION 'A1','S2' gives module A1 and sdk S2, and no space is
        /// allowed after the comma.
        /// </summary>
        private readonly Regex _scversionAnswerRegex =
            new Regex("SCVERSION\\s+'(?<module>.*?)','(?<sdk>.*?)'", RegexOptions.IgnoreCase);

        public A7672_ModuleVersionCommmand()
        {
            CommandData = "SCVERSION";
        }

        protected override Tuple<string, string> ProcessAnswerInternal(string answer)
        {
            Match m = _scversionAnswerRegex.Match(answer);

            if (!m.Success)
            {
                throw new CommandAnswerParsingException(CommandData);
            }

            string moduleVersion = m.Groups["module"].Value;
            if (string.IsNullOrWhiteSpace(moduleVersion))
            {
                throw new CommandAnswerParsingException(CommandData, "moduleVersion");
            }

            string sdkVersion = m.Groups["sdk"].Value;
            if (string.IsNullOrWhiteSpace(sdkVersion))
            {
                throw new CommandAnswerParsingException(CommandData, "sdkVersion");
            }

            // Item1 holds the module version and Item2 the SDK version.
            return new Tuple<string, string>(moduleVersion, sdkVersion);
        }
    }
}
