using Peldevio.Localization.Properties;

namespace AdmConfigurator.ViewModels
{
    /// <summary>
    /// Общие для всего приложения строки: фильтры диалогов выбора файлов и предупреждение об обновлении прошивки.
    /// </summary>
    internal static class ApplicationGlobalSettings
    {
        /// <summary>
        /// Фильтр текстовых файлов (скрипты командной строки, результаты сканирования CAN).
        /// </summary>
        public static string TextFileFilter
        {
            // The value is read from resources on every access, so it follows the resource culture
            // in effect at the time of the call.
            get { return Resources.Global_App_Settings_TextFile_Filter; }
        }

        /// <summary>
        /// Фильтр файлов конфигурации при открытии.
        /// </summary>
        public static string LoadConfigurationFileFilter
        {
            get { return Resources.Global_App_Settings_ConfigurationFile_Filter; }
        }

        /// <summary>
        /// Фильтр файлов конфигурации при сохранении.
        /// </summary>
        public static string SaveConfigurationFileFilter
        {
            // Returns the same resource as LoadConfigurationFileFilter, so opening and saving show
            // identical filters.
            get { return Resources.Global_App_Settings_ConfigurationFile_Filter; }
        }

        /// <summary>
        /// Предупреждение, которое показывается перед обновлением прошивки.
        /// </summary>
        public static string FirmwareUpdateWarning
        {
            get { return Resources.FirmwareUpdate_Warning; }
        }
    }
}
