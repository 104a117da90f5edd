using AdmConfigurator.Models.Update.ChangeLog;
using AdmConfigurator.Models.Update.Core.AddressProvider;
using Peldevio.Localization;

namespace AdmConfigurator.Models.Update.Configurator
{
    /// <summary>
    /// Поставщик чейнджлогов конфигуратора
    /// </summary>
    internal class ConfiguratorChangeLogProvider : ChangeLogProviderBase
    {
        /// <summary>
        /// Название файла в котором хранится ченжлог конфигуратора на клиентском устройстве
        /// </summary>
        protected override string ChangeLogDiskFileName => "confChangeLog.txt";

        /// <summary>
        /// Название файла в котором хранится ченжлог конфигуратора на обновлениях
        /// </summary>
        protected override string ChangeLogHostFileName => "WIN_CONF_ADM.txt";


        /// <summary>
        /// Takes the downloadFilePath that Initialize needs, which the base constructor does not
        /// accept.
        /// </summary>
        public ConfiguratorChangeLogProvider(IAddressProvider updateAddressProvider, string downloadFilePath, ILocalizationService localizationService) 
            : base(updateAddressProvider, localizationService)
        {
            // Runs only after the base constructor has completed, so Initialize sees the base
            // already set up.
            Initialize(downloadFilePath);
        }
    }
}
