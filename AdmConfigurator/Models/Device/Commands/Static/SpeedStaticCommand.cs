using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.Static
{
	// "SPEEDSTATIC" команда возвращает или настраивает скорость, при которой ADM определяет, что транспорт находится в стоянке.
	// Пример:
	// > SPEEDSTATIC
	// < SPEEDSTATIC 0
	// > SPEEDSTATIC 10
	// < SPEEDSTATIC 10
	// "0" означает отключение датчика стоянок

	internal class SpeedStaticCommand : TextCommand<int>
	{
		/// <summary>
		/// A single number after a space, e.g. "SPEEDSTATIC 10" gives 10; 0 is a valid reply
		/// meaning the detector is off.
		/// </summary>
		private readonly Regex _speedStaticAnswerRegex = new Regex(@"SPEEDSTATIC\s+(?<speedThreshold>\d+)");

		public SpeedStaticCommand()
		{
			CommandData = "SPEEDSTATIC";
		}

		public SpeedStaticCommand(int speedThreshold)
		{
			// No range check is made; the value is sent as given.
			CommandData = string.Format("SPEEDSTATIC {0}", speedThreshold);
		}

		protected override int ProcessAnswerInternal(string answer)
		{
			var match = _speedStaticAnswerRegex.Match(answer);
		    if (!match.Success)
		        throw new CommandAnswerParsingException(CommandData);

            var speedThresholdString = match.Groups["speedThreshold"].Value;

		    if (string.IsNullOrWhiteSpace(speedThresholdString))
		        throw new CommandAnswerParsingException(CommandData, "speedThreshold");

			return int.Parse(speedThresholdString);
		}
	}
}
