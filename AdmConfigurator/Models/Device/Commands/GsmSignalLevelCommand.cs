/*
 * Requests the signal level and parses the reply into a percentage plus a list of state pairs. Two
 * reply layouts are accepted. In the first, one gsg/gsl pair follows the percentage and gives a
 * one-item list. In the second, pairs appear as bracketed indexed entries and give one item per
 * entry. A reply without a percentage raises CommandAnswerParsingException.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands
{
    internal class GsmSignalLevelCommand : TextCommand<GsmSignalLevelCommand.Answer>
    {
        /// <summary>
        /// Carries the parsed values only; the properties are assigned once, in the constructor.
        /// </summary>
        public class Answer
        {
            public byte SignalLevel { get; private set; }
            public List<Tuple<GsmStateError, GsmStateProgress>> GsmGsmStateList { get; private set; }

            public Answer(byte signalLevel, List<Tuple<GsmStateError, GsmStateProgress>> gsmStateList)
            {
                SignalLevel = signalLevel;
                GsmGsmStateList = gsmStateList;
            }
        }

        /// <summary>
        /// Matches e.g. "Signal: 75%, gsg:2, gsl:3" ignoring case. The gsg/gsl part is optional, so
        /// "Signal: 75%" also matches, with those groups empty.
        /// </summary>
        private readonly Regex _gsmSignalLevelRegex = new Regex(@"Signal\s*:\s*(?<signalLevel>\d+)%(,\s*gsg:(?<gsg>\d+),\s*gsl:(?<gsl>\d+))?", RegexOptions.IgnoreCase);
        /// <summary>
        /// Matches entries like "[0]:2,3;", capturing the two numbers after the colon; the trailing
        /// semicolon is optional.
        /// </summary>
        private readonly Regex _gsmStateV2Regex = new Regex(@"\[(?<index>\d+)\]:(?<gsg>\d+),(?<gsl>\d+);?");

        public GsmSignalLevelCommand()
        {
            CommandData = "GSMSIGNAL";
        }

        protected override Answer ProcessAnswerInternal(string answer)
        {
            Match gsmSignalLevelAnswerMatch = _gsmSignalLevelRegex.Match(answer);

            if (!gsmSignalLevelAnswerMatch.Success)
            {
                throw new CommandAnswerParsingException(CommandData);
            }

            string signalLevelString = gsmSignalLevelAnswerMatch.Groups["signalLevel"].Value;

            if (String.IsNullOrWhiteSpace(signalLevelString))
            {
                throw new CommandAnswerParsingException(CommandData);
            }

            // The regex guarantees digits only, but byte.Parse throws OverflowException above 255.
            // Values from 101 to 255 are accepted as they are.
            byte signalLevel = byte.Parse(signalLevelString);

            GsmStateError gsg;
            GsmStateProgress gsl;

            string gsgString = gsmSignalLevelAnswerMatch.Groups["gsg"].Value;
            string gslString = gsmSignalLevelAnswerMatch.Groups["gsl"].Value;

            // When both numbers are present, the reply is the single-pair layout. The casts accept
            // any integer, even one with no named enum member.
            if (!String.IsNullOrWhiteSpace(gsgString) && !string.IsNullOrWhiteSpace(gslString))
            {
                gsg = (GsmStateError) int.Parse(gsgString);
                gsl = (GsmStateProgress) int.Parse(gslString);
            }
            else
            {
                // Если получили версию 2, то gsg и gsl задаем в цикле перебором
                List<Tuple<GsmStateError, GsmStateProgress>> gsmStates = new List<Tuple<GsmStateError, GsmStateProgress>>();
                // Every bracketed entry anywhere in the reply is collected in order. With no
                // entries, the list is empty but the signal level is still returned.
                foreach (Match match in _gsmStateV2Regex.Matches(answer))
                {
                    if (match == null)
                    {
                        continue;
                    }

                    gsgString = match.Groups["gsg"].Value;
                    gslString = match.Groups["gsl"].Value;

                    if (!String.IsNullOrWhiteSpace(gsgString) && !string.IsNullOrWhiteSpace(gslString))
                    {
                        gsg = (GsmStateError) int.Parse(gsgString);
                        gsl = (GsmStateProgress) int.Parse(gslString);
                        gsmStates.Add(new Tuple<GsmStateError, GsmStateProgress>(gsg, gsl));
                    }
                }
                return new Answer(signalLevel, gsmStates);
            }

            return new Answer(signalLevel, new List<Tuple<GsmStateError, GsmStateProgress>> { new Tuple<GsmStateError, GsmStateProgress>(gsg, gsl) });
        }
    }
}
