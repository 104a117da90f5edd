using System.IO;
using System.Threading.Tasks;
using AdmConfigurator.Models.Update.Core.AddressProvider;
using AdmConfigurator.Models.Update.Core.HostClient;
using Peldevio.Localization;

namespace AdmConfigurator.Models.Update.ChangeLog
{
    /// <summary>
    /// Основа поставщиков чейнджлогов: загружает ченжлог на языке приложения с сервера обновлений
    /// </summary>
    internal abstract class ChangeLogProviderBase : IChangeLogProvider
    {
        private readonly IAddressProvider _updateAddressProvider;
        private readonly ILocalizationService _localizationService;
        private readonly IHostClient _hostClient;

        /// <summary>
        /// Каталог для сохранения ченжлога
        /// </summary>
        private string _downloadDirectoryPath;

        /// <summary>
        /// Название файла в котором хранится ченжлог на клиентском устройстве
        /// </summary>
        protected abstract string ChangeLogDiskFileName { get; }

        /// <summary>
        /// Название файла в котором хранится ченжлог на обновлениях
        /// </summary>
        protected abstract string ChangeLogHostFileName { get; }

        /// <summary>
        /// Путь к загруженному ченжлогу (имя файла начинается со строки языка приложения); null, пока каталог не задан
        /// </summary>
        public string ChangeLogDownloadFilePath =>
            _downloadDirectoryPath == null ? null : Path.Combine(_downloadDirectoryPath, GetCultureFileName(ChangeLogDiskFileName));


        protected ChangeLogProviderBase(IAddressProvider updateAddressProvider, ILocalizationService localizationService)
        {
            _updateAddressProvider = updateAddressProvider;
            _localizationService = localizationService;
            _hostClient = new Core.HostClient.HostClient();
        }

        /// <summary>
        /// Задать каталог для сохранения ченжлога
        /// </summary>
        protected void Initialize(string downloadFilePath)
        {
            // Until this runs, ChangeLogDownloadFilePath stays null.
            _downloadDirectoryPath = downloadFilePath;
        }

        /// <summary>
        /// Загрузить ченжлог с сервера обновлений
        /// </summary>
        /// <returns>Удалось ли загрузить ченжлог</returns>
        public async Task<bool> DownloadChangelogAsync()
        {
            // The host file name gets the same language prefix as the disk file. A prefix P and a
            // file F give "P_F", so each language has its own file both on the server and locally.
            var changeLogUri = _updateAddressProvider.CreateUpdateRequestString(GetCultureFileName(ChangeLogHostFileName));

            // Success only means the client returned a non-null result; the result itself is not
            // used.
            return await _hostClient.DownloadFileFromHost(changeLogUri, ChangeLogDownloadFilePath) != null;
        }

        /// <summary>
        /// Получить имя файла ченжлога на языке приложения
        /// </summary>
        private string GetCultureFileName(string fileName)
        {
            // The prefix is read on every call, so a language change takes effect on the next
            // download or path read.
            return $"{_localizationService.GetCurrenCultureCountryString()}_{fileName}";
        }
    }
}
