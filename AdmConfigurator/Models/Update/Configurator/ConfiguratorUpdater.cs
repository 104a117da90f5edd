/*
 * Polls an update host for the configurator installer's version and runs the installer.
 * StartUpdateChecking creates the download folder, runs one check at once on a pool thread, then
 * starts a repeating 15-minute timer for later checks. Each check reads a version string from the
 * host and parses it with a regex into a Version. When a version is known, the check refills the
 * download log messages and raises ConfiguratorUpdateIsAvailable. DownloadActualConfiguratorAsync
 * names the file after that stored version, UpdateConfigurator runs the installer silently and
 * exits, and Close cancels the token and disposes the timer.
 */
using AdmConfigurator.Models.Application.Service;
using AdmConfigurator.Models.Update.ChangeLog;
using AdmConfigurator.Models.Update.Core;
using AdmConfigurator.Models.Update.Core.AddressProvider;
using AdmConfigurator.Models.Update.Core.DownloadLogMessages;
using AdmConfigurator.Models.Update.Core.HostClient;
using System.Threading.Tasks;
using Microsoft.VisualBasic;
using Peldevio.Localization;
using NLog;
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using Timer = System.Timers.Timer;

namespace AdmConfigurator.Models.Update.Configurator
{
    /// <summary>
    /// Обновлятор конфигуратора
    /// </summary>
    internal class ConfiguratorUpdater : IConfiguratorUpdater, IUpdaterBase
    {
        /// <summary>
        /// Таймаут проверки обновления конфигуратора - 15 минут
        /// </summary>
        private const int ConfiguratorUpdateCheckTimeout = 900000; 


        /// <summary>
        /// Название каталога для сохранения обновлений конфигуратора
        /// </summary>
        private const string ConfiguratorUpdatesFolderName = "configurator";

        /// <summary>
        /// Путь к файлу обновления конфигуратора на хосте
        /// </summary>
        private const string ConfiguratorUpdateFileHostPath = "confadm2";


        /// <summary>
        /// Ченжлоги конфигуратора
        /// </summary>
        private readonly ConfiguratorChangeLogProvider _changeLogProvider;

        /// <summary>
        /// Таймер для проверки обновлений
        /// </summary>
        private readonly Timer _updateCheckTimer;

        /// <summary>
        /// Путь для сохранения обновлений конфигуратора.
        /// </summary>
        private readonly string _downloadConfiguratorPath;


        /// <summary>
        /// Токен для остановки таймера проверки обновлений
        /// </summary>
        private readonly CancellationTokenSource _checkConfiguratorUpdateCts;

        /// <summary>
        /// Сервис локализации.
        /// </summary>
        private readonly ILocalizationService _localizationService;

        /// <summary>
        /// Клиент хоста для проверки получения обновлений
        /// </summary>
        private readonly IHostClient _hostClient;

        /// <summary>
        /// Сообщения, которые будут проиведены в логах в зависимости от результатов скачивания обновлений
        /// </summary>
        private readonly IDownloadLogMessages _downloadLogMessages;

        /// <summary>
        /// Поставщик адреса обновлений
        /// </summary>
        private readonly IAddressProvider _updateAddressProvider;


        /// <summary>
        /// Актуальная версия файла обновления
        /// </summary>
        private Version _actualVersion;

        /// <summary>
        /// Named NLog logger for failures. Where its output goes depends on the NLog configuration.
        /// </summary>
        private readonly Logger _errorLogger = LogManager.GetLogger("ErrorLogger");


        /// <summary>
        /// Named NLog logger for informational messages such as the version found by a check.
        /// </summary>
        private readonly Logger _applicationLogger = LogManager.GetLogger("ApplicationLogger");


        /// <summary>
        /// Регулярное выражение версии конфигуратора
        /// </summary>
        private readonly Regex _configuratorVersionRegex = new Regex(@"(?<major>\d{1,2})(?<minor>\d{2})(?<build>\d{3})");



        /// <summary>
        /// Raised on every check that leaves a known version, not only when it differs from the
        /// running one. Comparing versions is left to subscribers.
        /// </summary>
        public event EventHandler<ConfiguratorUpdateAvailableArgs> ConfiguratorUpdateIsAvailable;


        /// <summary>
        /// Exposes the configurator change log provider, built in the constructor with the same
        /// download folder.
        /// </summary>
        public IChangeLogProvider ChangeLogProvider => _changeLogProvider;


        /// <summary>
        /// Инициализирует экземпляр класса <see cref="ConfiguratorUpdater"/>.
        /// </summary>
        public ConfiguratorUpdater(IApplicationService applicationService, ILocalizationService localizationService,
            IAddressProvider updateAddressProvider)
        {
            _actualVersion = null;

            _localizationService = localizationService;

            _downloadLogMessages = new ConfiguratorDownloadLogMessages();
            // The host client gets the same messages object that each successful check refills
            // with the found version.
            _hostClient = new Core.HostClient.HostClient(_downloadLogMessages);
            _updateAddressProvider = updateAddressProvider;

            // The folder is only computed here. StartUpdateChecking creates it if it is missing.
            _downloadConfiguratorPath = Path.Combine(applicationService.UpdatesPath, ConfiguratorUpdatesFolderName);
            _changeLogProvider = new ConfiguratorChangeLogProvider(_updateAddressProvider, _downloadConfiguratorPath, localizationService);

            // 900000 ms is 15 minutes, and AutoReset makes it repeat. Without a
            // SynchronizingObject, Elapsed runs on a pool thread, so the event also fires off the
            // UI thread.
            _updateCheckTimer = new Timer(ConfiguratorUpdateCheckTimeout) { AutoReset = true };
            _updateCheckTimer.Elapsed += UpdateCheckTimerTick;

            // Shared by the first check and every timer tick. Close cancels and disposes it.
            _checkConfiguratorUpdateCts = new CancellationTokenSource();
        }

        /// <summary>
        /// Запустить проверку обновлений кофигуратора. 
        /// </summary>
        public void StartUpdateChecking()
        {
            // StartNew with an async lambda returns as soon as the lambda reaches its first await.
            // The result is not awaited, so errors surface only through the catch below.
            Task.Factory.StartNew(async () =>
            {
                try
                {
                    if (!Directory.Exists(_downloadConfiguratorPath))
                    {
                        Directory.CreateDirectory(_downloadConfiguratorPath);
                    }

                    // The first check runs here, before the timer starts. Later checks come only
                    // from timer ticks.
                    await CheckConfiguratorUpdateIsAvailableAsync(_checkConfiguratorUpdateCts.Token);

                    // If Close cancelled during the first check, the timer is never started.
                    if (!_checkConfiguratorUpdateCts.IsCancellationRequested)
                    {
                        _updateCheckTimer.Start();
                    }
                }
                catch (Exception ex)
                {
                    _errorLogger.Error(ex, "Ошибка при запуске механизма проверки обновлений конфигуратора");
                }
            });
        }

        /// <summary>
        /// Закрыть обновлятор
        /// </summary>
        public void Close()
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Cancel must come before Dispose, because Cancel on a disposed source throws
                    // ObjectDisposedException.
                    _checkConfiguratorUpdateCts.Cancel();
                    _checkConfiguratorUpdateCts.Dispose();

                    // Detaching the handler stops new ticks from reaching it. A tick already
                    // running is covered by the catch in UpdateCheckTimerTick.
                    _updateCheckTimer.Elapsed -= UpdateCheckTimerTick;
                    _updateCheckTimer.Dispose();
                }
                catch (Exception exc)
                {
                    _errorLogger.Error(exc, "Ошибка при остановке механизма обновления конфигуратора");
                }
            });
        }

        /// <summary>
        /// Заменить файл конфигуратора.
        /// </summary>
        public void UpdateConfigurator(string configuratorUpdatePath)
        {
            // Builds installer arguments: /SILENT plus /LANG set from the current culture's
            // country string.
            var initialArguments = $"/SILENT /LANG={_localizationService.GetCurrenCultureCountryString()}";

            // UseShellExecute lets the operating system start the installer as a separate process.
            Process.Start(new ProcessStartInfo(configuratorUpdatePath, initialArguments) { UseShellExecute = true });

            // The application shuts down right after starting the installer, without waiting for
            // it.
            System.Windows.Application.Current.Shutdown();
        }


        /// <summary>
        /// Загрузить актуальный файл конфигуратора со хоста
        /// </summary>
        /// <returns>Путь к скачанному обновлению</returns>
        public async Task<string> DownloadActualConfiguratorAsync()
        {
            // Depends on a prior check. If no version is known, the interpolation yields
            // "AdmConfigurator_.exe".
            var updateFileName = $"AdmConfigurator_{_actualVersion}.exe";
            var updateFilePath = Path.Combine(_downloadConfiguratorPath, updateFileName);
            // Same host address the version check queries, so the version and the downloaded file
            // come from one resource.
            var configuratorFileUri = _updateAddressProvider.CreateUpdateRequestString(ConfiguratorUpdateFileHostPath, false);

            return await _hostClient.DownloadFileFromHost(configuratorFileUri, updateFilePath);
        }


        /// <summary>
        /// Проверить обновление конфигуратора и сообщить об этом, если такое существует 
        /// </summary>
        private async void UpdateCheckTimerTick(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            try
            {
                // Reading Token after Close has disposed the source throws
                // ObjectDisposedException, which is swallowed for ticks that race with closing.
                await CheckConfiguratorUpdateIsAvailableAsync(_checkConfiguratorUpdateCts.Token);
            }
            catch (ObjectDisposedException) { }
        }

        /// <summary>
        /// Получить актуальные номер версии конфигуратора
        /// </summary>
        private async Task CheckConfiguratorUpdateIsAvailableAsync(CancellationToken ct)
        {
            try
            {
                var updateFileUri = _updateAddressProvider.CreateUpdateRequestString(ConfiguratorUpdateFileHostPath, false);
                // The token lets Close cancel a request in flight. The resulting exception is
                // logged by the catch below like any other failure.
                var actualVersionString = await _hostClient.GetActualFileVersionFromHost(updateFileUri, ct);

                // A blank or non-matching string sets the version to null, so no event follows. An
                // exception before this point keeps the previous version.
                _actualVersion = ParseConfiguratorVersionStirng(actualVersionString);
            }
            catch (Exception exc)
            {
                _errorLogger.Error(exc, "Ошибка при проверке обновления конфигуратора");
            }
            finally
            {
                // Runs even after a failed request. A version kept from an earlier check is then
                // logged and announced again.
                if (_actualVersion != null)
                {
                    _applicationLogger.Info("Актуальная версия конфигуратора: {0}", _actualVersion);

                    // Refills the log texts with the version, e.g. "1.2.3", before any download
                    // uses them.
                    _downloadLogMessages.Initialize(_actualVersion.ToString());
                    RaiseConfiguratorUpdateIsAvailable(new ConfiguratorUpdateAvailableArgs(_actualVersion));
                }
            }
        }

        /// <summary>
        /// Парсинг строки версии конфигуратора и получение объекта версии
        /// </summary>
        /// <param name="actualVersionString">Строка с номером версии файла на хосте</param>
        private Version ParseConfiguratorVersionStirng(string actualVersionString)
        {
            if (string.IsNullOrWhiteSpace(actualVersionString))
            {
                return null;
            }

            // The pattern is unanchored, so the first run of 3 to 7 digits anywhere in the string
            // is used.
            var regexMatch = _configuratorVersionRegex.Match(actualVersionString);

            if (!regexMatch.Success)
            {
                return null;
            }

            var build = regexMatch.Groups["build"].Value;
            var minor = regexMatch.Groups["minor"].Value;
            var major = regexMatch.Groups["major"].Value;

            if (string.IsNullOrWhiteSpace(build) || string.IsNullOrWhiteSpace(minor) || string.IsNullOrWhiteSpace(major))
            {
                return null;
            }

            // Example: "1203045" gives major 12, minor 03 and build 045, so Version 12.3.45. For
            // "203045", backtracking gives major 2, minor 03, build 045. The groups hold only
            // digits, so int.Parse gets digit-only input.
            return new Version(int.Parse(major), int.Parse(minor), int.Parse(build));
        }

        /// <summary>
        /// Рейз эвента ConfiguratorUpdateIsAvailable
        /// </summary>
        protected virtual void RaiseConfiguratorUpdateIsAvailable(ConfiguratorUpdateAvailableArgs e)
        {
            // Copying the delegate first keeps a handler removed between the null check and the
            // call from causing a NullReferenceException.
            var handler = ConfiguratorUpdateIsAvailable;
            if (handler != null) handler(this, e);
        }
    }
}
