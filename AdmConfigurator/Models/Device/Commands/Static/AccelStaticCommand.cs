using System;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.Static
{
	// Команда "ACCELSTATIC" возвращает/настраивает параметры определения стоянки(STATE=8) при входе и выходе в стоянку по акселерометру
	// 1) Основа:
	// Состояние "стоянка" в системе ADM формируется по двум основным источникам:
	// 1. По акселерометру при определенном условии
	// 2. По цифровому входу (INSTATIC по умолчанию IN5, активное значение 1)
	// Входы исключены из определения стоянки в случае, когда ADM работает в охранном режиме (IN[i]+ARMED или IN[i]-ARMED).
	// 
	// 2) Параметры:
	// staticEnterTimeSec - задержка входа в стоянку по акселерометру в секундах. Если значение 255 - то определение стоянки по акселерометру отключено.
    // staticExitAccThreshold - уровень акселерометра для выхода из стоянки
	// staticExitTime - время отсчета 2-х секунд для выхода из стоянки
	// 
	// Примечания:
	// По акселерометру ADM определяет стоянку только в случае, если выполняются все условия:
	// 1. Остановка транспорта при скорости < speedThreshold (SPEEDSTATIC)
	// 2. Остановка подтверждена датчиком угла, если доступно (GMAXANG)
	// 3. Остановка транспорта выше уровня минимального шума акселерометра, если (см. MINACCELERATION и MAXACCELERATION)
	// 
	// По цифровому входу на стоянку указывает высокий или низкий уровень (активное состояние - INSTATIC).
	// По акселерометру состояние стоянки покидается, если выполняется хоть одно из условий:
	// 1. Немедленный выход из стоянки по цифровому входу (ACCELSTATIC <staticEnterTimeSec>,<staticExitAcc>,0, где <staticEnterTimeSec> - любое значение кроме 255)
	// 2. Немедленный выход из стоянки по акселерометру (ACCELSTATIC 0)
	// 3. Выход по уровню акселерометра(ACCELSTATIC 1,<staticExitAcc>,0) и отсутствие показаний акселерометра выше уровня staticExitAcc в течение времени не менее staticExitTime(ACCELSTATIC 1,2,<staticExitTime>) - до 255 сек
	//
	// 3) Примеры:
	//
	// >> ACCELSTATIC
	// << ACCELSTATIC 0,2,30
	// >> ACCELSTATIC 25,2,0
	// << ACCELSTATIC 25,2,0
	// >> ACCELSTATIC 255
	// << ACCELSTATIC 255
	// > ACCELSTATIC 10,1,100
	// < ACCELSTATIC 10,1,100
	// > ACCELSTATIC 10,5,255
	// < ACCELSTATIC 10,5,255
	// > ACCELSTATIC 10,20,181
	// < ACCELSTATIC 10,20,181
	// > ACCELSTATIC 255,1,255
	// < ACCELSTATIC 255

	internal class AccelStaticCommand : TextCommand<System.Tuple<int, int, int>>
	{
		/// <summary>
		/// A full answer has three comma-separated numbers with no spaces, e.g. "ACCELSTATIC
		/// 10,1,100" gives 10, 1 and 100.
		/// </summary>
		private readonly Regex _accelStaticAnswerRegex = new Regex(@"ACCELSTATIC\s+(?<staticEnterTime>\d+),(?<staticExitAcc>\d+),(?<staticExitTime>\d+)");
        /// <summary>
        /// This is checked first, so any answer containing "ACCELSTATIC 255" maps to the disabled
        /// value even if more parameters follow, as in "ACCELSTATIC 255,1,255".
        /// </summary>
        private readonly Regex _accelStaticUnsetAnswerRegex = new Regex(@"ACCELSTATIC 255");


		/// <summary>
		/// The query form sends the bare name to read the current settings.
		/// </summary>
		public AccelStaticCommand()
		{
			CommandData = "ACCELSTATIC";
		}

        public AccelStaticCommand(int staticEnterTimeSec, int staticExitAccThreshold, int staticExitTime)
		{
		    // 255 disables accelerometer detection, so the other two parameters are dropped and
		    // only "ACCELSTATIC 255" is sent.
		    if (staticEnterTimeSec == 255)
		    {
		        CommandData = $"{"ACCELSTATIC"} {staticEnterTimeSec}";
		    }
		    else
		    {
		        CommandData = $"{"ACCELSTATIC"} {staticEnterTimeSec},{staticExitAccThreshold},{staticExitTime}";
		    }			
		}

		// Tuple pattern: <staticEnterTimeSec, staticExitAcc, staticExitTime>
		protected override Tuple<int, int, int> ProcessAnswerInternal(string answer)
		{
		    if (_accelStaticUnsetAnswerRegex.Match(answer).Success)
		    {
		        // The disabled state is always reported as (255, 0, 0), whatever else the answer
		        // holds.
		        return new Tuple<int, int, int>(255, 0, 0);
            }
		    else
		    {
		        var match = _accelStaticAnswerRegex.Match(answer);
                if (!match.Success)
                    throw new CommandAnswerParsingException(CommandData);

                var staticEnterTimeString = match.Groups["staticEnterTime"].Value;
                var staticExitAccString = match.Groups["staticExitAcc"].Value;
                var staticExitTimeString = match.Groups["staticExitTime"].Value;

                if (string.IsNullOrWhiteSpace(staticEnterTimeString))
                    throw new CommandAnswerParsingException(CommandData, "staticEnterTime");
                if (string.IsNullOrWhiteSpace(staticExitAccString))
                    throw new CommandAnswerParsingException(CommandData, "staticExitAcc");
                if (string.IsNullOrWhiteSpace(staticExitTimeString))
                    throw new CommandAnswerParsingException(CommandData, "staticExitTime");

                // A digit run too long for int throws OverflowException here, not
                // CommandAnswerParsingException.
                int staticEnterTimeSec = int.Parse(staticEnterTimeString);
                int staticExitAccThreshold = int.Parse(staticExitAccString);
                int staticExitTime = int.Parse(staticExitTimeString);

                // yes, ignore all settings for 255
                if (staticEnterTimeSec == 255)
                {
                    return new Tuple<int, int, int>(255, 0, 0);
                }

                return new Tuple<int, int, int>(staticEnterTimeSec, staticExitAccThreshold, staticExitTime);
            }
		}
	}
}
