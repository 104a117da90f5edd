/*
 * Sends a mail asynchronously, with an attachment path that defaults to null, and returns a
 * success flag.
 */
namespace AdmConfigurator.Models.Mail
{
    using System.Threading.Tasks;

    interface IMailService
    {
        Task<bool> SendMailAsync(string subject, string messageText, string receiverAddress, string attachmentPath = null);
    }
}
