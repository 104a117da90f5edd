using AdmConfigurator.Models.Update.ChangeLog;
using AdmConfigurator.Models.Update.Core.AddressProvider;
using Peldevio.Localization;

namespace AdmConfigurator.Models.Update.Firmware
{
    /// <summary>
    /// Поставщик чейнджлогов прошивки подключенного устройства
    /// </summary>
    internal class FirmwareChangeLogProvider : ChangeLogProviderBase
    {
        /// <summary>
        /// Тип подключенного устройства
        /// </summary>
        private DeviceType _deviceType;

        /// <summary>
        /// Название файла в котором хранится ченжлог прошивки на клиентском устройстве
        /// </summary>
        protected override string ChangeLogDiskFileName => "fwChangeLog.txt";

        /// <summary>
        /// Название файла в котором хранится ченжлог прошивки устройства на обновлениях
        /// </summary>
        protected override string ChangeLogHostFileName => $"FW_{_deviceType.ToString().ToUpper()}.txt";


        public FirmwareChangeLogProvider(IAddressProvider updateAddressProvider, ILocalizationService localizationService)
            : base(updateAddressProvider, localizationService)
        {
        }

        /// <summary>
        /// Задать подключенное устройство и каталог для сохранения его ченжлога
        /// </summary>
        public void Initialize(DeviceType deviceType, string downloadFilePath)
        {
            // The host file name is built from this value, e.g. DeviceType.Adm500 gives
            // "FW_ADM500.txt". It is set before the base initialization so the name is already
            // right from then on. Before the first call, the name comes from the enum default.
            _deviceType = deviceType;
            Initialize(downloadFilePath);
        }
    }
}
