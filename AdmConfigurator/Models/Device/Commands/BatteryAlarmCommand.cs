/*
 * Reads and writes the battery alarm setting with the "BATALARM" text command. The setting is an
 * SMS on/off flag plus a voltage threshold, and either answer form is parsed into a (flag,
 * threshold) tuple.
 */
using System;
using System.Text.RegularExpressions;

using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands
{
    internal class BatteryAlarmCommand : Adm50SmallTimeoutCommand<Tuple<bool, ushort>>
    {
        public BatteryAlarmCommand()
        {
            CommandData = "BATALARM";
        }

        public BatteryAlarmCommand(bool isSmsSendingEnabled, ushort voltageThreshold)
        {
            CommandData = string.Format("BATALARM {0},{1}", Convert.ToInt32(isSmsSendingEnabled), voltageThreshold);
            // Marks this as a write, so the base class applies the longer Adm50 post-execution
            // wait.
            IsWriteCommand = true;
        }

        protected override Tuple<bool, ushort> ProcessAnswerInternal(string answer)
        {
            var batteryAlarmAnswerRegexMatch = _batteryAlarmAnswerRegex.Match(answer);
            var batteryAlarmExternalRegexMatch = _batteryAlarmExternalRegex.Match(answer);
            // The "=" form wins. If neither form matches, the failed match has empty groups and
            // the smsEnabled check below throws.
            var match = batteryAlarmAnswerRegexMatch.Success ? batteryAlarmAnswerRegexMatch : batteryAlarmExternalRegexMatch;

            var smsEnabledString = match.Groups["smsEnabled"].Value;
            if (string.IsNullOrWhiteSpace(smsEnabledString))
                throw new CommandAnswerParsingException(CommandData, "smsEnabled");

            var voltageTresholdString = match.Groups["voltageTreshold"].Value;
            if (string.IsNullOrWhiteSpace(voltageTresholdString))
                throw new CommandAnswerParsingException(CommandData, "voltageTreshold");

            // Any nonzero digit means enabled, so "BATALARM=1,3500" gives (true, 3500); a
            // threshold above 65535 makes UInt16.Parse throw OverflowException.
            bool isSmsEnabled = Convert.ToBoolean(Int32.Parse(smsEnabledString));
            ushort voltageTreshold = UInt16.Parse(voltageTresholdString);

            return new Tuple<bool, ushort>(isSmsEnabled, voltageTreshold);
        }

        private readonly Regex _batteryAlarmAnswerRegex = new Regex(@"BATALARM\s*=\s*(?<smsEnabled>\d),\s*(?<voltageTreshold>\d+)");
        /// <summary>
        /// Matches the space-separated form such as "BATALARM 1,3500", which the first pattern
        /// rejects because it has no "=".
        /// </summary>
        private readonly Regex _batteryAlarmExternalRegex = new Regex(@"BATALARM\s*(?<smsEnabled>\d),\s*(?<voltageTreshold>\d+)");
    }
}
