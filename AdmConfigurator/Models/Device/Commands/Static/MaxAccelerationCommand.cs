using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.Static
{
	// КОМАНДА "MAXACC" возвращает/настраивает значение параметра MAXACCELERATION, используемое при отсутствии фильтров шумов при определении стоянки по данным акселерометра. Подробнее см. описание команды GMAXANG с параметром настройки.
	// Значения параметра:
	// Огр. сверху 63 эквиваленте 3.92 м/с2 (3.92/0.0623=63.0088).
	// Шаг 0.0623 м/с2. Меньшее значение обеспечит детектирование менее сильного шума акселерометра (маневры с большим ускорением не будут приводить к срабатыванию датчика стоянки).

	// Пример:
	// > MAXACC
	// < MAXACC = 80
	// > MAXACC 55
	// < MAXACC = 55

	// Значение с датчика GMAX не может превышать MAXACCELERATION

	// Значения устанавливаются только при выключеном фильтре стоянки(SPEEDSTATIC = 255)
	// Если фильтр стоянки включен, то ADM фиксирует движение выше уровня MINACCELERATION.
	// Фильтр стоянки будет сброшен если между остановками транспорта ADM найдет время движения > 10 секунд

	// Пример:
	// > MAXACC 55
	// < MAXACC = 80

	internal class MaxAccelerationCommand : TextCommand<int>
	{
		/// <summary>
		/// Spaces and repeated A or C letters are tolerated, and '=' is required before the number,
		/// e.g. "MAXACC = 55" gives 55.
		/// </summary>
		private readonly Regex _maxAccelerationAnswerRegex = new Regex(@"MAX\s*A+C+\s*=\s*(?<maxAcc>\d+)");

		public MaxAccelerationCommand()
		{
			CommandData = "MAXACC";
		}

		/// <summary>
		/// The reply carries the value actually in effect, which can differ from the one sent while
		/// the static filter is on, so compare the parsed answer with the requested threshold.
		/// </summary>
		public MaxAccelerationCommand(int maxAccelerationThreshold)
		{
			CommandData = string.Format("MAXACC {0}", maxAccelerationThreshold);
		}

		protected override int ProcessAnswerInternal(string answer)
		{
			var match = _maxAccelerationAnswerRegex.Match(answer);
		    if (!match.Success)
		        throw new CommandAnswerParsingException(CommandData);

            var maxAccString = match.Groups["maxAcc"].Value;

		    if (string.IsNullOrWhiteSpace(maxAccString))
		        throw new CommandAnswerParsingException(CommandData, "maxAccelerationThreshold");

			return int.Parse(maxAccString);
		}
	}
}
