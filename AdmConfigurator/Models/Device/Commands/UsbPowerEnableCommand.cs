/*
 * Reads or sets whether USB power is enabled with "PENU" and "PENU 0" or "PENU 1", and parses the
 * reported digit into a bool.
 */
using System;
using System.Text.RegularExpressions;

using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands
{
    internal class UsbPowerEnableCommand : TextCommand<bool>
    {
        public UsbPowerEnableCommand()
        {
            CommandData = "PENU";
        }

        public UsbPowerEnableCommand(bool isUsbPowerEnabled)
        {
            CommandData = string.Format("PENU {0}", Convert.ToInt32(isUsbPowerEnabled));
        }

        protected override bool ProcessAnswerInternal(string answer)
        {
            var match = _usbPowerEnabledAnswerRegex.Match(answer);

            if (!match.Success)
                throw new CommandAnswerParsingException(CommandData);

            var isEnabledString = match.Groups["isEnabled"].Value;

            if (string.IsNullOrWhiteSpace(isEnabledString))
                throw new CommandAnswerParsingException(CommandData, "isUsbPowerEnabled");

            // Any nonzero digit is true; for example, "penu=1" gives true.
            return Convert.ToBoolean(Int32.Parse(isEnabledString));
        }
        
        /// <summary>
        /// The pattern is case-insensitive, and an "=" or whitespace must separate PENU from its
        /// digit, so "PENU1" throws.
        /// </summary>
        private readonly Regex _usbPowerEnabledAnswerRegex = new Regex(@"PENU\s*[=\s]\s*(?<isEnabled>\d)", RegexOptions.IgnoreCase);
    }
}
