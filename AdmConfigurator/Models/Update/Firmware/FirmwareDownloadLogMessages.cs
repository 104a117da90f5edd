using AdmConfigurator.Models.Update.Core.DownloadLogMessages;

namespace AdmConfigurator.Models.Update.Firmware
{
    /// <summary>
    /// Логгирование процесса загрузки обновления прошивки
    /// </summary>
    internal class FirmwareDownloadLogMessages : IDownloadLogMessages
    {
        /// <summary>
        /// Сообщение об успешной загрузке прошивки
        /// </summary>
        public string ApplicationLogSuccessMessage { get; private set; }

        /// <summary>
        /// Сообщение об ошибке при загрузке прошивки
        /// </summary>
        public string ApplicationLogErrorMessage { get; private set; }

        /// <summary>
        /// Сообщение об исключении при загрузке прошивки
        /// </summary>
        public string ApplicationLogExceptionMessage { get; private set; }

        /// <summary>
        /// Сообщение об ошибке в логгер ошибок
        /// </summary>
        public string ErrorLogExceptionMessage { get; private set; }

        /// <summary>
        /// FirmwareUpdater passes the version already formatted as hex, e.g. "0x1A" gives "Прошивка
        /// версии 0x1A успешно загружена". All messages stay null until the first call.
        /// </summary>
        public void Initialize(string messageParameter)
        {
            ApplicationLogSuccessMessage = string.Format("Прошивка версии {0} успешно загружена", messageParameter);
            ApplicationLogErrorMessage = string.Format("Не удалось загрузить прошивку {0}", messageParameter);
            ApplicationLogExceptionMessage = string.Format("Не удалось загрузить прошивку версии {0} из-за ошибки", messageParameter);
            ErrorLogExceptionMessage = string.Format("Ошибка при загрузке прошивки версии {0}", messageParameter);
        }
    }
}
