/*
 * Sends one e-mail per call over SMTP. SendMailAsync decrypts the receiver address with the
 * injected crypt service, builds a UTF-8 message with an optional file attachment, and sends it
 * through a client made for the configured server and port. It then logs the outcome. Every
 * failure, from decryption to delivery, is caught, logged with the subject and returned as false
 * rather than thrown, so callers only need to check the returned flag.
 */
namespace AdmConfigurator.Models.Mail
{
    using System;
    using System.Net.Mail;
    using System.Text;
    using System.Threading.Tasks;
    using AdmConfigurator.Models.Crypt;
    using NLog;

    /// <summary>
    /// Отправка писем (отзывы, отчёты об ошибках, журналы) через SMTP-сервер из настроек приложения
    /// </summary>
    internal class MailService : IMailService
    {
        /// <summary>
        /// Successful sends are written to the application log; failures, together with the
        /// exception, go to the error log.
        /// </summary>
        private readonly Logger _applicationLogger = LogManager.GetLogger("ApplicationLogger");
        private readonly Logger _errorLogger = LogManager.GetLogger("ErrorLogger");

        private readonly ICryptService _cryptService;
        private readonly string _serverAddress;
        private readonly int _serverPort;
        private readonly string _senderAddress;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="cryptService">Дешифратор адресов получателей</param>
        /// <param name="serverAddress">Адрес SMTP-сервера</param>
        /// <param name="serverPort">Порт SMTP-сервера</param>
        /// <param name="senderAddress">Адрес отправителя</param>
        public MailService(ICryptService cryptService, string serverAddress, int serverPort, string senderAddress)
        {
            _cryptService = cryptService;
            _serverAddress = serverAddress;
            _serverPort = serverPort;
            _senderAddress = senderAddress;
        }

        /// <summary>
        /// Отправить письмо
        /// </summary>
        /// <param name="subject">Тема</param>
        /// <param name="messageText">Текст</param>
        /// <param name="receiverAddress">Зашифрованный адрес получателя</param>
        /// <param name="attachmentPath">Путь к вложению или null</param>
        /// <returns>Отправлено ли письмо</returns>
        public async Task<bool> SendMailAsync(string subject, string messageText, string receiverAddress, string attachmentPath = null)
        {
            try
            {
                // Receiver addresses arrive encrypted. Decrypting inside the try means a value
                // that fails to decrypt ends as a logged false result.
                var receiver = _cryptService.DecryptString(receiverAddress);

                // Both the message and the client are disposed after sending, which also disposes
                // any attachment the message holds.
                using (var message = new MailMessage(_senderAddress, receiver))
                using (var client = new SmtpClient(_serverAddress, _serverPort))
                {
                    message.Subject = subject;
                    message.SubjectEncoding = Encoding.UTF8;
                    message.Body = messageText ?? string.Empty;
                    message.BodyEncoding = Encoding.UTF8;
                    // A null, empty or whitespace path means no attachment. Any exception raised
                    // for an unreadable path is caught below and yields false.
                    if (!string.IsNullOrWhiteSpace(attachmentPath))
                    {
                        message.Attachments.Add(new Attachment(attachmentPath));
                    }

                    await client.SendMailAsync(message);
                }

                _applicationLogger.Info("Письмо отправлено: {0}", subject);
                return true;
            }
            catch (Exception ex)
            {
                _errorLogger.Error(ex, "Не удалось отправить письмо: {0}", subject);
                return false;
            }
        }
    }
}
