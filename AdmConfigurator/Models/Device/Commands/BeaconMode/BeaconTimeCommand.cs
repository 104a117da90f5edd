/*
 * Reads or writes the four beacon timing intervals: minimum and maximum activity time, and the
 * sleep time after success and after error. ProcessAnswerInternal collects every digit run in the
 * answer and maps the runs in order onto BeaconTimeSettings.
 */
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;

namespace AdmConfigurator.Models.Device.Commands.BeaconMode
{
    /// <summary>
    /// Команда для получения/записи интервалов времени
    /// </summary>
    internal class BeaconTimeCommand :  Adm50SmallTimeoutCommand<BeaconTimeSettings>
    {
        /// <summary>
        /// Регулярное выражение для парсинга ответа на команду чтения
        /// </summary>
        private readonly Regex _beacontTimeAnswerRegex =
            new Regex(@"\d+");

        public BeaconTimeCommand()
        {
            CommandData = "BTIME";
        }

        public BeaconTimeCommand(uint minActivityTime, uint maxActivityTime, uint successSleepTime, uint errorSleepTime)
        {
            // Values are sent in the same order the read path assigns them, e.g. "BTIME
            // 10,60,3600,600".
            CommandData = $"BTIME {minActivityTime},{maxActivityTime},{successSleepTime},{errorSleepTime}";
            IsWriteCommand = true;
        }

        protected override BeaconTimeSettings ProcessAnswerInternal(string answer)
        {
            var matches = _beacontTimeAnswerRegex.Matches(answer);
            // Every digit run in the answer counts. An extra number or a missing one gives null,
            // not an exception, and a value above the uint range makes uint.Parse throw.
            if (matches.Count != BeaconTimeSettings.TotalSettingsCount)
                return null;

            return new BeaconTimeSettings
            {
                MinActivityTime = uint.Parse(matches[0].Value),
                MaxActivityTime = uint.Parse(matches[1].Value),
                SuccessSleepTime = uint.Parse(matches[2].Value),
                ErrorSleepTime = uint.Parse(matches[3].Value)
            };
        }
    }
}
