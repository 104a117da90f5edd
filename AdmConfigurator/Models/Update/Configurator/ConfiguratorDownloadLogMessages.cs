using AdmConfigurator.Models.Update.Core.DownloadLogMessages;

namespace AdmConfigurator.Models.Update.Configurator
{
    /// <summary>
    /// Логгирование процесса загрузки обновления конфигуратора
    /// </summary>
    internal class ConfiguratorDownloadLogMessages : IDownloadLogMessages
    {
        /// <summary>
        /// Сообщение об успешной загрузке конфигуратора
        /// </summary>
        public string ApplicationLogSuccessMessage { get; private set; }

        /// <summary>
        /// Сообщение об ошибке при загрузке конфигуратора
        /// </summary>
        public string ApplicationLogErrorMessage { get; private set; }

        /// <summary>
        /// Сообщение об о исключении при загрузке конфигуратора
        /// </summary>
        public string ApplicationLogExceptionMessage { get; private set; }

        /// <summary>
        /// Сообщение об об ошибке и логгер ошибок
        /// </summary>
        public string ErrorLogExceptionMessage { get; private set; }

        /// <summary>
        /// Until this is called, all four messages are null; calling it again overwrites them. The
        /// parameter fills {0} in each, so "1.2.3" yields "Установщик конфигуратора версии 1.2.3
        /// успешно загружен".
        /// </summary>
        public void Initialize(string messageParameter)
        {
            ApplicationLogSuccessMessage = string.Format("Установщик конфигуратора версии {0} успешно загружен", messageParameter);
            ApplicationLogErrorMessage = string.Format("Не удалось загрузить установщик конфигуратора {0}", messageParameter);
            ApplicationLogExceptionMessage = string.Format("Не удалось загрузить установщик конфигуратора версии {0} из-за ошибки", messageParameter);
            ErrorLogExceptionMessage = string.Format("Ошибка при загрузке установщика конфигуратора версии {0}", messageParameter);
        }
    }
}
