/*
 * Keeps, for every DeviceManualType value, the newest manual stored on disk and replaces it when
 * the update server offers a newer one. The constructor scans one lowercase subfolder per type
 * under the application's manual directory. From each folder it takes the highest version parsed
 * from the file names and stores it as a ManualInfo in a dictionary that later code never adds to.
 * StartUpdateChecking runs one CheckManualUpdate pass and then starts a repeating 15-minute timer
 * whose ticks run further passes. Each pass asks the host for each type's current version with a
 * HEAD request, downloads any higher version and updates the stored ManualInfo in place. Close
 * cancels the shared token and disposes the timer, while GetManualPath only reads the dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using AdmConfigurator.Models.Application.Service;
using AdmConfigurator.Models.Update.Core.AddressProvider;
using AdmConfigurator.Models.Update.Core.HostClient;
using NLog;
using Timer = System.Timers.Timer;

namespace AdmConfigurator.Models.Update.Manual
{
    /// <summary>
    /// Holds the version and path of one device type's manual. The fields are volatile because
    /// timer-driven passes write them on pool threads while other threads may read them through
    /// GetManualPath.
    /// </summary>
    internal class ManualInfo
    {
        public Version ActualVersion
        {
            get { return _actualVersion; }
            set { _actualVersion = value; }
        }

        public string ManualPath
        {
            get { return _manualPath; }
            set { _manualPath = value; }
        }

        /// <summary>
        /// Used when no local manual exists: the path stays null, and GetManualPath returns that
        /// null as is.
        /// </summary>
        public ManualInfo(Version actualVersion)
        {
            _actualVersion = actualVersion;
            ManualPath = null;
        }

        public ManualInfo(Version actualVersion, string manualPath)
        {
            ActualVersion = actualVersion;
            ManualPath = manualPath;
        }

        private volatile Version _actualVersion;
        private volatile string _manualPath;
    }

    internal class ManualUpdater : IManualUpdater
    {
        private readonly Logger _errorLogger = LogManager.GetLogger("ErrorLogger");

        private readonly IAddressProvider _updateAddressProvider;
        private readonly IHostClient _hostClient;
        private readonly Timer _manualUpdateCheckTimer;
        private readonly CancellationTokenSource _checkManualUpdateCts;
        private readonly string _applicationManualDirectory;

        /// <summary>
        /// Has one entry per DeviceManualType value, filled once in the constructor. Later passes
        /// change only the ManualInfo objects inside, so enumerating Keys during a pass stays
        /// valid.
        /// </summary>
        private readonly Dictionary<DeviceManualType, ManualInfo> _deviceManualInfoDictionary;

        /// <summary>
        /// Minor is exactly one digit and major is any run of digits before it. So "2.3" gives 2.3,
        /// "23" backtracks to major 2 and minor 3, and "7" backtracks to an empty major, giving
        /// 0.7.
        /// </summary>
        private readonly Regex _manualVersionRegex = new Regex(@"(?<major>\d*)\.?(?<minor>\d)");

        // Таймер проверки обновлений, когда приложение открыто 15 мин;
        private const int ManualUpdateCheckTimeout = 900000;

        private const string HostManualPrefix = "man"; // Префикс имени файла инструкции на хосте.

        public ManualUpdater(IApplicationService applicationService, IAddressProvider updateAddressProvider)
        {
            _updateAddressProvider = updateAddressProvider;
            _hostClient = new HostClient();
            _checkManualUpdateCts = new CancellationTokenSource();

            // инициализация вспомогательных компонентов для обновления инструкции.
            _deviceManualInfoDictionary = new Dictionary<DeviceManualType, ManualInfo>();
            _applicationManualDirectory = applicationService.ManualDirectory;
            FillManualPathsAndVersions(_applicationManualDirectory);

            // Создание таймера обновления инструкции.
            _manualUpdateCheckTimer = new Timer(ManualUpdateCheckTimeout) {AutoReset = true};
            _manualUpdateCheckTimer.Elapsed += ManualUpdateTimerCheckTick;
        }

        /// <summary>
        /// Every defined enum value has an entry after construction, so the exception fires only
        /// for a value outside the defined members. A type with no local manual returns null until
        /// a download succeeds.
        /// </summary>
        public string GetManualPath(DeviceManualType deviceManualType)
        {
            ManualInfo manualInfo;
            if (!_deviceManualInfoDictionary.TryGetValue(deviceManualType, out manualInfo))
            {
                throw new KeyNotFoundException(string.Format("В словаре отсутствует ключ инструкции для устройства {0}",
                    deviceManualType));
            }

            return manualInfo == null ? null : manualInfo.ManualPath;
        }

        /// <summary>
        /// As async void it cannot be awaited, and any exception is swallowed here. The timer
        /// starts only after the first pass ends, so that pass never overlaps a tick. If Close has
        /// cancelled the token by then, the timer stays stopped.
        /// </summary>
        public async void StartUpdateChecking()
        {
            // Проверяется только, когда открыто приложение.
            try
            {
                await CheckManualUpdate(_checkManualUpdateCts.Token);

                // Если за время проверки не дали команду на закрытие приложения, то таймер запускается.
                if (!_checkManualUpdateCts.IsCancellationRequested)
                {
                    _manualUpdateCheckTimer.Start();
                }
            }
            catch (Exception)
            {
                // Ошибку при проверке обновления инструкции в процессе загрузки отлавливаем здесь.
            }
        }

        /// <summary>
        /// Returns at once: cancelling, unsubscribing and disposing run on a background task, and
        /// any failure there is only logged. Cancelling first is what lets StartUpdateChecking see
        /// IsCancellationRequested and leave the timer stopped.
        /// </summary>
        public void Close()
        {
            Task.Factory.StartNew(() =>
            {
                // Закрытие клиента.
                try
                {
                    _checkManualUpdateCts.Cancel();
                    _checkManualUpdateCts.Dispose();

                    _manualUpdateCheckTimer.Elapsed -= ManualUpdateTimerCheckTick;
                    _manualUpdateCheckTimer.Dispose();
                }
                catch (Exception exception)
                {
                    _errorLogger.Error(exception, "Ошибка при остановке механизма обновления инструкций устройств");
                }
            });
        }

        /// <summary>
        /// System.Timers.Timer raises this on a thread-pool thread every 15 minutes because
        /// AutoReset is true. As an async void handler it must catch everything itself.
        /// </summary>
        private async void ManualUpdateTimerCheckTick(object sender, ElapsedEventArgs e)
        {
            try
            {
                await CheckManualUpdate(_checkManualUpdateCts.Token);
            }
            catch (Exception)
            {
                // Ошибку при периодической проверке обновления инструкции отлавливаем здесь.
            }
        }

        /// <summary>
        /// Creates the manual directory and each type's lowercase subfolder when missing, so later
        /// downloads into that folder have a target. Among files whose names parse as versions, the
        /// strictly highest wins, so for 1.2.pdf and 2.0.pdf the result is 2.0 with that path. On
        /// equal versions the first file listed is kept.
        /// </summary>
        private void FillManualPathsAndVersions(string manualDirectory)
        {
            // Проверка существования папки с файлами инструкции.
            if (!Directory.Exists(manualDirectory))
            {
                Directory.CreateDirectory(manualDirectory);
            }

            // Получение путей к файлам инструкций, а также получение их версий.
            foreach (DeviceManualType value in Enum.GetValues(typeof (DeviceManualType)))
            {
                var manualTypeFolder = value.ToString().ToLower();
                var manualTypePath = Path.Combine(manualDirectory, manualTypeFolder);

                // Проверка существования папки определённого типа устройства.
                if (!Directory.Exists(manualTypePath))
                {
                    Directory.CreateDirectory(manualTypePath);
                }

                // Получение максимальной версии инструкции и её пути.

                Version maxVersion = null;
                string pathMaxVersionManual = null;

                foreach (var filePath in Directory.GetFiles(manualTypePath))
                {
                    var manualName = Path.GetFileNameWithoutExtension(filePath);
                    if (manualName == null)
                    {
                        continue;
                    }

                    // Парсинг номера инструкции.
                    var parsedManualVersion = ParseFileNameToVersion(manualName);
                    if (parsedManualVersion == null ||
                        (maxVersion != null && parsedManualVersion <= maxVersion))
                    {
                        continue;
                    }

                    maxVersion = parsedManualVersion;
                    pathMaxVersionManual = filePath;
                }

                // With no parseable file the stored version is 0.0. Any host version above 0.0
                // then triggers a download on the first pass, while a host value of "0" parses to
                // 0.0 and does not.
                var manualInfo = string.IsNullOrWhiteSpace(pathMaxVersionManual)
                    ? new ManualInfo(new Version(0, 0))
                    : new ManualInfo(maxVersion, pathMaxVersionManual);

                _deviceManualInfoDictionary.Add(value, manualInfo);
            }
        }

        private async Task CheckManualUpdate(CancellationToken ct)
        {
            foreach (var deviceManualType in _deviceManualInfoDictionary.Keys)
            {
                try
                {
                    // The host name puts the unchanged enum name after the "man" prefix, while the
                    // local folders use the lowercase name.
                    var hostFilePath = string.Format("{0}{1}", HostManualPrefix, deviceManualType);
                    var requestString = _updateAddressProvider.CreateUpdateRequestString(hostFilePath, false);

                    // проверка версии устройства инструкции и загрузка новой версии, если версия новая.
                    var manualActualVersionFileName = await _hostClient.GetActualFileVersionFromHost(requestString, ct);
                    // HostClient logs and returns null for a missing ETag, an ETag without digits
                    // or any request failure, so such a type is simply skipped this pass.
                    if (string.IsNullOrWhiteSpace(manualActualVersionFileName))
                    {
                        continue;
                    }

                    // HostClient keeps only the first run of digits from the ETag, so an ETag
                    // holding 23 arrives as "23" and parses here as version 2.3.
                    var manualActualVersion = ParseFileNameToVersion(manualActualVersionFileName);
                    if (manualActualVersion == null)
                    {
                        continue;
                    }

                    var currentVersion = _deviceManualInfoDictionary[deviceManualType].ActualVersion;
                    // Version compares major first, then minor, so 2.3 beats 1.9 but 1.9 does not
                    // beat 1.9. An equal or lower server version leaves the local file alone.
                    if (manualActualVersion > currentVersion)
                    {
                        // Naming the file major.minor.pdf lets FillManualPathsAndVersions parse it
                        // back to the same version on the next start, e.g. 2.3 is saved as
                        // 2.3.pdf.
                        var manualFileName = string.Format("{0}.{1}.pdf", manualActualVersion.Major,
                            manualActualVersion.Minor);

                        // HostClient.GetFileName searches for '/'. In this backslash-joined path
                        // it finds none (index -1), so it uses the whole path as the name in its
                        // download log messages.
                        var downloadFilePath = string.Format("{0}\\{1}\\{2}", _applicationManualDirectory,
                            deviceManualType.ToString().ToLower(), manualFileName);

                        // Downloads from the same request string used for the HEAD check. A null
                        // result means the download threw or left no file.
                        var manualPath = await _hostClient.DownloadFileFromHost(requestString, downloadFilePath);
                        if (string.IsNullOrWhiteSpace(manualPath))
                        {
                            _errorLogger.Error("Не удалось загрузить инструкцию " +
                                               "типа {0} версии {1}", deviceManualType, manualActualVersion);
                            // The stored version stays unchanged, so the next timer pass retries
                            // this download.
                            continue;
                        }

                        // Обновляем пути и версии инструкции устройства.
                        var manualInfo = _deviceManualInfoDictionary[deviceManualType];
                        manualInfo.ActualVersion = manualActualVersion;
                        manualInfo.ManualPath = manualPath;
                    }
                }
                catch (Exception exception)
                {
                    // A failure here affects only this type; the loop goes on with the next one.
                    _errorLogger.Error("Ошибка при проверке обновлений инструкции типа {0}. Причина: {1}",
                        deviceManualType, exception);
                }
            }
        }

        /// <summary>
        /// Returns null when no digit is found. A major part too long for int makes int.Parse throw
        /// OverflowException. CheckManualUpdate logs that for the type, while in
        /// FillManualPathsAndVersions it propagates out of the constructor.
        /// </summary>
        private Version ParseFileNameToVersion(string fileName)
        {
            var regexMatch = _manualVersionRegex.Match(fileName);
            if (!regexMatch.Success)
            {
                return null;
            }

            var major = regexMatch.Groups["major"].Value;
            var minor = regexMatch.Groups["minor"].Value;

            if (string.IsNullOrWhiteSpace(minor))
            {
                return null;
            }

            // An empty major group means only a single digit matched, which is read as 0.minor.
            var majorInt = 0;
            if (major != string.Empty)
            {
                majorInt = int.Parse(major);
            }

            return new Version(majorInt, int.Parse(minor));
        }
    }
}
