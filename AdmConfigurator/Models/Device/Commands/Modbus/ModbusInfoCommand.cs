/*
 * Builds the MBINFO query, optionally with an index, and returns the first five values of the
 * reply as strings.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.Modbus
{
    internal class ModbusInfoCommand : TextCommand<ModbusInfoAnswer>
    {
        public int Index { get; private set; }
        /// <summary>
        /// The allowed characters are only hex digits and commas, so the capture stops at the first
        /// space or any other character.
        /// </summary>
        private readonly Regex _answerParsingRegex = new Regex("MBINFO\\s+(?<responseValue>[0-9a-fA-F,]+)");

        public ModbusInfoCommand()
        {
            // The query form keeps a trailing space after the name.
            CommandData = "MBINFO ";
        }

        public ModbusInfoCommand(int index)
        {
            Index = index;
            CommandData = "MBINFO " + index; 
        }


        protected override ModbusInfoAnswer ProcessAnswerInternal(string answer)
        {
            var requestedValuesCount = 5;

            var match = _answerParsingRegex.Match(answer);
            if (!match.Success)
            {
                throw new CommandAnswerParsingException(CommandData);
            }

            string responseValue = match.Groups["responseValue"].Value;

            string[] responseValuesArr = responseValue.Split(new char[] { ' ', ',' });
	    var responseValues = new List<string>();
	    // Takes exactly five values, so "MBINFO 1,A,2,3,4,5" keeps 1, A, 2, 3 and 4; a reply with
	    // fewer than five values throws IndexOutOfRangeException.
	    for (int i = 0; i < requestedValuesCount; i++)
                responseValues.Add(responseValuesArr[i]);

            return new ModbusInfoAnswer(responseValues);
        }
    }
}
