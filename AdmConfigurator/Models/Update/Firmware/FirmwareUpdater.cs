/*
 * Finds the newest firmware version for the connected device type on an update host, raises
 * FirmwareUpdateIsAvailable when one is known, downloads that firmware, and delivers a firmware
 * file to the device over Bluetooth, a USB serial link or a USB flash-drive mount. Start runs a
 * first check on a background task and then arms a timer that repeats it every 15 minutes; Stop
 * cancels that work, and Close tears it down. The device type, the download directory and the
 * latest version are shared between the check, the download and the copy paths, so Start has to
 * run before DownloadActualFirmwareAsync or the Bluetooth chunk-size choice. The copy paths follow
 * a prepare-then-send order: a Prepare… command announces the size, then the bytes are streamed;
 * or the device is switched to flash mode, a matching volume is awaited and the file is copied
 * onto it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using AdmConfigurator.Models.Application.Service;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Update;
using AdmConfigurator.Models.Device.Core;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.Models.Update.Core;
using AdmConfigurator.Models.Update.Core.AddressProvider;
using AdmConfigurator.Models.Update.Core.DownloadLogMessages;
using AdmConfigurator.Models.Update.Core.HostClient;
using AdmConfigurator.Models.Update.Core.UpdateProcess;
using Peldevio.Localization;
using NLog;

namespace AdmConfigurator.Models.Update.Firmware
{
    internal class FirmwareUpdater : IFirmwareUpdater, IUpdaterBase
    {
        /// <summary>
        /// Identifies the device's flash-mode volume by its label: "CRP", one or more whitespace
        /// characters, then "ENABLED" or "ENABLD", in any letter case. Shared by
        /// CheckFlashModeDeviceIsConnected, WaitForUsbDeviceMountAsFlashDriveAsync and the autoplay
        /// controller.
        /// </summary>
        private readonly Regex _deviceFlashDriveVolumeRegex = new Regex(@"CRP\s+ENABLE?D", RegexOptions.IgnoreCase);
        private readonly Logger _errorLogger = LogManager.GetLogger("ErrorLogger");
        private readonly Logger _applicationLogger = LogManager.GetLogger("ApplicationLogger");

        /// <summary>
        /// 900000 ms is 15 minutes between periodic version checks.
        /// </summary>
        private const int FirmwareUpdateCheckTimeout = 900000;
        /// <summary>
        /// Stop waits this long for Start to signal; WaitForUsbDeviceMountAsFlashDriveAsync reuses
        /// it as its one-second polling period.
        /// </summary>
        private const int WaitingForStartCancellationTimeout = 1000;

        /// <summary>
        /// Pause after each Bluetooth chunk write; the ADM500 uses the shorter 100 ms pause
        /// instead.
        /// </summary>
        private const int BluetoothConnectionWriteWaitTimeoutMilliseconds = 500;
        private const int BluetoothConnectionWriteWaitTimeoutForAdm500Milliseconds = 100;

        /// <summary>
        /// Chunk sizes picked in CopyFirmwareToBluetoothDeviceAsync: 4096 with the fast-update
        /// feature, otherwise 512; an ADM500 overrides to 200 and an SC all-in-one tracker to 768.
        /// The USB serial path always uses 500.
        /// </summary>
        private const int SlowBTUpdateFirmwareChunkSize = 512;
        private const int SlowBTUpdateScVersionOfAllInOneTrackersFirmwareChunkSize = 768;
        private const int FastBTUpdateFirmwareChunkSize = 4096;
        private const int SlowBTAdm500UpdateFirmwareChunkSize = 200;
        private const int FastUsbComAdm500UpdateFirmwareChunkSize = 500;

        /// <summary>
        /// File-dialog filter in "description|pattern" form; it offers only .bin, although
        /// ValidateFirmwareFileName also accepts .pck.
        /// </summary>
        public static readonly string AdmFirmwareFileFilter = $"Firmware files (*{AdmFirmwareFileExtension})|*{AdmFirmwareFileExtension}";
        /// <summary>
        /// Name given both to the downloaded file and to the file written onto the device's flash
        /// drive.
        /// </summary>
        private const string AdmFirmwareFileName = "firmware.bin";
        private const string AdmFirmwareFileExtension = ".bin";
        private const string AdmP50FirmwareFileExtension = ".pck";

        private readonly FirmwareChangeLogProvider _changeLogProvider;
        private string _downloadFirmwareDirectory;
        private readonly IDeviceService _deviceService;
        private readonly IFeatureMap _featureMap;
        private readonly ICommandProcessor _commandProcessor;
        public string FirmwareFileFilter
        {
            get { return AdmFirmwareFileFilter; }
        }
        public ChangeLog.IChangeLogProvider ChangeLogProvider
        {
            get { return _changeLogProvider; }
        }
        private DeviceType _deviceType;
        /// <summary>
        /// Zero means no version is known. Written by checks running on the start task or on timer
        /// threads and read by DownloadActualFirmwareAsync, hence volatile.
        /// </summary>
        private volatile uint _actualFirmwareVersion;

        public event EventHandler<FirmwareUpdateAvailableArgs> FirmwareUpdateIsAvailable;
        private readonly string _appFirmwareUpdateDirectory;
        private CancellationTokenSource _checkFirmwareUpdateCts;
        private readonly IHostClient _hostClient;
        private readonly IDownloadLogMessages _downloadLogMessages;
        private readonly IAddressProvider _updateAddressProvider;
        /// <summary>
        /// Repeats every 15 minutes while started; Elapsed runs on a thread-pool thread.
        /// </summary>
        private readonly System.Timers.Timer _updateAvailableTimer;
        /// <summary>
        /// Set when Start's background work ends, whether it succeeded or not, so Stop can wait for
        /// it.
        /// </summary>
        private readonly AutoResetEvent _checkFirmwareUpdateStartedEvent;
        private readonly AutoplayController _autoplayController;

        /// <summary>
        /// Set by the connection's DataError handlers and polled by the matching copy loop, which
        /// stops sending after the next chunk.
        /// </summary>
        private volatile bool _hasBluetoothDataError;
        private volatile bool _hasUsbComDataError;

        public FirmwareUpdater(IDeviceService deviceService, IApplicationService applicationService, IAddressProvider updateAddressProvider, ILocalizationService localizationService)
        {
            _deviceService = deviceService;
            _featureMap = deviceService.GetFeatureMap();
            _commandProcessor = _deviceService.GetCommandProcessor();

            _appFirmwareUpdateDirectory = applicationService.UpdatesPath;
            _downloadLogMessages = new FirmwareDownloadLogMessages();
            _hostClient = new HostClient(_downloadLogMessages);
            _deviceService = deviceService;
            _updateAddressProvider = updateAddressProvider;
            _changeLogProvider = new FirmwareChangeLogProvider(_updateAddressProvider, localizationService);
            _checkFirmwareUpdateStartedEvent = new AutoResetEvent(false);
            // AutoReset true keeps the timer firing until Stop or Close.
            _updateAvailableTimer = new System.Timers.Timer(FirmwareUpdateCheckTimeout) { AutoReset = true };
            _updateAvailableTimer.Elapsed += UpdateAvailableTimerTickAsync;
            // Can be null when creation fails; DisposeAutoPlayController accepts that.
            _autoplayController = CreateAutoPlayController(_deviceFlashDriveVolumeRegex);
        }

        public void Start(IDeviceIdentification deviceId)
        {
            // The work runs on a separate task that is not awaited, so Start returns at once and
            // every failure ends up in the catch below.
            Task.Factory.StartNew(async () =>
            {
                try
                {
                    // A fresh token source per start, which Stop cancels.
                    _checkFirmwareUpdateCts = new CancellationTokenSource();
                    _deviceType = deviceId.DeviceType;

                    // Cleared so that a version found for a previous device type is not announced
                    // for this one.
                    _actualFirmwareVersion = 0;
                    // Produces <UpdatesPath>/<device type in lower case>, which later holds the
                    // per-version download folders.
                    InitializeFirmwareDownloadDirectories(_appFirmwareUpdateDirectory, _deviceType, out _downloadFirmwareDirectory);

                    _changeLogProvider.Initialize(_deviceType, _downloadFirmwareDirectory);

                    await CheckFirmwareUpdateIsAvailableAsync(_checkFirmwareUpdateCts.Token);

                    // If Stop cancelled while the first check was running, the timer is not armed.
                    if (!_checkFirmwareUpdateCts.IsCancellationRequested)
                    {
                        _updateAvailableTimer.Start();
                    }
                }
                catch (Exception e)
                {
                    _errorLogger.Error(e, "Ошибка при запуске механизма проверки обновления прошивки");
                }
                finally
                {
                    // Signalled in every outcome so Stop's wait does not run the full second for
                    // nothing.
                    _checkFirmwareUpdateStartedEvent.Set();
                }
            });
        }

        public void Stop()
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    if (_checkFirmwareUpdateCts != null)
                    {
                        _checkFirmwareUpdateCts.Cancel();
                        // If Start already finished, the event is still set and the wait returns
                        // at once; otherwise it waits at most one second before disposing the
                        // token source.
                        _checkFirmwareUpdateStartedEvent.WaitOne(WaitingForStartCancellationTimeout);
                        _checkFirmwareUpdateCts.Dispose();
                        // After this, a timer tick that is still in flight meets a null token
                        // source; UpdateAvailableTimerTickAsync swallows that
                        // NullReferenceException.
                        _checkFirmwareUpdateCts = null;
                    }
                    _updateAvailableTimer.Stop();
                }
                catch (Exception e)
                {
                    _errorLogger.Error(e, "Ошибка при остановке механизма обновления прошивки");
                }
            });
        }

        /// <summary>
        /// Synchronous teardown: cancels checks, detaches and disposes the timer and disposes the
        /// autoplay controller. The token source is disposed but left referenced, so a late tick
        /// hits ObjectDisposedException, which the tick handler swallows.
        /// </summary>
        public void Close()
        {
            if (_checkFirmwareUpdateCts != null)
            {
                _checkFirmwareUpdateCts.Cancel();
                _checkFirmwareUpdateCts.Dispose();
            }
            if (_updateAvailableTimer != null)
            {
                _updateAvailableTimer.Elapsed -= UpdateAvailableTimerTickAsync;
                _updateAvailableTimer.Dispose();
            }
            DisposeAutoPlayController(_autoplayController);
        }

        public Task<bool> CopyFirmwareToBluetoothDeviceAsync(string firmwareFilePath, long firmwareFileSize)
        {
            // Thrown synchronously, before any task is created; every later failure returns false
            // instead of throwing.
            if (firmwareFilePath == null) throw new ArgumentNullException("firmwareFilePath");

            return Task.Run(async () =>
            {
                try
                {
                    if (!File.Exists(firmwareFilePath))
                    {
                        _errorLogger.Error("Файл прошивки не обнаружен по пути {0}", firmwareFilePath);
                        return false;
                    }

                    // The DataError subscription is removed in the finally below, so an error on a
                    // later transfer cannot set this flag.
                    var connection = _deviceService.GetActiveDeviceConnection();
                    connection.DataError += OnBluetoothDataError;

                    try
                    {
                        using (var firmwareFileStream = File.OpenRead(firmwareFilePath))
                        {
                            using (var firmwareBinaryReader = new BinaryReader(firmwareFileStream))
                            {
                                var firmwareFileChunkSize = _featureMap.HasFeature(FeatureType.BluetoothFastFirmwareUpdate)
                                    ? FastBTUpdateFirmwareChunkSize
                                    : SlowBTUpdateFirmwareChunkSize;

                                // Device type wins over the fast-update feature: an ADM500 always
                                // gets 200-byte chunks, even when the fast feature is present.
                                if (_deviceType == DeviceType.Adm500)
                                {
                                    firmwareFileChunkSize = SlowBTAdm500UpdateFirmwareChunkSize;
                                } 
                                else if (_featureMap.IsScVersionOfAllInOneTracker)
                                {
                                    firmwareFileChunkSize = SlowBTUpdateScVersionOfAllInOneTrackersFirmwareChunkSize;
                                }

                                var firmwareFileChunk = new byte[firmwareFileChunkSize];
                                // The loop counts down the caller-given size, not the stream
                                // length. Example: 10000 bytes with 4096-byte chunks gives writes
                                // of 4096, 4096 and 1808, leaving 0.
                                var firmwareBytesRemained = firmwareFileSize;

                                // Reset before sending so an error from an earlier transfer does
                                // not end this one.
                                _hasBluetoothDataError = false;
                                var connectionWriteWaitTimeout = _deviceType == DeviceType.Adm500
                                    ? BluetoothConnectionWriteWaitTimeoutForAdm500Milliseconds 
                                    : BluetoothConnectionWriteWaitTimeoutMilliseconds;

                                while (firmwareBytesRemained > 0 && !_hasBluetoothDataError)
                                {
                                    var bytesExtracted = firmwareBinaryReader.Read(firmwareFileChunk, 0, firmwareFileChunk.Length);
                                    connection.Write(firmwareFileChunk, 0, bytesExtracted);
                                    firmwareBytesRemained -= bytesExtracted;

                                    // Paces the link: 10000 bytes in 512-byte chunks is 20 writes,
                                    // about 10 s of pauses; on an ADM500 it is 50 writes of 200
                                    // bytes with 100 ms each, about 5 s.
                                    await Task.Delay(connectionWriteWaitTimeout);

                                    _applicationLogger.Debug("Firmware bytes remained: {0}/{1}", firmwareBytesRemained, firmwareFileSize);
                                }
                            }

                            // Checked after the reader is closed; any data error reported during
                            // the loop turns the result into false.
                            if (_hasBluetoothDataError)
                            {
                                _applicationLogger.Warn("Не удалось скопировать файл прошивки по Bluetooth.");
                                return false;
                            }
                        }
                    }
                    finally
                    {
                        connection.DataError -= OnBluetoothDataError;
                    }

                    _applicationLogger.Info("Файл прошивки успешно скопирован по Bluetooth.");

                    return true;
                }
                catch (Exception e)
                {
                    _applicationLogger.Warn("Не удалось скопировать файл прошивки по Bluetooth.");
                    _errorLogger.Error(e, "Ошибка при копировании файла прошивки по Bluetooth. Путь к файлу: {0}. Размер: {1}", firmwareFilePath, firmwareFileSize);
                    return false;
                }
            });
        }

        public Task<bool> CopyFirmwareToUsbComDeviceAsync(string firmwareFilePath, long firmwareFileSize)
        {
            // Same contract as the Bluetooth copy: a null path throws at once, other failures
            // return false.
            if (firmwareFilePath == null) throw new ArgumentNullException("firmwareFilePath");

            return Task.Run(async () =>
            {
                try
                {
                    if (!File.Exists(firmwareFilePath))
                    {
                        _errorLogger.Error("Файл прошивки не обнаружен по пути {0}", firmwareFilePath);
                        return false;
                    }

                    var connection = _deviceService.GetActiveDeviceConnection();
                    connection.DataError += OnUsbComDataError;

                    try
                    {
                        using (var firmwareFileStream = File.OpenRead(firmwareFilePath))
                        {
                            using (var firmwareBinaryReader = new BinaryReader(firmwareFileStream))
                            {
                                // The USB serial path always sends fixed 500-byte chunks and does
                                // not consult the device type or the feature map.
                                var firmwareFileChunkSize = FastUsbComAdm500UpdateFirmwareChunkSize;

                                var firmwareFileChunk = new byte[firmwareFileChunkSize];
                                var firmwareBytesRemained = firmwareFileSize;

                                _hasUsbComDataError = false;
                                // No pause between writes here, unlike the Bluetooth path; 10000
                                // bytes goes out as 20 back-to-back writes of 500.
                                while (firmwareBytesRemained > 0 && !_hasUsbComDataError)
                                {
                                    var bytesExtracted = firmwareBinaryReader.Read(firmwareFileChunk, 0, firmwareFileChunk.Length);
                                    connection.Write(firmwareFileChunk, 0, bytesExtracted);
                                    firmwareBytesRemained -= bytesExtracted;

                                    _applicationLogger.Debug("Firmware bytes remained: {0}/{1}", firmwareBytesRemained, firmwareFileSize);
                                }
                            }

                            if (_hasUsbComDataError)
                            {
                                _applicationLogger.Warn("Не удалось скопировать файл прошивки по USB.");
                                return false;
                            }
                        }
                    }
                    finally
                    {
                        connection.DataError -= OnUsbComDataError;
                    }

                    _applicationLogger.Info("Файл прошивки успешно скопирован по USB.");

                    return true;
                }
                catch (Exception e)
                {
                    _applicationLogger.Warn("Не удалось скопировать файл прошивки по USB.");
                    _errorLogger.Error(e, "Ошибка при копировании файла прошивки по USB. Путь к файлу: {0}. Размер: {1}", firmwareFilePath, firmwareFileSize);
                    return false;
                }
            });
        }

        /// <summary>
        /// Handler attached only while CopyFirmwareToUsbComDeviceAsync is sending.
        /// </summary>
        private void OnUsbComDataError(object sender, EventArgs e)
        {
            _hasUsbComDataError = true;
            _applicationLogger.Warn("Ошибка IO при передаче файла прошивки по UsbCom.");
        }

        /// <summary>
        /// Used after the device is mounted as a flash drive; the mount point normally comes from
        /// WaitForUsbDeviceMountAsFlashDriveAsync.
        /// </summary>
        public Task<bool> CopyFirmwareToUsbDeviceAsync(string firmwareFilePath, string deviceFlashDriveMountingPoint)
        {
            if (firmwareFilePath == null)
                throw new ArgumentNullException("firmwareFilePath");
            if (deviceFlashDriveMountingPoint == null)
                throw new ArgumentNullException("deviceFlashDriveMountingPoint");

            return Task<bool>.Factory.StartNew(() =>
            {
                try
                {
                    var deviceMountingPointDirInfo = new DirectoryInfo(deviceFlashDriveMountingPoint);
                    // Removes every file in the volume's root directory (subdirectories are left
                    // alone) before the new firmware is written.
                    foreach (var file in deviceMountingPointDirInfo.GetFiles())
                    {
                        file.Delete();
                    }
                    var destinationFirmwareFilePath = Path.Combine(deviceFlashDriveMountingPoint, AdmFirmwareFileName);
                    // The source file is always saved on the device as firmware.bin, whatever its
                    // own name or extension.
                    File.Copy(firmwareFilePath, destinationFirmwareFilePath, true);
                    _applicationLogger.Info("Файл прошивки успешно скопирован по USB");
                    return true;
                }
                catch (Exception e)
                {
                    _applicationLogger.Warn("Не удалось скопировать файл прошивки по USB");
                    _errorLogger.Error(e, "Ошибка при копировании файла прошивки по USB. Путь к файлу: {0}. Точка монтирование устрйоства: {1}",
                        firmwareFilePath, deviceFlashDriveMountingPoint);
                    return false;
                }
            });
        }

        /// <summary>
        /// True when any ready drive has a label matching the flash-mode pattern; drive enumeration
        /// errors give false.
        /// </summary>
        public bool CheckFlashModeDeviceIsConnected()
        {
            try
            {
                return DriveInfo.GetDrives()
                    .Where(drive => drive.IsReady)
                    .Any(drive => drive.VolumeLabel != null && _deviceFlashDriveVolumeRegex.IsMatch(drive.VolumeLabel));
            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task<string> DownloadActualFirmwareAsync()
        {
            // The folder is named by the decimal version: version 255 is stored under "255",
            // although logs show it as 0xFF. It relies on Start having set
            // _downloadFirmwareDirectory.
            string firmwareFileDirectory = Path.Combine(_downloadFirmwareDirectory, _actualFirmwareVersion.ToString());
            if (!Directory.Exists(firmwareFileDirectory))
            {
                Directory.CreateDirectory(firmwareFileDirectory);
            }
            string firmwareFileSavePath = Path.Combine(firmwareFileDirectory, AdmFirmwareFileName);
            // Same request string as the version check, so the downloaded file matches the version
            // that was announced.
            string hostFilePath = _updateAddressProvider.CreateUpdateRequestString(_deviceType.ToString(), true);

            return await _hostClient.DownloadFileFromHost(hostFilePath, firmwareFileSavePath);
        }

        /// <summary>
        /// Fire-and-forget: the command's result and any exception are not observed. Callers then
        /// poll for the flash volume with WaitForUsbDeviceMountAsFlashDriveAsync.
        /// </summary>
        public void StartSwitchingUsbDeviceToFlashMode()
        {
            Task.Run(async () =>
            {
                var updateCommand = new UpdateUsbCommand();
                await _commandProcessor.SendCommandAsync(updateCommand);
            });
        }

        public bool ValidateFirmwareFileName(string firmwareFileName)
        {
            // Null, empty or whitespace names are rejected before the extension test.
            if (string.IsNullOrWhiteSpace(firmwareFileName))
            {
                return false;
            }

            // string.EndsWith(string) compares case-sensitively, so "FIRMWARE.BIN" is rejected
            // while "firmware.bin" and "pack.pck" pass.
            return firmwareFileName.EndsWith(AdmFirmwareFileExtension) || 
                   firmwareFileName.EndsWith(AdmP50FirmwareFileExtension);
        }

        /// <summary>
        /// Creates the base updates folder and a subfolder named after the lower-cased device type,
        /// and returns that subfolder's path.
        /// </summary>
        private void InitializeFirmwareDownloadDirectories(string downloadFirmwarePathBase, DeviceType deviceType, out string downloadFirmwareDirectory)
        {
            if (!Directory.Exists(downloadFirmwarePathBase))
            {
                Directory.CreateDirectory(downloadFirmwarePathBase);
            }

            downloadFirmwareDirectory = Path.Combine(downloadFirmwarePathBase, deviceType.ToString().ToLower());
            if (!Directory.Exists(downloadFirmwareDirectory))
            {
                Directory.CreateDirectory(downloadFirmwareDirectory);
            }
        }

        /// <summary>
        /// Always sends the ADM500 update command with the USB source, whatever the device type,
        /// announcing the size the device should expect next.
        /// </summary>
        public async Task<bool> PrepareUsbDeviceForUpdateAsync(long firmwarefileSize)
        {
            TextCommand<bool> updateCommand;
            // Convert.ToUInt32 throws OverflowException for a negative size or one above
            // uint.MaxValue; it is not caught here, so the awaiting caller receives it.
            updateCommand = new UpdateAdm500Command(Convert.ToUInt32(firmwarefileSize),
                UpdateAdm500Command.Adm500UpdateSource.USB);

            var updateCommandResult = await _commandProcessor.SendAndReceiveAnswerAsync(updateCommand);
            if (updateCommandResult)
            {
                _applicationLogger.Info("Устройство успешно подготовлено для прошивки по Usb-new.");
            }
            else
            {
                _applicationLogger.Warn("Не удалось подготовить устройство для прошивки по Usb-new.");
            }
            return updateCommandResult;
        }

        /// <summary>
        /// async void timer handler: it catches the two exceptions that occur after Stop nulls, or
        /// Close disposes, the token source.
        /// </summary>
        private async void UpdateAvailableTimerTickAsync(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            try
            {
                await CheckFirmwareUpdateIsAvailableAsync(_checkFirmwareUpdateCts.Token);
            }
            catch (NullReferenceException) { }
            catch (ObjectDisposedException) { }
        }

        /// <summary>
        /// Exceptions from the request, the download or the parse are logged and do not escape; the
        /// event is still raised afterwards if an earlier check found a version.
        /// </summary>
        private async Task CheckFirmwareUpdateIsAvailableAsync(CancellationToken ct)
        {
            try
            {
                string hostFilePath = _updateAddressProvider.CreateUpdateRequestString(_deviceType.ToString(), true);

                var fileVersion = await _hostClient.GetActualFileVersionFromHost(hostFilePath, ct);
                if (!string.IsNullOrWhiteSpace(fileVersion))
                {
                    // The host returns the version as a decimal string; a non-numeric value throws
                    // here and is logged, leaving the previous version in place.
                    _actualFirmwareVersion = uint.Parse(fileVersion);

                    // Hex with at least two digits: a version of 42 logs as 0x2A and 7 as 0x07.
                    string hexVersion = string.Format("0x{0:X02}", _actualFirmwareVersion);
                    _applicationLogger.Info("Версия актуальной прошивки: {0}", hexVersion);

                    _downloadLogMessages.Initialize(hexVersion);
                }
            }
            catch (Exception e)
            {
                _errorLogger.Error(e, "Ошибка при проверке обновления прошивки");
            }

            // Raised on every successful or repeated check while a version is known, so
            // subscribers hear the same version every 15 minutes.
            if (_actualFirmwareVersion > 0)
            {
                RaiseFirmwareUpdateIsAvailable(new FirmwareUpdateAvailableArgs(_actualFirmwareVersion));
            }
        }

        protected virtual void RaiseFirmwareUpdateIsAvailable(FirmwareUpdateAvailableArgs e)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // null test and the call cannot cause a NullReferenceException.
            var handler = FirmwareUpdateIsAvailable;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Handler attached only while CopyFirmwareToBluetoothDeviceAsync is sending.
        /// </summary>
        private void OnBluetoothDataError(object sender, EventArgs eventArgs)
        {
            _hasBluetoothDataError = true;
            _applicationLogger.Warn("Ошибка IO при передаче файла прошивки по Bluetooth.");
        }

        public async Task<string> WaitForUsbDeviceMountAsFlashDriveAsync()
        {
            try
            {
                const int waitingFlashModeDeviceSleepPeriodMilliseconds = WaitingForStartCancellationTimeout;
                const int waitingFlashModeDeviceMountTimeoutMilliseconds = 60000;

                // Polls once a second for at most 60 iterations, so the wait lasts about a minute
                // plus scan time.
                for (var i = 0; i < waitingFlashModeDeviceMountTimeoutMilliseconds; i += waitingFlashModeDeviceSleepPeriodMilliseconds)
                {
                    try
                    {
                        var drives = DriveInfo.GetDrives();
                        foreach (var drive in drives)
                        {
                            if (drive.IsReady && drive.VolumeLabel != null && _deviceFlashDriveVolumeRegex.IsMatch(drive.VolumeLabel))
                            {
                                _applicationLogger.Info("Устройство примонтировано как FLASH-накопитель {0}", drive.Name);
                                // Returns the drive's root name, which
                                // CopyFirmwareToUsbDeviceAsync then takes as its mount point.
                                return drive.Name;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // An error scanning drives is logged as a warning and polling continues on
                        // the next tick.
                        _errorLogger.Warn(e, "Предупреждение: в процессе монтирования устройства как флеш-накопителя произошла ошибка.");
                    }

                    await Task.Delay(waitingFlashModeDeviceSleepPeriodMilliseconds);
                }

                _applicationLogger.Info("Превышено время ожидания монтирования устройства как FLASH-накопителя");
                // Null means no matching volume appeared in time; the same null is returned when
                // the outer catch fires.
                return null;
            }
            catch (Exception e)
            {
                _applicationLogger.Warn("Не удалось дождаться монтирования FLASH-накопителя из-за ошибки");
                _errorLogger.Error(e, "Ошибка при монтировании устройства как FLASH-накопителя");
                return null;
            }
        }

        /// <summary>
        /// Announces the firmware size before the chunks are sent; the ADM500 gets its own command
        /// marked with the Bluetooth source, all other types the generic Bluetooth update command.
        /// </summary>
        public async Task<bool> PrepareBluetoothDeviceForUpdateAsync(long firmwarefileSize)
        {
            TextCommand<bool> updateCommand;
            if (_deviceType == DeviceType.Adm500)
            {
                // As on the USB path, a size that does not fit in a uint throws OverflowException
                // to the caller.
                updateCommand = new UpdateAdm500Command(Convert.ToUInt32(firmwarefileSize),
                    UpdateAdm500Command.Adm500UpdateSource.BT);
            }
            else
            {
                updateCommand = new UpdateBluetoothCommand(Convert.ToUInt32(firmwarefileSize));
            }

            var updateCommandResult = await _commandProcessor.SendAndReceiveAnswerAsync(updateCommand);
            if (updateCommandResult)
            {
                _applicationLogger.Info("Устройство успешно подготовлено для прошивки по Bluetooth.");
            }
            else
            {
                _applicationLogger.Warn("Не удалось подготовить устройство для прошивки по Bluetooth.");
            }
            return updateCommandResult;
        }

        /// <summary>
        /// Failures are logged and turned into null so that the updater's constructor still
        /// completes.
        /// </summary>
        private AutoplayController CreateAutoPlayController(Regex deviceFlashDriveVolumeRegex)
        {
            try
            {
                return new AutoplayController(deviceFlashDriveVolumeRegex);
            }
            catch (Exception e)
            {
                _errorLogger.Error(e, "Ошибка при создании контроллера автозапуска устройства в режиме FLASH-накпоителя: ");
            }
            return null;
        }

        /// <summary>
        /// Accepts null (when creation failed) and logs any disposal error rather than letting
        /// Close throw.
        /// </summary>
        private void DisposeAutoPlayController(IDisposable autoPlayController)
        {
            try
            {
                if (autoPlayController != null)
                {
                    autoPlayController.Dispose();
                }
            }
            catch (Exception e)
            {
                _errorLogger.Error(e, "Ошибка при закрытии контроллера автозапуска устройства в режиме FLASH-накпоителя");
            }
        }
    }
}
