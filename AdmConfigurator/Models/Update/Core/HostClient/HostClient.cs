#region

using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using AdmConfigurator.Models.Update.Core.DownloadLogMessages;
using NLog;

#endregion

namespace AdmConfigurator.Models.Update.Core.HostClient
{
    /// <summary>
    /// WebClient exposes no request timeout, so this subclass copies Timeout, in milliseconds, onto
    /// every request it creates.
    /// </summary>
    internal class PeldevioWebClient : WebClient
    {
        public int Timeout { get; set; }
        /// <summary>
        /// 60000 ms is 60 s. HostClient passes its own 30000 ms instead of this default.
        /// </summary>
        private const int DefaultRequestTimeout = 60000;

        public PeldevioWebClient()
            : this(DefaultRequestTimeout)
        {
        }

        public PeldevioWebClient(int timeout)
        {
            Timeout = timeout;
        }

        /// <summary>
        ///     Возвращает <see cref="WebRequest" /> объект для заданного ресурса. 
        /// Обработает HTTP GET запросы внутри класса.
        /// </summary>
        /// <param name="address">Адрес запроса.</param>
        /// <returns>Экземпляр <see cref="WebRequest" />.</returns>
        protected override WebRequest GetWebRequest(Uri address)
        {
            // The base call may return null. A null request is passed back unchanged.
            var request = base.GetWebRequest(address);
            if (request != null)
            {
                // Установка таймаута запроса ответа.
                request.Timeout = Timeout;
            }

            return request;
        }
    }

    /// <summary>
    /// Клиент для подключения к серверу обновления.
    /// </summary>
    internal class HostClient : IHostClient
    {
        /// <summary>
        /// Timeout limits the wait for the response (15 s). ReadWriteTimeout limits each read or
        /// write on the response stream (10 s).
        /// </summary>
        private const int WebRequestTimeout = 15000;
        private const int WebRequestReadWriteTimeout = 10000;
        /// <summary>
        /// The server reports the current version in the ETag header, so only headers are needed.
        /// </summary>
        private const string ActualFirmwareVersionHeaderName = "ETag";

        private readonly IDownloadLogMessages _downloadLogMessages;

        /// <summary>
        /// Only the parameterless constructor sets this. Injected messages are never re-initialized
        /// per download here.
        /// </summary>
        private readonly bool _isUsingDefaultLogMessages;
        private readonly Logger _errorLogger = LogManager.GetLogger("ErrorLogger");
        private readonly Logger _applicationLogger = LogManager.GetLogger("ApplicationLogger");

        /// <summary>
        /// Takes only the first run of digits. For example, an ETag of "\"v12-a3\"" yields "12".
        /// </summary>
        private readonly Regex _actualFirmwareVersionRegex = new Regex(@"\d+");

        /// <summary>
        /// Конструктор клиента.
        /// </summary>
        public HostClient()
        {
            _downloadLogMessages = new DefaultDownloadLogMessages();
            _isUsingDefaultLogMessages = true;
        }

        /// <summary>
        /// Конструктор клиента.
        /// Клиент поддерживает множественные загрузки, обновляя лог сообщения запроса.
        /// </summary>
        /// <param name="downloadLogMessages">Интерфейс лог-сообщений запроса.</param>
        public HostClient(IDownloadLogMessages downloadLogMessages)
        {
            _downloadLogMessages = downloadLogMessages;
        }

        /// <summary>
        /// Получение актуального названия файла обновления на сервере обновления.
        /// </summary>
        /// <param name="hostFilePath">Путь к файлу на сервере.</param>
        /// <param name="ct">Токен отмены для асинхронной операции.</param>
        /// <returns>Актуальное название файла обновления на сервере обновления.</returns>
        public async Task<string> GetActualFileVersionFromHost(string hostFilePath, CancellationToken ct)
        {
            if (hostFilePath == null)
            {
                throw new ArgumentNullException("hostFilePath");
            }

            string actualFile;

            try
            {
                // The cast expects an HTTP address. If it throws, the catch below turns that into
                // null.
                var webRequest = (HttpWebRequest) WebRequest.Create(hostFilePath);

                // HEAD returns headers without a body. The connection is not kept open for reuse.
                webRequest.KeepAlive = false;
                webRequest.Method = "HEAD";
                webRequest.Timeout = WebRequestTimeout;
                webRequest.ReadWriteTimeout = WebRequestReadWriteTimeout;

                // Выполнение HEAD запроса.
                using (HttpWebResponse webResponse = await webRequest.GetResponseAsync(ct))
                {
                    // Проверка наличия хедера с версией на сервере.
                    var firmwareActualVersionFileName = webResponse.Headers[ActualFirmwareVersionHeaderName];
                    if (string.IsNullOrWhiteSpace(firmwareActualVersionFileName))
                    {
                        _errorLogger.Warn("Не удалось проверить доступность обновления файла {0}", hostFilePath);
                        // A missing header, an unparsable value and any exception all return null,
                        // so callers cannot tell them apart.
                        return null;
                    }

                    // Парсинг имени файла забирая только номер версии обновления.

                    var match = _actualFirmwareVersionRegex.Match(firmwareActualVersionFileName);
                    if (!match.Success)
                    {
                        _errorLogger.Warn("Не удалось распарсить строку с версией файла по пути {0}", hostFilePath);
                        return null;
                    }

                    actualFile = match.Value;
                }
            }
            catch (Exception ex)
            {
                _errorLogger.Error(ex, "Ошибка при создании GET-запроса на получение актуальной версии прошивки. Путь: {0}",
                    hostFilePath);
                return null;
            }

            return actualFile;
        }

        /// 
        /// Загрузка файла обновления с сервера обновления.
        ///
        ///
        /// Путь к файлу обновления на хосте.
        ///
        ///
        /// Путь к папке, в которую сохраняется файл обновления.
        ///
        ///
        /// Путь к скачанному файлу обновления. NULL - если скачивание не удалось.
        ///

        public async Task<string> DownloadFileFromHost(string hostFilePath, string downloadFilePath)
        {
            try
            {
                // Only the default messages are re-initialized with the target file name before
                // each download.
                if (_isUsingDefaultLogMessages)
                {
                    var fileName = GetFileName(downloadFilePath);
                    _downloadLogMessages.Initialize(fileName);
                }

                // 30 s per request, half the client's default.
                using (var client = new PeldevioWebClient(30000))
                {
                    await client.DownloadFileTaskAsync(hostFilePath, downloadFilePath);
                }

                // This is checked even when the download ends without an exception. A missing file
                // is logged and reported as null rather than thrown.
                if (!File.Exists(downloadFilePath))
                {
                    _applicationLogger.Info(_downloadLogMessages.ApplicationLogErrorMessage);
                    return null;
                }

                _applicationLogger.Info(_downloadLogMessages.ApplicationLogSuccessMessage);
                return downloadFilePath;
            }
            catch (Exception ex)
            {
                // Every failure returns null instead of throwing, so a caller looping over several
                // files can continue with the next one.
                _applicationLogger.Warn(_downloadLogMessages.ApplicationLogExceptionMessage);
                _errorLogger.Error(ex, _downloadLogMessages.ErrorLogExceptionMessage);
                return null;
            }
        }

        /// 
        /// Получает имя файла из пути к файлу на хосте.
        ///
        ///
        /// Путь к скачанному файлу на хосте.
        ///
        ///
        /// Имя файла.
        ///

        private static string GetFileName(string downloadFilePath)
        {
            // Only '/' counts as a separator. With no '/', the index is -1 and the whole string is
            // returned. A path ending in '/' or an empty path yields "<null>", because -1 < -1 is
            // false.
            var fileNameStartIndex = downloadFilePath.LastIndexOf('/');
            return fileNameStartIndex < downloadFilePath.Length - 1
                       ? downloadFilePath.Substring(fileNameStartIndex + 1)
                       : "<null>";
        }
    }
}
