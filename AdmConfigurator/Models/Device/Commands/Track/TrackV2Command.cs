/*
 * Builds TRACK requests for the multi-mode track format and turns the device's reply into a
 * TrackV2Answer. A read returns the common settings followed by three per-mode entries. A write
 * echoes either the common settings, with 255 as the first argument, or a single mode's settings.
 * ProcessAnswerInternal tries the full-reply pattern first. Otherwise it tells the two echoes
 * apart by the number of space- and comma-separated tokens. Fields the reply lacks come back as
 * zero or as a null mode list.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.Track
{
    // TrackV2Command command is used to configure different track modes(TFEATURES func=23).
    // Common settings for all modes are set with the first argument equal to 255:
    //		> TRACK 255,minimumMoveSpeed,distance,acceleration
    // Settings of a single track mode are set using the following format:
    //		> TRACK modeIndex,angle,crosstrack
    internal class TrackV2Command : Adm50SmallTimeoutCommand<TrackV2Answer>
    {
        /// <summary>
        /// A full reply must list exactly this many modes; replies with two or four entries are
        /// rejected.
        /// </summary>
        private const int SpeedModesCount = 3;

        /// <summary>
        /// Full read reply: common values, then repeated "(index):angle,crosstrack;" entries, whose
        /// captures are collected per group in order of appearance.
        /// </summary>
        private readonly Regex _answerTrackBaseRegex = new Regex(@"TRACK\s+(?<minSpeed>\d+),(?<distance>\d+),(?<accel>\d+);\s+(\((?<speedModeIndex>\d+)\):(?<angle>\d+),(?<crosstrack>\d+);\s*)+", RegexOptions.IgnoreCase);
        /// <summary>
        /// Echo of the common-settings write, with the leading 255 captured as allModesIndex.
        /// </summary>
        private readonly Regex _answerTrackFourArgsRegex = new Regex(@"TRACK\s+(?<allModesIndex>\d+),(?<minSpeed>\d+),(?<distance>\d+),(?<accel>\d+)", RegexOptions.IgnoreCase);
        /// <summary>
        /// Echo of a single-mode write; if the group repeats, Value gives the last triple.
        /// </summary>
        private readonly Regex _answerTrackThreeArgsRegex = new Regex(@"TRACK\s+((?<speedModeIndex>\d+),(?<angle>\d+),(?<crosstrack>\d+)\s*)+", RegexOptions.IgnoreCase);

        public TrackV2Command()
        {
            CommandData = "TRACK";
        }

        /// <summary>
        /// Only the 255 form is accepted, since this overload sends common settings; any other
        /// index throws ArgumentException before CommandData is set.
        /// </summary>
        public TrackV2Command(int modeIndex, int minimumMoveSpeed, int distance, int acceleration)
        {
            if (modeIndex != 255)
                throw new ArgumentException("modeIndex");

            CommandData = string.Format("TRACK {0},{1},{2},{3}", modeIndex, minimumMoveSpeed, distance, acceleration);
            IsWriteCommand = true;
        }

        /// <summary>
        /// Per-mode write; the mode index is passed through without a check.
        /// </summary>
        public TrackV2Command(int modeIndex, int angle, int crosstrack)
        {
            CommandData = string.Format("TRACK {0},{1},{2}", modeIndex, angle, crosstrack);
            IsWriteCommand = true;
        }

        protected override TrackV2Answer ProcessAnswerInternal(string answer)
        {
            // All three patterns are evaluated up front; each branch reads only the match it
            // needs.
            var matchBase = _answerTrackBaseRegex.Match(answer);
            var matchThreeArgs = _answerTrackThreeArgsRegex.Match(answer);
            var matchFourArgs = _answerTrackFourArgsRegex.Match(answer);
            var speedModeSettings = new List<Tuple<int, int, int>>();

            // Splitting keeps empty tokens. "TRACK 1,45,10" gives 4 parts, but "TRACK  1,45,10"
            // with an extra space gives 5 and changes the branch taken.
            var parts = answer.Split(' ', ',');
            if (matchBase.Success)
            {
                var minSpeedString = matchBase.Groups["minSpeed"].Value;
                var distanceString = matchBase.Groups["distance"].Value;
                var accelString = matchBase.Groups["accel"].Value;

                if (string.IsNullOrWhiteSpace(minSpeedString))
                    throw new CommandAnswerParsingException("minSpeed");
                if (string.IsNullOrWhiteSpace(distanceString))
                    throw new CommandAnswerParsingException("distance");
                if (string.IsNullOrWhiteSpace(accelString))
                    throw new CommandAnswerParsingException("accel");

                int minimalMoveSpeed = int.Parse(minSpeedString);
                int distance = int.Parse(distanceString);
                int acceleration = int.Parse(accelString);

                // The angle, crosstrack and index captures come from one repeated group. Equal
                // counts therefore keep index i of each capture list on the same mode entry.
                if (matchBase.Groups["angle"].Captures.Count != SpeedModesCount)
                    throw new CommandAnswerParsingException(CommandData, "angle collection");
                if (matchBase.Groups["crosstrack"].Captures.Count != SpeedModesCount)
                    throw new CommandAnswerParsingException(CommandData, "crosstrack collection");

                // Entries are added in reply order, not sorted by the reported mode index.
                for (var speedModeIndex = 0; speedModeIndex < SpeedModesCount; speedModeIndex++)
                {
                    var angleString = matchBase.Groups["angle"].Captures[speedModeIndex].Value;
                    if (string.IsNullOrWhiteSpace(angleString))
                        throw new CommandAnswerParsingException("angle");
                    var angle = int.Parse(angleString);

                    var crosstrackString = matchBase.Groups["crosstrack"].Captures[speedModeIndex].Value;
                    if (string.IsNullOrWhiteSpace(crosstrackString))
                        throw new CommandAnswerParsingException("crosstrack");
                    var crosstrack = int.Parse(crosstrackString);

                    var speedModeIndexString = matchBase.Groups["speedModeIndex"].Captures[speedModeIndex].Value;
                    if (string.IsNullOrWhiteSpace(speedModeIndexString))
                        throw new CommandAnswerParsingException("speedModeIndex");
                    var speedModeIndexInt = int.Parse(speedModeIndexString);

                    speedModeSettings.Add(new Tuple<int, int, int>(angle, crosstrack, speedModeIndexInt));
                }

                return new TrackV2Answer(minimalMoveSpeed, distance, acceleration, speedModeSettings);
            }
            // Four tokens means a single-mode echo: "TRACK 1,45,10" splits into TRACK, 1, 45 and
            // 10, and the common settings are returned as zero. If the three-number pattern
            // failed, its groups are empty and the "angle" parsing exception is thrown.
            if (parts.Length == 4)
            {
                speedModeSettings = new List<Tuple<int, int, int>>();
                var angleBaseString = matchThreeArgs.Groups["angle"].Value;
                if (string.IsNullOrWhiteSpace(angleBaseString))
                    throw new CommandAnswerParsingException("angle");
                var angleBase = int.Parse(angleBaseString);

                var crosstrackBaseString = matchThreeArgs.Groups["crosstrack"].Value;
                if (string.IsNullOrWhiteSpace(crosstrackBaseString))
                    throw new CommandAnswerParsingException("crosstrack");
                var crosstrackBase = int.Parse(crosstrackBaseString);

                var speedModeIndexString = matchThreeArgs.Groups["speedModeIndex"].Value;
                if (string.IsNullOrWhiteSpace(speedModeIndexString))
                    throw new CommandAnswerParsingException("speedModeIndex");
                var speedModeIndex = int.Parse(speedModeIndexString);

                speedModeSettings.Add(new Tuple<int, int, int>(angleBase, crosstrackBase, speedModeIndex));
                return new TrackV2Answer(0,0,0,speedModeSettings);
            }
            // Five tokens means a common-settings echo such as "TRACK 255,5,30,30". If the
            // four-number pattern failed, the empty allModesIndex makes int.Parse throw
            // FormatException. A first value other than 255 falls through to the all-zero answer
            // at the end.
            if (parts.Length == 5)
            {
                if (int.Parse(matchFourArgs.Groups["allModesIndex"].Value) == 255)
                {
                    var minSpeedString = matchFourArgs.Groups["minSpeed"].Value;
                    var distanceString = matchFourArgs.Groups["distance"].Value;
                    var accelString = matchFourArgs.Groups["accel"].Value;

                    if (string.IsNullOrWhiteSpace(minSpeedString))
                        throw new CommandAnswerParsingException("minSpeed");
                    if (string.IsNullOrWhiteSpace(distanceString))
                        throw new CommandAnswerParsingException("distance");
                    if (string.IsNullOrWhiteSpace(accelString))
                        throw new CommandAnswerParsingException("accel");

                    int minimalMoveSpeed = int.Parse(minSpeedString);
                    int distance = int.Parse(distanceString);
                    int acceleration = int.Parse(accelString);

                    return new TrackV2Answer(minimalMoveSpeed, distance, acceleration, null);
                }
            }
            else
            {
                // Any other token count is rejected once the full pattern has failed.
                throw new CommandAnswerParsingException(CommandData);
            }

            return new TrackV2Answer(0, 0, 0, null);
        }

    }
}
