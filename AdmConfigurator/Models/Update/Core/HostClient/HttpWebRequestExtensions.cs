using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace AdmConfigurator.Models.Update.Core.HostClient
{
    /// <summary>
    /// Расширения запроса к серверу обновления.
    /// </summary>
    internal static class HttpWebRequestExtensions
    {
        /// <summary>
        /// Выполняет запрос асинхронно; отмена токена прерывает запрос.
        /// </summary>
        /// <param name="webRequest">Запрос.</param>
        /// <param name="ct">Токен отмены для асинхронной операции.</param>
        /// <returns>Ответ сервера.</returns>
        public static async Task<HttpWebResponse> GetResponseAsync(this HttpWebRequest webRequest, CancellationToken ct)
        {
            // Cancelling the token aborts the request, which makes the awaited call throw
            // WebException. Disposing the registration once the response arrives keeps a later
            // cancel from aborting a finished request.
            using (ct.Register(webRequest.Abort))
            {
                return (HttpWebResponse) await webRequest.GetResponseAsync();
            }
        }
    }
}
