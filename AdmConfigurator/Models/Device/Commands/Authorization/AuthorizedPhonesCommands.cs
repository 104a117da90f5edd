using System.Collections.Generic;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.Authorization
{
    /// <summary>
    /// Команда для чтения список авторизованных телефонов
    /// </summary>
    internal class AuthorizedPhonesReadCommand : TextCommand<List<string>>
    {
        /// <summary>
        /// Only a single-digit cell index matches. The phone part may be empty, so an empty cell
        /// still adds an entry.
        /// </summary>
        private readonly Regex _answerRegex = new Regex(@"\((\d)\)=(?<phone>\+?\d*)");

        public AuthorizedPhonesReadCommand()
        {
            CommandData = "PHONES";
        }

        protected override List<string> ProcessAnswerInternal(string answer)
        {
            var matches = _answerRegex.Matches(answer);

            // An answer with no cell entries is treated as a parse error, not as an empty list.
            if (matches.Count == 0)
                throw new CommandAnswerParsingException("auth phones list");

            var phones = new List<string>();
            foreach (var match in matches)
            {
                // Entries keep the order of the answer. An empty cell gives an empty string, not
                // null.
                string phoneNumber = ((Match)match).Groups["phone"].Value;
                phones.Add(phoneNumber);
            }

            return phones;
        }
    }

    /// <summary>
    /// Команда для записи телефонного номера в список доверенных
    /// </summary>
    internal class AuthorizedPhonesWriteCommand : TextCommand<bool>
    {
        private Regex _answerRegex;

        /// <summary>
        /// Команда записи номера без указания последнего использованного пароля
        /// </summary>
        /// <param name="cellIndex">Индекс ячейки</param>
        /// <param name="phoneNumber">Номер телефона</param>
        public AuthorizedPhonesWriteCommand(int cellIndex, string phoneNumber)
        {
            string normalizedPhoneNumber = NormalizePhoneNumberAndInitRegex(cellIndex, phoneNumber);

            // A blank number goes out as an empty field, e.g. cell 3 sends "ADD ME ,3".
            CommandData = $"ADD ME {normalizedPhoneNumber},{cellIndex}";
        }

        /// <summary>
        /// Команда записи номера с указанием последнего использованного пароля
        /// </summary>
        /// <param name="cellIndex">Индекс ячейки</param>
        /// <param name="phoneNumber">Номер телефона</param>
        /// <param name="lastSuccessPassword">Последний успешный пароль (количество ошибок авторизации номера)</param>
        public AuthorizedPhonesWriteCommand(int cellIndex, string phoneNumber, string lastSuccessPassword) : this(cellIndex, phoneNumber)
        {
            string normalizedPhoneNumber = NormalizePhoneNumberAndInitRegex(cellIndex, phoneNumber);

            // The password field sits between the number and the cell index, e.g. "ADD ME
            // +123,pwd,3".
            CommandData = $"ADD ME {normalizedPhoneNumber},{lastSuccessPassword},{cellIndex}";
        }

        protected override bool ProcessAnswerInternal(string answer)
        {
            return _answerRegex.IsMatch(answer);
        }

        private string NormalizePhoneNumberAndInitRegex(int cellIndex, string phoneNumber)
        {
            string normalizedPhoneNumber = string.IsNullOrWhiteSpace(phoneNumber) ? string.Empty : phoneNumber;

            // Success means the device echoes "(cell)=number". The number is escaped so "+" is
            // matched literally. For a blank number, any "(cell)=" entry matches.
            string regexString = $@"\({cellIndex}\)={Regex.Escape(normalizedPhoneNumber)}";
            _answerRegex = new Regex(regexString);

            return normalizedPhoneNumber;
        }
    }
}
