using AdmConfigurator.Models.Device.Features;

namespace AdmConfigurator.Models.Update.Core.AddressProvider
{
    /// <summary>
    /// Поставщик адресов сервера обновлений.
    /// </summary>
    internal class AddressProvider : IAddressProvider
    {
        /// <summary>
        /// Суффикс пути к файлам обновления для 3G ревизии устройства.
        /// </summary>
        private const string Device3GPathSuffix = "_3G";

        /// <summary>
        /// Карта возможностей подключенного устройства.
        /// </summary>
        private readonly IFeatureMap _featureMap;

        /// <summary>
        /// Адрес сервера обновлений.
        /// </summary>
        public string UpdateServerAddress { get; private set; }

        /// <summary>
        /// Адрес сайта компании.
        /// </summary>
        public string CompanyWebSiteAddress { get; private set; }

        /// <summary>
        /// Инициализирует экземпляр класса <see cref="AddressProvider"/>.
        /// </summary>
        /// <param name="updateServerAddress">Адрес сервера обновлений.</param>
        /// <param name="companyWebSiteAddress">Адрес сайта компании.</param>
        /// <param name="featureMap">Карта возможностей подключенного устройства.</param>
        public AddressProvider(string updateServerAddress, string companyWebSiteAddress, IFeatureMap featureMap)
        {
            UpdateServerAddress = updateServerAddress;
            CompanyWebSiteAddress = companyWebSiteAddress;
            _featureMap = featureMap;
        }

        /// <summary>
        /// Формирует строку запроса файла обновления на сервере обновлений.
        /// </summary>
        /// <param name="path">Путь к файлу на сервере.</param>
        /// <param name="isDevice">Файл относится к подключенному устройству (прошивка), и 3G ревизия получает свой файл.</param>
        /// <returns>Строка запроса.</returns>
        public string CreateUpdateRequestString(string path, bool isDevice = false)
        {
            // The 3G suffix is added only for device files, so other shared files keep one name
            // for every revision. For example, path "Adm500" becomes "Adm500_3G" when the feature
            // map reports 3G support.
            if (isDevice && _featureMap.Has3GSupport)
            {
                path += Device3GPathSuffix;
            }

            // The scheme is always plain HTTP. The server address and path are inserted as given,
            // with no escaping, so any port or subfolder in the server address passes straight
            // into the request string.
            return string.Format("http://{0}/{1}", UpdateServerAddress, path);
        }
    }
}
