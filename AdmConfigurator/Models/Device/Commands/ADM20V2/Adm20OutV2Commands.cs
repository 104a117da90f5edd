using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.ADM20V2
{
    /// <summary>
    /// Ответ на запрос уровня сигнала Adm20.
    /// </summary>
    class Adm20OutV2Answer
    {
        /// <summary>
        /// Состояние сигнала считывателя Adm20.
        /// </summary>
        public ActivityState SignalState { get; private set; }

        /// <summary>
        /// Режим выходного сигнала считывателя Adm20.
        /// </summary>
        public Adm20OutMode Adm20OutMode { get; private set; }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="adm20OutMode">Режим выходного сигнала считывателя Adm20.</param>
        /// <param name="signalState">Состояние сигнала выходного сигнала Adm20.</param>
        public Adm20OutV2Answer(Adm20OutMode adm20OutMode, ActivityState signalState)
            {
                SignalState = signalState;
                Adm20OutMode = adm20OutMode;
            }
    }

    /// <summary>
    /// Отправляет команду управления режимом выходного сигнала считывателя Adm20.
    /// </summary>
    class Adm20OutV2Command : TextCommand<Adm20OutV2Answer>
    {
        /// <summary>
        /// Регулярное выражение ответа контроллера на команду управления уровнем выходного сигнала считывателя ADM20.
        /// </summary>
        readonly Regex _answerParsingRegex = 
            new Regex(@"ADM20OUT (?<adm20OutMode>\d+?),(?<signalState>\d)");

        /// <summary>
        /// Конструктор команды запроса настроек Adm20.
        /// </summary>
        public Adm20OutV2Command()
        {
            // Query form: keyword and a trailing space, no values.
            CommandData = "ADM20OUT ";
        }

        /// <summary>
        /// Конструктор команды установки настроек Adm20.
        /// </summary>
        /// <param name="adm20OutMode">Режим выходного сигнала считывателя Adm20.</param>
        /// <param name="signalState">Состояние сигнала выходного сигнала Adm20.</param>
        public Adm20OutV2Command(Adm20OutMode adm20OutMode, ActivityState signalState)
        {
            // Both enums are sent as their integer values, e.g. mode 2 with state 1 gives
            // "ADM20OUT 2,1".
            CommandData = string.Format("ADM20OUT {0},{1}", (int)adm20OutMode, (int)signalState);
        }

        protected override Adm20OutV2Answer ProcessAnswerInternal(string answer)
        {
            // The lazy mode group still reaches the comma, but the state group takes a single
            // digit. Because the pattern is not anchored, "ADM20OUT 2,15" reads as mode 2, state
            // 1.
            Match adm20OutMatch = _answerParsingRegex.Match(answer);

            if(!adm20OutMatch.Success)
            {
                throw new CommandAnswerParsingException(CommandData);
            }
            string adm20OutModeToken = adm20OutMatch.Groups["adm20OutMode"].Value;
            string signalStateToken = adm20OutMatch.Groups["signalState"].Value;
            Adm20OutMode adm20OutMode = Adm20OutMode.None;
            uint signalState = 1;
            if(!string.IsNullOrEmpty(adm20OutModeToken) && !string.IsNullOrEmpty(signalStateToken))
            {
                // Numbers are cast to the enums without a check against defined members, so an
                // unknown value is passed on as is.
                adm20OutMode = (Adm20OutMode)(uint.Parse(adm20OutModeToken));
                signalState = uint.Parse(signalStateToken);
            }
            return new Adm20OutV2Answer(adm20OutMode, (ActivityState)signalState);
        }
    }
}
