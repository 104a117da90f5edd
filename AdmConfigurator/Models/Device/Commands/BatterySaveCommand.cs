/*
 * Reads and sets battery saving with the "BATSAVE" command. The setter sends a bit mask rather
 * than 0 or 1, and the parser reports true only for the enabled mask.
 */
using System;
using System.Text.RegularExpressions;

using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands
{
    internal class BatterySaveCommand : TextCommand<bool>
    {
        const int BatSaveStateDisable = 0;
        const int BatSaveStateEnabled = 1;

        const int BatSaveStateBitMaskDisable = 0x04;
        const int BatSaveStateBitMaskEnable = 0x06;

        public BatterySaveCommand()
        {
            CommandData = "BATSAVE";
        }

        public BatterySaveCommand(bool cmdState)
        {
            // false equals Convert.ToBoolean(0), so false sends "BATSAVE 4" and true sends
            // "BATSAVE 6".
            if (cmdState == Convert.ToBoolean(BatSaveStateDisable))
            {
                CommandData = "BATSAVE " + BatSaveStateBitMaskDisable.ToString(); 
            }
            else 
            {
                CommandData = "BATSAVE " + BatSaveStateBitMaskEnable.ToString(); 
            }
        }

        protected override bool ProcessAnswerInternal(string answer)
        {
            var match = _batterySaveParsingRegex.Match(answer);

            // An answer without "BATSAVE " followed by a digit throws without naming a field.
            if (!match.Success)
                throw new CommandAnswerParsingException(CommandData);

            var batterySaveStatusString = match.Groups["batterySaveStatus"].Value;

            if (String.IsNullOrWhiteSpace(batterySaveStatusString))
                throw new CommandAnswerParsingException(CommandData, "batterySaveStatus");

            // нужно для адм008, не испортить адм007
            // когда у 007 был мусор в EEPROM в данном параметре,
            // не парсилась его установка по SMS - затерли прошивкой
            if (int.Parse(batterySaveStatusString) != BatSaveStateBitMaskEnable)
                return false;

            return true;
        }

        /// <summary>
        /// Needs exactly one space after BATSAVE and captures a single digit. "BATSAVE 6" therefore
        /// yields true, while 4, 0, 1 or any other digit yields false.
        /// </summary>
        private readonly Regex _batterySaveParsingRegex = new Regex(@"BATSAVE (?<batterySaveStatus>\d)");
    }
}
