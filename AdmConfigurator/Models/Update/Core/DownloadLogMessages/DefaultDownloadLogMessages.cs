namespace AdmConfigurator.Models.Update.Core.DownloadLogMessages
{
    /// <summary>
    /// Логгирование процесса загрузки файла с сервера обновлений
    /// </summary>
    internal class DefaultDownloadLogMessages : IDownloadLogMessages
    {
        /// <summary>
        /// Сообщение об успешной загрузке файла
        /// </summary>
        public string ApplicationLogSuccessMessage { get; private set; }

        /// <summary>
        /// Сообщение об ошибке при загрузке файла
        /// </summary>
        public string ApplicationLogErrorMessage { get; private set; }

        /// <summary>
        /// Сообщение об исключении при загрузке файла
        /// </summary>
        public string ApplicationLogExceptionMessage { get; private set; }

        /// <summary>
        /// Сообщение об ошибке в логгер ошибок
        /// </summary>
        public string ErrorLogExceptionMessage { get; private set; }

        /// <summary>
        /// Must run before any message is read, since all four properties stay null until then.
        /// Each call replaces every message, so one instance describes one file at a time. The
        /// parameter is inserted as is.
        /// </summary>
        public void Initialize(string messageParameter)
        {
            ApplicationLogSuccessMessage = string.Format("Файл {0} успешно загружен", messageParameter);
            ApplicationLogErrorMessage = string.Format("Не удалось загрузить файл {0}", messageParameter);
            ApplicationLogExceptionMessage = string.Format("Не удалось загрузить файл {0} из-за ошибки", messageParameter);
            ErrorLogExceptionMessage = string.Format("Ошибка при загрузке файла {0}", messageParameter);
        }
    }
}
