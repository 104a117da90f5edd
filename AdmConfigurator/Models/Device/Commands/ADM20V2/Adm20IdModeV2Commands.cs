using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.ADM20V2
{
    /// <summary>
    /// Описывает ответ устройства на запрос адреса радиометки по sn.
    /// </summary>
    class Adm20IdModeV2Answer
    {
        /// <summary>
        /// Признак того, используется ли на подключенном устройстве 
        /// sn радиометки для идентификации.
        /// </summary>
        public bool UseSnMode { get; private set; }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="useSnMode">Признак того, используется ли на подключенном устройстве 
        /// sn радиометки для идентификации.</param>
        public Adm20IdModeV2Answer(bool useSnMode)
        {
            UseSnMode = useSnMode;
        }
    }

    /// <summary>
    /// Команда настройки Adm20: выбора признака sn.
    /// </summary>
    class Adm20IdModeV2Command : TextCommand<Adm20IdModeV2Answer>
    {
        /// <summary>
        /// Регулярное выражение ответа контроллера на команду выбора режима 
        /// использования sn радиометки как основного идентификатора.
        /// </summary>
        readonly Regex _answerParsingRegex = new Regex(@"ADM20IDMODE (?<useSnMode>\d+)");

        /// <summary>
        /// Конструктор команды, запрашивающей текущий режим идентификации.
        /// </summary>
        public Adm20IdModeV2Command()
        {
            // Query form: keyword and a trailing space, no value.
            CommandData = "ADM20IDMODE ";
        }

        /// <summary>
        /// Конструктор команды, устанавливающей режим идентификации.
        /// </summary>
        public Adm20IdModeV2Command(bool useSnMode)
        {
            // The mode is sent as a number: true becomes 1 and false becomes 0, e.g. "ADM20IDMODE
            // 1".
            int useSnModeValue = useSnMode ? 1 : 0;
            CommandData = string.Format("ADM20IDMODE {0}", useSnModeValue);
        }

        protected override Adm20IdModeV2Answer ProcessAnswerInternal(string answer)
        {
            // The pattern is not anchored, so it is found anywhere in the answer. If nothing
            // matches, CommandAnswerParsingException is raised with the sent command.
            Match idModeMatch = _answerParsingRegex.Match(answer);

            if(!idModeMatch.Success)
            {
                throw new CommandAnswerParsingException(CommandData);
            }

            string useSnToken = idModeMatch.Groups["useSnMode"].Value;

            uint snModeValue = 0;
            if(!string.IsNullOrEmpty(useSnToken))
            {
                // A digit run above uint range makes uint.Parse throw OverflowException.
                snModeValue = uint.Parse(useSnToken);
            }
            // Any value of 1 or more counts as sn mode, so "ADM20IDMODE 2" gives true.
            return new Adm20IdModeV2Answer(snModeValue >= 1);
        }
    }
}
