using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.Adm20
{
    /// <summary>
    /// Отправляет команду конфигурации ключа Адм20.
    /// </summary>
    class Adm20Command : TextCommand<Adm20Answer>
    {
        /// <summary>
        /// Регулярное выражение ответа контроллера на внешнюю команду конфигурации считывателей ADM20.
        /// </summary>
        private readonly Regex _externalAdm20AnswerRegex = new Regex(@"ADM20\s*((\d+),(?<address>\d+),(?<readerMode>\d+)?\s*)+");

        /// <summary>
        /// Регулярное выражение ответа контроллера на команду конфигурации считывателей ADM20.
        /// </summary>
        private readonly Regex _adm20AnswerRegex;

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="index">Индекс считывателя Adm20.</param>
        /// <param name="address">Адрес считывателя Adm20.</param>
        /// <param name="readerMode">Режим работы считывателя Adm20.</param>
        public Adm20Command(int index, int address, Adm20ReaderMode readerMode)
        {
            // Set form: reader index, address and mode, e.g. "ADM20 1,15,2".
            CommandData = string.Format(@"ADM20 {0},{1},{2}", index, address, (int)readerMode);

            // The indexed answer pattern is bound to this reader's index, so a reply for another
            // index does not match it.
            _adm20AnswerRegex = ConstructAnswerRegex(index);
        }

        /// <summary>
        /// Конструктор для запроса значений считывателя.
        /// </summary>
        /// <param name="index">Индекс считывателя Adm20.</param>
        public Adm20Command(int index)
        {
            CommandData = string.Format(@"ADM20 {0}", index);

            _adm20AnswerRegex = ConstructAnswerRegex(index);
        }

        protected override Adm20Answer ProcessAnswerInternal(string answer)
        {
            Match match = _adm20AnswerRegex.Match(answer);
            Match matchExternal = _externalAdm20AnswerRegex.Match(answer);
            if (!match.Success && !matchExternal.Success)
            {
                throw new CommandAnswerParsingException(CommandData);
            }

            // The indexed reply is preferred, and the list form is used only when it is absent. In
            // the list form the named groups keep the last repetition, so the last tuple in the
            // answer is read, whatever its index.
            Match matchToParse = match.Success ? match : matchExternal;

            string addressStr = matchToParse.Groups["address"].Value;
            if (string.IsNullOrWhiteSpace(addressStr)) throw new CommandAnswerParsingException(CommandData, "address");
            string readerModeStr = matchToParse.Groups["readerMode"].Value;
            // The list pattern makes the mode optional, so a tuple without it still matches and is
            // rejected here.
            if (string.IsNullOrWhiteSpace(readerModeStr)) throw new CommandAnswerParsingException(CommandData, "readerMode");

            // byte.Parse throws OverflowException for an address above 255.
            byte adress = byte.Parse(addressStr);
            Adm20ReaderMode readerMode = (Adm20ReaderMode)int.Parse(readerModeStr);

            return new Adm20Answer(adress, readerMode);
        }

        /// <summary>
        /// Конструирует регулярное выражение ответа контроллера на команду конфигурации считывателей ADM20.
        /// </summary>
        /// <param name="index">Индекс считывателя Adm20.</param>
        /// <returns>Регулярное выражение ответа контроллера на команду конфигурации считывателей ADM20.</returns>
        private Regex ConstructAnswerRegex(int index)
        {
            // Brackets are escaped so the index is matched literally: index 2 accepts "ADM20[2]
            // 15,2".
            string pattern = string.Format(@"ADM20\[{0}\]\s*(?<address>\d+),(?<readerMode>\d+)", index);

            return new Regex(pattern);
        }
    }
}
