using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.ADM20V2
{
    /// <summary>
    /// Описывает ответ устройства на запрос состояния считывателя Adm20.
    /// </summary>
    class Adm20V2Answer
    {
        /// <summary>
        /// Адреса считывателя ADM20.
        /// </summary>
        public byte Rs485Address { get; private set; }

        /// <summary>
        /// Режим работы считывателя ADM20.
        /// </summary>
        public Adm20ReaderMode Adm20ReaderMode { get; private set; }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="rs485Address">Адрес считывателя Adm20.</param>
        /// <param name="adm20ReaderMode">Режим работы считывателя Adm20.</param>
        public Adm20V2Answer(byte rs485Address, Adm20ReaderMode adm20ReaderMode)
        {
            Rs485Address = rs485Address;
            Adm20ReaderMode = adm20ReaderMode;
        }
    }

    /// <summary>
    /// Отправляет команду конфигурации ключа Адм20.
    /// </summary>
    class Adm20V2Command : TextCommand<Adm20V2Answer>
    {
        /// <summary>
        /// Регулярное выражение ответа контроллера на команду конфигурации считывателей ADM20.
        /// </summary>
        readonly Regex _answerParsingRegex = new Regex(@"ADM20 (?<rs485Address>\d{1,3}),(?<readerMode>\d)");

        /// <summary>
        /// Конструктор команды запроса настроек Adm20.
        /// </summary>
        public Adm20V2Command()
        {
            // Query form: keyword and a trailing space, no values.
            CommandData = "ADM20 ";
        }

        /// <summary>
        /// Конструктор команды установки настроек Adm20.
        /// </summary>
        /// <param name="address">Адрес считывателя Adm20.</param>
        /// <param name="adm20ReaderMode">Режим работы считывателя Adm20.</param>
        public Adm20V2Command(int address, Adm20ReaderMode adm20ReaderMode)
        {
            // Address and mode are sent as plain integers, e.g. address 15 in mode 2 gives "ADM20
            // 15,2".
            CommandData = string.Format("ADM20 {0},{1}", address, (int)adm20ReaderMode);
        }

        protected override Adm20V2Answer ProcessAnswerInternal(string answer)
        {
            // The pattern needs a space right after ADM20, so ADM20OUT or ADM20IDMODE replies do
            // not match it.
            Match adm20Match = _answerParsingRegex.Match(answer);

            if(!adm20Match.Success)
            {
                throw new CommandAnswerParsingException(CommandData);
            }
            string rs485AddressToken = adm20Match.Groups["rs485Address"].Value;
            string adm20ModeToken = adm20Match.Groups["readerMode"].Value;
            Adm20ReaderMode adm20ReaderMode = Adm20ReaderMode.None;
            byte rs485Address = 0;
            if(!string.IsNullOrEmpty(rs485AddressToken) && !string.IsNullOrEmpty(adm20ModeToken))
            {
                adm20ReaderMode = (Adm20ReaderMode)(uint.Parse(adm20ModeToken));
                // The pattern admits up to three digits, so an address from 256 to 999 matches but
                // byte.Parse throws OverflowException. More than three digits before the comma
                // fails the match instead.
                rs485Address = byte.Parse(rs485AddressToken);
            }
            return new Adm20V2Answer(rs485Address, adm20ReaderMode);
        }
    }
}
