/*
 * Builds OUTPUT commands that read or set discrete outputs, and parses two reply formats into a
 * list of states. The older reply lists one digit per output at the end of the line, and a V2
 * reply carries an index,value pair. The older form is tried first, and
 * CommandAnswerParsingException is thrown when neither matches.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.Outputs
{
    internal class OutputCommand : TextCommand<List<bool>>
    {
        private const string CommandName = "OUTPUT";
        /// <summary>
        /// Each digit at the end of the reply becomes one capture of outs, as in "OUTPUT 101";
        /// matching ignores case and scans from the right.
        /// </summary>
        private readonly Regex _outputAnswerRegex = new Regex("OUTPUT\\s+?(?<outs>\\d)+$", RegexOptions.IgnoreCase | RegexOptions.RightToLeft);
        /// <summary>
        /// Takes the first digit pair after OUTPUT, so "OUTPUT 0,1" gives index 0 and value 1.
        /// </summary>
        private readonly Regex _outputV2AnswerRegex = new Regex(@"OUTPUT.*?(?<outIndex>\d),(?<outValue>\d)", RegexOptions.IgnoreCase);


        public OutputCommand(bool isV2Command)
        {
            CommandData = isV2Command ? "OUTPUT ?" : CommandName;
        }

        /// <summary>
        /// (1, true, true) sends "OUTPUT 1,1" and (1, true, false) sends "OUTPUT 1", since the
        /// index is dropped when supportIndex is false.
        /// </summary>
        public OutputCommand(int outputIndex, bool outputState, bool supportIndex)
        {
            //для out13,14
            CommandData = supportIndex ?
                $"{CommandName} {outputIndex},{Convert.ToInt32(outputState)}" :
                $"{CommandName} {Convert.ToInt32(outputState)}";
        }

        #region прочитать состояние дискретных выходов
        protected override List<bool> ProcessAnswerInternal(string answer)
        {
            var isV2Answer = false;
            var match = _outputAnswerRegex.Match(answer);
            if (!match.Success)
            {
                match = _outputV2AnswerRegex.Match(answer);

                if (match.Success)
                {
                    isV2Answer = true;
                }
                else
                {
                    throw new CommandAnswerParsingException(CommandData);
                }
            }

            var outStates = new List<bool>();
            // A V2 reply yields one state: value 0 gives false and any other digit gives true.
            if (isV2Answer)
            {
                var outIndex = match.Groups["outIndex"].Value;
                var outValue = match.Groups["outValue"].Value;
                var outState = false;
                if (!string.IsNullOrEmpty(outIndex) && !string.IsNullOrEmpty(outValue))
                {
                    var outputIndex = int.Parse(outIndex); //0- out13, 1-out14
                    outState = Convert.ToBoolean(int.Parse(outValue));
                    outStates.Add(outState);
                }
            }
            else
            {
                var bitShiftValue = 0;
                foreach (Capture cat in match.Groups["outs"].Captures)
                {
                    if (!String.IsNullOrWhiteSpace(cat.Value))
                    {
                        // Shifting a nonzero digit by its position keeps it nonzero for short
                        // replies, so each state is simply whether the digit is nonzero; digit 1
                        // at position 3 gives 8, which is true.
                        var captureValue = (int.Parse(cat.Value)) << bitShiftValue;
                        outStates.Add(Convert.ToBoolean(captureValue));
                    }
                    bitShiftValue++;
                }
            }


            return outStates;
        }
        #endregion
    }
}
