/*
 * Reads or sets the output-signal state of ADM20 readers over the text protocol. The parameterless
 * constructor builds a query, and the other builds a set command for one reader.
 * ProcessAnswerInternal turns either reply form into a list of states: a single "index,state"
 * reply gives a one-item list, and an "index:state" list reply gives one item per pair, in reply
 * order.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.Adm20
{
    /// <summary>
    /// Отправляет команду установки состояния выходного сигнала считывателя Adm20.
    /// </summary>
    class Adm20OutModeCommand : TextCommand<List<ActivityState>>
    {
        /// <summary>
        /// Регулярное выражение ответа контроллера на команду конфигурации состояния выходного сигнала считывателей ADM20.
        /// </summary>
        private readonly Regex _adm20OutModeAnswerRegex = new Regex(@"ADM20OUTMODE\s*((?<index>\d+):(?<state>\d+),?\s*)+");

        /// <summary>
        /// Регулярное выражение ответа контроллера на команду конфигурации состояния выходного сигнала считывателя ADM20.
        /// </summary>
        private readonly Regex _adm20OutModeExternalRegex = new Regex(@"ADM20OUTMODE\s*(?<index>\d+),(?<state>\d+)?\s*");

        /// <summary>
        /// Конструктор.
        /// </summary>
        public Adm20OutModeCommand()
        {
            CommandData = @"ADM20OUTMODE";
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="readerIndex">Индекс считывателя Adm20.</param>
        /// <param name="activityState">Состояние выходного сигнала считывателя Adm20.</param>
        public Adm20OutModeCommand(int readerIndex, ActivityState activityState)
        {
            // For reader 2 and a state whose numeric value is 1, this sends "ADM20OUTMODE 2,1".
            CommandData = string.Format(@"ADM20OUTMODE {0},{1}", readerIndex, (int)activityState);
        }

        protected override List<ActivityState> ProcessAnswerInternal(string answer)
        {
            Match matchExternal = _adm20OutModeExternalRegex.Match(answer);
            Match match = _adm20OutModeAnswerRegex.Match(answer);
            // The single-reader form is tried first. A list reply such as "ADM20OUTMODE 0:1, 1:0"
            // has a colon, not a comma, after its first index, so it does not match here.
            if (matchExternal.Success)
            {
                List<ActivityState> states = new List<ActivityState>();
                ActivityState outModeState = (ActivityState)int.Parse(matchExternal.Groups["state"].Value);
                states.Add(outModeState);
                return states; 
            }
            if (!match.Success)
            {
                throw new CommandAnswerParsingException(CommandData);
            }

            CaptureCollection stateCollection = match.Groups["state"].Captures;
            int captureCount = stateCollection.Count;

            // The repeated group in the pattern requires an index and a state together, so unequal
            // capture counts mean the pairs cannot be lined up, and the reply is rejected.
            if (captureCount != match.Groups["index"].Captures.Count)
            {
                throw new CommandAnswerParsingException(CommandData, "index and state collections");
            }

            List<ActivityState> outModesStates = new List<ActivityState>();
            // The index captures are not read. For "0:1, 1:0" the list holds 1 and then 0, cast to
            // ActivityState, so each state's position follows the order of the reply, not the
            // index values.
            for (int i = 0; i < captureCount; i++)
            {
                ActivityState outModeState = (ActivityState)int.Parse(stateCollection[i].Value);
                outModesStates.Add(outModeState);
            }
            return outModesStates;
        }
    }
}
