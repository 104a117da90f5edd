// DeviceConfigurator
// UpdateService.cs
// 
// Языки: C#, WPF

#region

using System;
using System.IO;
using AdmConfigurator.Models.Application;
using AdmConfigurator.Models.Application.Service;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Update.Configurator;
using AdmConfigurator.Models.Update.Core.AddressProvider;
using AdmConfigurator.Models.Update.Firmware;
using AdmConfigurator.Models.Update.Manual;
using GalaSoft.MvvmLight.Messaging;
using Peldevio.Localization;
using NLog;

#endregion

namespace AdmConfigurator.Models.Update.Service
{
    /// <summary>
    /// Сервис для получения обновлений прошивки устройств, приложения Конфигуратор.
    /// </summary>
    internal class UpdateService : IUpdateService
    {
        /// <summary>
        /// Read again in Close for the culture selected at shutdown; its UpdatesPath locates the
        /// changelog folders.
        /// </summary>
        private readonly IApplicationService _applicationService;
        private readonly IFirmwareUpdater _firmwareUpdater;
        private readonly IConfiguratorUpdater _configuratorUpdater;
        private readonly IManualUpdater _manualUpdater;

        /// <summary>
        /// The culture selected when user settings were loaded, set by the messenger handler. It
        /// stays null if no such message arrives, and Close then treats the language as changed.
        /// </summary>
        private string _applicationCultureString;
        private readonly Logger _errorLogger = LogManager.GetLogger("ErrorLogger");

        /// <summary>
        /// Passed to AddressProvider as its second argument, next to the update server address from
        /// application settings.
        /// </summary>
        private const string CompanyWebSiteAddress = "vendor.example";

        ///
        /// Конструктор сервиса проверки и обновления приложения.
        ///

        public UpdateService(IDeviceService deviceService, IApplicationService applicationService,
            ILocalizationService localizationService)
        {
            // The three updaters share one AddressProvider built from the settings server address
            // and the device feature map. The messenger registration uses the
            // "UserApplicationSettingsLoading" token, and its true argument also delivers messages
            // whose type derives from IUserApplicationSettings.
            _applicationService = applicationService;

            // Создание провайдера адресов обновления.
            var updateAddressProvider =
                new AddressProvider(Properties.Settings.Default.UpdateServerAddress, CompanyWebSiteAddress, deviceService.GetFeatureMap());

            // Создание обновлятора прошивки.
            _firmwareUpdater = new FirmwareUpdater(deviceService, applicationService, updateAddressProvider,
                localizationService);

            // Создание обновлятора конфигуратора.
            _configuratorUpdater = new ConfiguratorUpdater(applicationService, localizationService,
                updateAddressProvider);

            // Создание обновлятора инструкции.
            _manualUpdater = new ManualUpdater(applicationService, updateAddressProvider);

            // Регистрация на событие загрузки пользовательских настроек приложения.
            Messenger.Default.Register<IUserApplicationSettings>(this, "UserApplicationSettingsLoading", true,
                OnUserApplicationSettingsLoading);
        }

        /// 
        /// Возвращает обновлятор прошивки.
        ///
        ///
        /// Обновлятор прошивки.
        ///

        public IFirmwareUpdater GetFirmwareUpdater()
        {
            // Returns the instance built in the constructor; no updater is created per call.
            return _firmwareUpdater;
        }

        /// 
        /// Возвращает обновлятор конфигуратора.
        ///
        ///
        /// Обновлятор конфигуратора.
        ///

        public IConfiguratorUpdater GetConfiguratorUpdater()
        {
            return _configuratorUpdater;
        }

        /// 
        /// Возвращает обновлятор инструкций.
        ///
        ///
        /// Обновлятор инструкций.
        ///

        public IManualUpdater GetManualUpdater()
        {
            return _manualUpdater;
        }

        /// 
        /// Закрывает сервис проверки и обновления приложения.
        ///

        public void Close()
        {
            // Проверка изменения языка приложения.
            var newApplicationCultureString = _applicationService.UserApplicationSettings.SelectedCultureString;
            // Compares the culture stored at settings load with the one selected now. On a change,
            // changelog files of the newly selected culture are deleted before the updaters close.
            if (_applicationCultureString != newApplicationCultureString)
            {
                // Удаление всех файлов ченжлогов.
                ClearAllChangeLogFiles(newApplicationCultureString);
            }

            // Закрытие обновлятора прошивки.
            if (_firmwareUpdater != null)
            {
                // Each updater is closed in turn, after the changelog cleanup.
                _firmwareUpdater.Close();
            }

            // Закрытие обновлятора конфигуратора.
            if (_configuratorUpdater != null)
            {
                _configuratorUpdater.Close();
            }

            // Закрытие обновлятора инструкции.
            if (_manualUpdater != null)
            {
                // ManualUpdater.Close returns at once and finishes its cancellation and disposal
                // on a background task.
                _manualUpdater.Close();
            }
        }

        /// 
        /// Событие загрузки пользовательских настроек приложения.
        ///
        ///
        /// Пользовательские настройки приложения.
        ///

        private void OnUserApplicationSettingsLoading(IUserApplicationSettings userApplicationSettings)
        {
            // A null message leaves the earlier culture string, so Close compares against whatever
            // was stored before.
            if (userApplicationSettings != null)
            {
                _applicationCultureString = userApplicationSettings.SelectedCultureString;
            }
        }

        /// 
        /// Удаляет все ранее загруженные файлы ченжлогов.
        ///
        ///
        /// Выбранная строка языка.
        ///

        private void ClearAllChangeLogFiles(string cultureString)
        {
            // One try covers the whole scan, so the first failing delete stops the remaining
            // deletions and is only logged.
            try
            {
                // Without an updates folder there is nothing to delete.
                if (!Directory.Exists(_applicationService.UpdatesPath))
                {
                    return;
                }

                var cultureName = LocalizationHelper.GetCultureCountryString(cultureString);
                // Only files directly inside each immediate subfolder of UpdatesPath are checked.
                // Files in UpdatesPath itself or at deeper levels are left.
                foreach (var directoryFullPath in Directory.GetDirectories(_applicationService.UpdatesPath))
                {
                    foreach (var filePath in Directory.GetFiles(directoryFullPath))
                    {
                        var fileName = Path.GetFileName(filePath);
                        if (fileName == null)
                        {
                            continue;
                        }

                        // A file is removed only when its name starts with the culture name and
                        // ends with .txt, so other files in the same folders stay.
                        if (fileName.StartsWith(cultureName) && fileName.EndsWith(".txt"))
                        {
                            File.Delete(filePath);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                _errorLogger.Error(exception,
                    "Ошибка при удалении файлов ченжлогов перед завершением приложения после смены языка");
            }
        }
    }
}
