/*
 * Reads or writes the device's beacon-mode settings: whether the GSM module stays on in sleep, the
 * GPS module mode in sleep, and the coordinate source. The parameterless constructor makes the
 * read request and the three-argument one makes the write request. ProcessAnswerInternal turns the
 * answer into BeaconModeSettings and accepts it with or without an equals sign after the keyword.
 */
using System;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;
using AdmConfigurator.ViewModels.Device;

namespace AdmConfigurator.Models.Device.Commands.BeaconMode
{
	/// <summary>
	/// Команда для получения/записи настроек режима маяка
	/// </summary>
	internal class BeaconModeCommand : Adm50SmallTimeoutCommand<BeaconModeSettings>
	{
        /// <summary>
        /// Регулярное выражение для парсинга ответа на команду чтения
        /// </summary>
        private readonly Regex _beacontModeAnswerRegex =
			new Regex(@"BMODE\s*=\s*(?<gsmModuleEnabled>\d+),\s*(?<gpsModuleMode>\d+),\s*(?<coordinateSource>\d+)");

        /// <summary>
        /// Регулярное выражение для парсинга ответа на команду чтения в формате без знака равенства
        /// </summary>
        private readonly Regex _externalBeaconModeAnswerRegex =
            new Regex(@"BMODE\s*(?<gsmModuleEnabled>\d+),\s*(?<gpsModuleMode>\d+),\s*(?<coordinateSource>\d+)");

        public BeaconModeCommand()
        {
            CommandData = "BMODE";
        }

        public BeaconModeCommand(bool gsmModuleEnabledInSleep, GpsModuleMode gpsModuleModeInSleep, CoordinateSource coordinateSource)
        {
            // Booleans and enums are sent as integers: (true, a GPS mode of value 2, a source of
            // value 1) becomes "BMODE 1,2,1".
            CommandData = $"BMODE {Convert.ToInt32(gsmModuleEnabledInSleep)},{(int)gpsModuleModeInSleep},{(int)(coordinateSource)}";
            IsWriteCommand = true;
        }

        protected override BeaconModeSettings ProcessAnswerInternal(string answer)
        {
			var externalBeaconModeMatch = _externalBeaconModeAnswerRegex.Match(answer);
			// Both forms are tried and the equals-sign form wins when it matches. "BMODE=1,0,2"
			// uses it, while "BMODE 1,0,2" falls back to the other regex.
			var beaconModeMatch = _beacontModeAnswerRegex.Match(answer);
			var match = beaconModeMatch.Success ? beaconModeMatch : externalBeaconModeMatch;

			// If neither form matched, the fallback chosen above is a failed match, and this
			// comparison with Match.Empty catches it.
			if (match == Match.Empty)
                throw new CommandAnswerParsingException(CommandData);

            string gsmString = match.Groups["gsmModuleEnabled"].Value;
            if (string.IsNullOrWhiteSpace(gsmString))
                throw new CommandAnswerParsingException(CommandData, "gsmModuleEnabled");

            string gpsString = match.Groups["gpsModuleMode"].Value;
            if (string.IsNullOrWhiteSpace(gpsString))
                throw new CommandAnswerParsingException(CommandData, "gpsModuleMode");

            string coordinateString = match.Groups["coordinateSource"].Value;
            if (string.IsNullOrWhiteSpace(coordinateString))
                throw new CommandAnswerParsingException(CommandData, "coordinateSource");

            // Any nonzero GSM value becomes true. The enum casts do not check that the numbers are
            // defined members.
            return new BeaconModeSettings { GsmModuleEnabledInSleep = Convert.ToBoolean(int.Parse(gsmString)), GpsModuleModeInSleep = (GpsModuleMode)int.Parse(gpsString),
                CoordinateSource = (CoordinateSource)int.Parse(coordinateString)};
		}
    }
}
