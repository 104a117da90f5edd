using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;

namespace AdmConfigurator.Models.Device.Commands
{
    /// <summary>
    /// Смена пароля на устройстве.
    /// </summary>
    internal class PasswordChangeCommand: TextCommand<bool>
    {
        #region Public methods - PasswordChangeCommand
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="oldPassword">Старый пароль</param>
        /// <param name="newPassword">Новый пароль</param>
        public PasswordChangeCommand(string oldPassword, string newPassword)
        {
            // Both passwords are inserted verbatim between a space and a comma.
            CommandData = string.Format("PASS {0},{1}", oldPassword, newPassword);
        }

        /// <summary>
        /// Обработка ответа устройства
        /// </summary>
        /// <param name="answer">Ответ устройства</param>
        protected override bool ProcessAnswerInternal(string answer)
        {
            // A non-matching answer returns false instead of throwing.
            return _passwordChangeAnswerRegex.Match(answer).Success;
        }

        /// <summary>
        /// Регулярное выражение
        /// </summary>
        private readonly Regex _passwordChangeAnswerRegex = new Regex(@"NEW\s+PASS\s+[\x21-\x2B\x2D-\x7E]+");
        #endregion
    }
}
