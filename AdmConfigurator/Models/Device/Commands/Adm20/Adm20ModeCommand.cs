using System.Text.RegularExpressions;
using System;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.Adm20
{
    /// <summary>
    /// Данные об ответе контроллера на команду конфигурации режима считывателя ADM20.
    /// </summary>
    class Adm20ModeAnswer
    {
        /// <summary>
        /// Номер входа данных считывателя броучастника.
        /// </summary>
        public int TagDetectionDataInputIndex { get; set; }

        /// <summary>
        /// Номер входа данных считывателя карты доступа.
        /// </summary>
        public int CardDetectionDataInputIndex { get; set; }

        /// <summary>
        /// Номер выхода сигнала считывателя карты доступа.
        /// </summary>
        public int CardDetectionDiscreteOutputIndex { get; set; }

        /// <summary>
        /// Период опроса карт доступа.
        /// </summary>
        public int CardDetectionPollPeriod { get; set; }
    }

    /// <summary>
    /// Отправляет команду конфигурации режима считывателя ADM20.
    /// </summary>
    class Adm20ModeCommand : TextCommand<Adm20ModeAnswer>
    {
        /// <summary>
        /// Регулярное выражение ответа контроллера на внешнюю команду конфигурации режима считывателей ADM20.
        /// </summary>
        private readonly Regex _externalAdm20ModeAnswerRegex = new Regex(@"ADM20MODE\s*((\d+),(\d+),(?<period>\d+),(?<input>\d+),(?<output>\d+)?\s*)+");

        /// <summary>
        /// Регулярное выражение ответа контроллера на команду конфигурации режима считывателей ADM20.
        /// </summary>
        private readonly Regex _adm20ModeAnswerRegex;

        /// <summary>
        /// Kept so ProcessAnswerInternal knows which answer fields to fill. It is set by the first
        /// constructor, which the others chain to.
        /// </summary>
        private readonly Adm20ReaderMode _readerMode;

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="readerIndex">Индекс считывателя Adm20.</param>
        /// <param name="readerMode">Режим работы считывателя Adm20.</param>
        public Adm20ModeCommand(int readerIndex, Adm20ReaderMode readerMode)
        {
            // None is rejected up front, before any mode position is derived or command text is
            // built.
            if (readerMode == Adm20ReaderMode.None)
            {
                throw new ArgumentException(@"Не задан режим считывателя ADM20 для настройки командой ADM20MODE");
            }

            _readerMode = readerMode;

            // The command carries the bit position of the mode flag, not the enum value: a mode
            // with value 4 is sent as 2.
            int readerModeIndex = GetReaderModeIndex(readerMode);

            // Chained constructors run this body first and then append ",period,input,output". For
            // example, reader 1 at bit position 2 with period 500, input 3 and output 4 gives
            // "ADM20MODE 1,2,500,3,4".
            CommandData = string.Format(@"ADM20MODE {0},{1}", readerIndex, readerModeIndex);

            // The answer pattern also carries the mode position, so a reply that reports another
            // mode for this reader does not match it.
            string pattern = ConstructAnswerRegexPattern(readerIndex, readerModeIndex);

            _adm20ModeAnswerRegex = new Regex(pattern);
        }

        /// <summary>
        /// Конструктор для настройки режим считывателя как считывателя радиометок.
        /// </summary>
        /// <param name="readerIndex">Индекс считывателя Adm20.</param>
        /// <param name="inputIndex">Индекс аналогового входа который принимает данные с выхода считывателя Adm20</param>
        /// <param name="outputIndex">Индекс дискретного выхода на который устройство пишет сигнал Высокого уровня при обнаружении карты в поле считывателя </param>
        public Adm20ModeCommand(int readerIndex, int inputIndex, int outputIndex) : this(readerIndex, Adm20ReaderMode.RfidPeriodicPolling)
        {
            // Periodic polling takes no period from the caller, so 0 fills its slot and all five
            // fields are still sent.
            CommandData += string.Format(@",{0},{1},{2}", 0, inputIndex, outputIndex);
        }

        /// <summary>
        /// Конструктор для настройки режим считывателя как считывателя карты доступа.
        /// </summary>
        /// <param name="readerIndex">Индекс считывателя Adm20.</param>
        /// <param name="period">Периуд опроса считывателя в милисекундах.</param>
        /// <param name="inputIndex">Индекс аналогового входа который принимает данные с выхода считывателя Adm20</param>
        /// <param name="outputIndex">Индекс дискретного выхода на который устройство пишет сигнал Высокого уровня при обнаружении карты в поле считывателя </param>
        public Adm20ModeCommand(int readerIndex, int period, int inputIndex, int outputIndex) : this(readerIndex, Adm20ReaderMode.RfidGarantSending)
        {
            CommandData += string.Format(@",{0},{1},{2}", period, inputIndex, outputIndex);
        }

        /// <summary>
        /// Конструктор для настройки режим считывателя как считывателя радиоброучастников.
        /// </summary>
        /// <param name="readerIndex">Индекс считывателя Adm20.</param>
        /// <param name="inputIndex">Индекс аналогового входа который принимает данные с выхода считывателя Adm20</param>
        public Adm20ModeCommand(int readerIndex, int inputIndex) : this(readerIndex, Adm20ReaderMode.Adm21RadioTag)
        {
            // Radio tag mode uses only the input. Period and output are sent as 0 so all five
            // fields are still present.
            CommandData += string.Format(@",{0},{1},{2}", 0, inputIndex, 0);
        }

        protected override Adm20ModeAnswer ProcessAnswerInternal(string answer)
        {
            Match match = _adm20ModeAnswerRegex.Match(answer);
            // The list form is the fallback. Its named groups keep the last repetition, so the
            // last tuple is read whatever reader it belongs to, and its output may be empty.
            Match externalMatch = _externalAdm20ModeAnswerRegex.Match(answer);

            if (!match.Success && !externalMatch.Success)
            {
                throw new CommandAnswerParsingException(CommandData);
            }

            Match parsingMatch = match.Success ? match : externalMatch;
            
            // All three values must be present even when the mode uses fewer. An empty one fails
            // here, before the mode is considered.
            string periodStr = parsingMatch.Groups["period"].Value;
            if (string.IsNullOrWhiteSpace(periodStr)) throw new CommandAnswerParsingException(CommandData, "period");
            string inputStr = parsingMatch.Groups["input"].Value;
            if (string.IsNullOrWhiteSpace(inputStr)) throw new CommandAnswerParsingException(CommandData, "input");
            string outputStr = parsingMatch.Groups["output"].Value;
            if (string.IsNullOrWhiteSpace(outputStr)) throw new CommandAnswerParsingException(CommandData, "output");

            // Fields the mode does not report stay 0.
            Adm20ModeAnswer answerData = new Adm20ModeAnswer();
            switch (_readerMode)
            {
                // The indexed pattern accepts "n/a" for period and output. Modes that parse those
                // fields throw FormatException on it, while radio tag mode ignores them.
                case Adm20ReaderMode.RfidPeriodicPolling:
                    answerData.CardDetectionDataInputIndex = int.Parse(inputStr);
                    answerData.CardDetectionDiscreteOutputIndex = int.Parse(outputStr);
                    break;
                case Adm20ReaderMode.RfidGarantSending:
                    answerData.CardDetectionDataInputIndex = int.Parse(inputStr);
                    answerData.CardDetectionDiscreteOutputIndex = int.Parse(outputStr);
                    answerData.CardDetectionPollPeriod = int.Parse(periodStr);
                    break;
                case Adm20ReaderMode.Adm21RadioTag:
                    answerData.TagDetectionDataInputIndex = int.Parse(inputStr);
                    break;
                // The first constructor accepts any mode other than None, so a mode not listed
                // here is rejected only when its answer is parsed.
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return answerData;
        }

        /// <summary>
        /// Конструирует шаблон регулярного выражения ответа контроллера на команду конфигурации режима считывателя ADM20.
        /// </summary>
        /// <param name="readerIndex">Индекс считывателя Adm20.</param>
        /// <param name="readerModeIndex">Режим работы считывателя Adm20.</param>
        /// <returns>Шаблон регулярного выражения ответа контроллера на команду конфигурации режима считывателя ADM20.</returns>
        private string ConstructAnswerRegexPattern(int readerIndex, int readerModeIndex)
        {
            // Example: reader 0 at mode position 2 matches "ADM20MODE[0] 2,n/a,3,n/a".
            string pattern = string.Format(@"ADM20MODE\[{0}\]\s*{1},(?<period>((\d+)|(n/a))),(?<input>\d+),(?<output>((\d+)|(n/a)))", readerIndex, readerModeIndex);

            return pattern;
        }

        /// <summary>
        /// Преобразует режим работы считывателя ADM20 в числовой индекс.
        /// </summary>
        /// <param name="readerMode">Режим работы считывателя ADM20.</param>
        /// <returns>Числовой индекс режима работы считывателя ADM20.</returns>
        private int GetReaderModeIndex(Adm20ReaderMode readerMode)
        {
            int mode = (int) readerMode;
            int readerModeIndex = 0;
            bool gotMode = false;

            // Gives the position of the lowest set bit among the low eight, e.g. value 6 gives 1.
            // If none of those bits is set, the loop ends at 8.
            while (!gotMode && readerModeIndex < 8) //За основу берём битовую маску. Всего 8 битов, и значит 8 режимов работы Adm20.
            {
                gotMode = ((mode >> readerModeIndex) & 1) > 0;

                if (!gotMode)
                {
                    readerModeIndex++;
                }
            }

            return readerModeIndex;
        }
    }
}
