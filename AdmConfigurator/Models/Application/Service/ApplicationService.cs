/*
 * Prepares the application's per-user runtime state once Initialize is called. It composes folders
 * under local application data, wiping the temp folder, and derives short and full versions from
 * the executable's product version. It then copies persisted values from Settings.Default into an
 * IUserApplicationSettings object, decides whether animation is on and defers reading the license
 * text until it is first asked for. SaveUserSettings copies the same values back, after a
 * messenger broadcast lets other components write their changes in first. Window geometry is
 * persisted separately and is clamped to the work area on load. StartPerfomanceCounters adds a
 * repeating timer that writes CPU and memory samples through NLog.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Timers;
using GalaSoft.MvvmLight.Messaging;
using Peldevio.Localization;
using NLog;
using Debug = System.Diagnostics.Debug;
using Math = System.Math;
using Path = System.IO.Path;
using Settings = AdmConfigurator.Properties.Settings;

namespace AdmConfigurator.Models.Application.Service
{
	/// <summary>
	/// Сервис для описывания программы в целом
	/// </summary>
	internal class ApplicationService : IApplicationService
	{
		#region Const & Statics

		/// <summary>
		/// Kb and Mb are byte divisors used when logging. Sec converts seconds to milliseconds for
		/// the timer interval and the first-sample delay.
		/// </summary>
		private const int Kb = 1024;
		private const int Mb = 1048576;
		private const int Sec = 1000;
		/// <summary>
		/// These names compose LocalApplicationData\vendor\application with Updates, Manual and
		/// Temp beneath it. The license folder is instead combined as a relative path, so it
		/// resolves against the process's current directory.
		/// </summary>
		private const string VendorAppFolderName = "Melriza";
		private const string ApplicationDataFolderName = "AdmConfigurator";
		private const string UpdatesFolderName = "Updates";
		private const string ManualFolderName = "Manual";
		private const string TempDataFolderName = "Temp";
		private const string EulaFolderName = "License";

		/// <summary>
		/// Идентификатор приложения
		/// Используется для получения имени мьютекса
		/// </summary>
		private const string ApplicationGuidString = "3B9D1C48-7968-41E8-B70E-FD7D7A257E3F";

        /// <summary>
        /// Fallback used by LoadWindowSize when a stored dimension is below 1 or larger than the
        /// work area.
        /// </summary>
        private static Size DefaultWindowSize => new Size(900, 700);
		#endregion

        #region Enums
        /// <summary>
        /// Matches the high word of RenderCapability.Tier, where WPF stores the tier number shifted
        /// left by 16 bits. Only Tier2 turns animation on by default.
        /// </summary>
        private enum RenderingTier
        {
            Tier0 = 0,
            Tier1 = 1,
            Tier2 = 2,
        }
        #endregion

        #region Fields

        /// <summary>
        /// Separate named loggers: start-up and general events, periodic counter samples, and
        /// failures while setting up counters.
        /// </summary>
        private readonly Logger _applicationLogger = LogManager.GetLogger("ApplicationLogger");
        private readonly Logger _perfomanceLogger = LogManager.GetLogger("PerfomanceLogger");
        private readonly Logger _errorLogger = LogManager.GetLogger("ErrorLogger");

        /// <summary>
        /// Assigned only inside CheckSystemHasEnoughRenderingCapabilities. Until that runs it holds
        /// Tier0, the enum default.
        /// </summary>
        private RenderingTier _renderingTier;
        /// <summary>
        /// The timer and counters are created by InitializePerfomanceCounters. Any counter stays
        /// null when its creation failed or the process instance name was not found, and the tick
        /// handler skips null ones. The Kb-named counters return raw bytes; the division by Kb
        /// happens only when logging.
        /// </summary>
        private Timer _perfomanceCountersTimer;
        private PerformanceCounter _cpuUsageCounter;
        private PerformanceCounter _availableMemorySizeCounterMb;
        private PerformanceCounter _processMemoryPrivateBytesCounterKb;
        private PerformanceCounter _processMemoryVirtualBytesCounterKb;
        private PerformanceCounter _processMemoryPrivateWorkingSetCounterKb;
        private PerformanceCounter _processMemoryWorkingSetCounterKb;

        #endregion

        #region Delegates and Events

        /// <summary>
        /// Raised by ResetAllToolTips through RaiseAllToolTipsReset.
        /// </summary>
        public event EventHandler AllToolTipsReset;

        #endregion

        #region Properties

        /// <summary>
        /// Кратчайшая версия программы
        /// </summary>
        public Version ShortApplicationVersion { get; private set; }

        /// <summary>
        /// Полная версия программы
        /// </summary>
        public Version FullApplicationVersion { get; private set; }

        /// <summary>
        /// Анимированы ли эффекты в программе
        /// </summary>
        public bool IsAnimationEnabled { get; private set; }

        /// <summary>
        /// Папка программы в локальном профиле
        /// </summary>
        public string ApplicationLocalDirectory { get; private set; }

        /// <summary>
        /// Папка для размещения временных файлов, можно отправить на удаление при выходе из программы
        /// </summary>
        public string TempDataDirectory { get; private set; }

        /// <summary>
        /// Папка для файлов с автообновлениями программы (скачанные для установки apm файлы)
        /// </summary>
        public string UpdatesPath { get; private set; }

        /// <summary>
        /// Папка для руководства пользователя (манул).
        /// Здесь лежат файлы манул для локальной справки
        /// </summary>
        public string ManualDirectory { get; private set; }

        /// <summary>
        /// Настройки пользователя
        /// </summary>
        public IUserApplicationSettings UserApplicationSettings { get; private set; }

        /// <summary>
        /// Текст лицензионного соглашения
        /// </summary>
        public Lazy<string> LicenseAgreement { get; private set; }
        #endregion

        #region Public methods

        /// <summary>
        /// Начать инициализацию приложения
        /// </summary>
        public void Initialize()
        {
            // Must run first, because ApplicationLocalDirectory is handed to
            // UserApplicationSettings and serves as the fallback path in LoadUserSettings.
            InitializeDirectories();

            ShortApplicationVersion = BuildConfigurationVersion(false);
            FullApplicationVersion = BuildConfigurationVersion(true);

            UserApplicationSettings = new UserApplicationSettings(ApplicationLocalDirectory);

            // Runs after FullApplicationVersion is set so the version appears in the start entry.
            LogApplicationStartInformation();

            // Has to precede GetAnimationState, which reads the IsAnimationEnabled value loaded
            // here.
            LoadUserSettings();

            IsAnimationEnabled = GetAnimationState();

            // The file is read on the first access to Value, using whatever SelectedCultureString
            // holds at that moment. A missing file therefore surfaces as an exception from Value,
            // not from Initialize.
            LicenseAgreement = new Lazy<string>(LoadLicenseAgreement);
        }

        /// <summary>
        /// Builds the counters and the timer, takes an immediate background sample, then starts
        /// periodic sampling.
        /// </summary>
        public void StartPerfomanceCounters()
        {
            InitializePerfomanceCounters();
            LaunchPerfomanceCountersFirstTime();
            // The timer's first Elapsed comes only after the configured interval. The immediate
            // sample is supplied by LaunchPerfomanceCountersFirstTime.
            _perfomanceCountersTimer.Start();
        }

        public void StopPerfomanceCounters()
        {
            // The null check allows Stop to be called even if StartPerfomanceCounters never ran.
            if (_perfomanceCountersTimer != null)
            {
                _perfomanceCountersTimer.Stop();
            }
        }

        /// <summary>
        /// Загрузить настройки
        /// </summary>
        public void LoadUserSettings()
        {
            // ApplicationSettingsBase.Upgrade pulls values from the previous version's user
            // settings store. Clearing the flag limits this to one run, and the cleared flag is
            // written on the next Save call.
            if (Settings.Default.UpdateRequired)
            {
                Settings.Default.Upgrade();
                Settings.Default.UpdateRequired = false;
            }

            // Each path setting falls back to ApplicationLocalDirectory when the stored string is
            // null or empty. On a first run with nothing stored, all five paths point to the
            // per-user application folder.
            var configurationDirectory = Settings.Default.ConfigurationDirectoryPath;
            UserApplicationSettings.ConfigurationDirectoryPath = string.IsNullOrEmpty(configurationDirectory)
				? ApplicationLocalDirectory
                : configurationDirectory;
			var scriptsDirectory = Settings.Default.ScriptDirectoryPath;
			UserApplicationSettings.ScriptDirectoryPath = string.IsNullOrEmpty(scriptsDirectory)
                ? ApplicationLocalDirectory
                : scriptsDirectory;
            var firmwareDirectory = Settings.Default.FirmwareDirectoryPath;
            UserApplicationSettings.FirmwareDirectoryPath = string.IsNullOrEmpty(firmwareDirectory)
                ? ApplicationLocalDirectory
                : firmwareDirectory;
			var fuelSensorsCalibrationTablePath = Settings.Default.FuelSensorsCalibrationTablePath;
			UserApplicationSettings.FuelSensorsCalibrationTablePath = string.IsNullOrEmpty(fuelSensorsCalibrationTablePath)
				? ApplicationLocalDirectory
				: fuelSensorsCalibrationTablePath;
			var canBusScanResultDirectory = Settings.Default.CanBusScanResultDirectory;
			UserApplicationSettings.CanBusScanResultDirectory = string.IsNullOrEmpty(canBusScanResultDirectory)
                ? ApplicationLocalDirectory
                : canBusScanResultDirectory;

			// The remaining values are copied unchanged. On the UserApplicationSettings side
			// IsAnimationEnabled is nullable, and a null there is resolved later by
			// GetAnimationState.
			UserApplicationSettings.IsCanBusUserManualEnabled = Settings.Default.IsCanBusUserManualEnabled;
            UserApplicationSettings.ShellInputEraseModeEnabled = Settings.Default.ShellInputEraseModeEnabled;
            UserApplicationSettings.ShellMuliLineInputEnabled = Settings.Default.ShellMuliLineInputEnabled;
            UserApplicationSettings.SelectedCultureString = Settings.Default.SelectedCultureString;
            UserApplicationSettings.IsDiagnosticModeEnabled = Settings.Default.IsDiagnosticModeEnabled;
            UserApplicationSettings.DebugChannels = Settings.Default.DebugChannels;
            UserApplicationSettings.NeedShowDeviceModeToolTip = Settings.Default.NeedShowDeviceModeToolTip;
            UserApplicationSettings.NeedShowPollRemoteDeviceToolTip = Settings.Default.NeedShowPollRemoteDeviceToolTip;
            UserApplicationSettings.ResetAllToolTipsMessageWasShown = Settings.Default.ResetAllToolTipsMessageWasShown;
            UserApplicationSettings.IsGsmSignalPollEnabled = Settings.Default.IsGsmSignalPollEnabled;
            UserApplicationSettings.IsAnimationEnabled = Settings.Default.IsAnimationEnabled;
            UserApplicationSettings.IsCommandTabSelectedAtStartup = Settings.Default.IsCommandTabSelectedAtStartup;
            UserApplicationSettings.SelectedAdapterType = Settings.Default.SelectedAdapterType;
            UserApplicationSettings.IsImeiFilterEnabled = Settings.Default.IsImeiFilterEnabled;
            UserApplicationSettings.TrackExperModeEnabled = Settings.Default.TrackExperModeEnabled;
			UserApplicationSettings.ResetDebugChannelsOnDeviceConnection = Settings.Default.ResetDebugChannelsOnDeviceConnection;
			UserApplicationSettings.IsRemoteDeviceAutoPollEnabled = Settings.Default.IsRemoteDeviceAutoPollEnabled;
			UserApplicationSettings.RemoteDeviceAutoPollIntervalSec = Settings.Default.RemoteDeviceAutoPollIntervalSec;
			UserApplicationSettings.RemoteConfigurationServerAddress = Settings.Default.RemoteConfigurationServerAddress;
			UserApplicationSettings.RemoteConfigurationServerPort = Settings.Default.RemoteConfigurationServerPort;
			UserApplicationSettings.EndOfLineFilter = Settings.Default.EndOfLineFilter;
        }

		/// <summary>
		/// Уведомить о том, что произошла загрузка настроек
		/// </summary>
		public void NotifyUserSettingsLoaded()
		{
			// Уведомить всех, что настройки загружены
			Messenger.Default.Send(UserApplicationSettings, "UserApplicationSettingsLoading");
		}

		/// <summary>
		/// Сохранить настройки пользователя
		/// </summary>
		public void SaveUserSettings()
        {
			//Уведомить всех, что настройки нужно сохранить
			Messenger.Default.Send(UserApplicationSettings, "UserApplicationSettingsSaving");

			// Messenger.Default.Send delivers to its subscribers synchronously. Values they write
			// into UserApplicationSettings during that broadcast are therefore included in the
			// copy that follows.
			Settings.Default.ConfigurationDirectoryPath = UserApplicationSettings.ConfigurationDirectoryPath;
			Settings.Default.ScriptDirectoryPath = UserApplicationSettings.ScriptDirectoryPath;
            Settings.Default.FirmwareDirectoryPath = UserApplicationSettings.FirmwareDirectoryPath;
			Settings.Default.FuelSensorsCalibrationTablePath = UserApplicationSettings.FuelSensorsCalibrationTablePath;
			Settings.Default.CanBusScanResultDirectory = UserApplicationSettings.CanBusScanResultDirectory;

			Settings.Default.IsCanBusUserManualEnabled = UserApplicationSettings.IsCanBusUserManualEnabled;
			Settings.Default.ShellInputEraseModeEnabled = UserApplicationSettings.ShellInputEraseModeEnabled;
            Settings.Default.ShellMuliLineInputEnabled = UserApplicationSettings.ShellMuliLineInputEnabled;
			Settings.Default.SelectedCultureString = UserApplicationSettings.SelectedCultureString;
			Settings.Default.IsDiagnosticModeEnabled = UserApplicationSettings.IsDiagnosticModeEnabled;
			Settings.Default.DebugChannels = UserApplicationSettings.DebugChannels;
			Settings.Default.NeedShowDeviceModeToolTip = UserApplicationSettings.NeedShowDeviceModeToolTip;
			Settings.Default.NeedShowPollRemoteDeviceToolTip = UserApplicationSettings.NeedShowPollRemoteDeviceToolTip;
			Settings.Default.ResetAllToolTipsMessageWasShown = UserApplicationSettings.ResetAllToolTipsMessageWasShown;
			Settings.Default.IsGsmSignalPollEnabled = UserApplicationSettings.IsGsmSignalPollEnabled;
			Settings.Default.IsAnimationEnabled = UserApplicationSettings.IsAnimationEnabled;
			Settings.Default.IsCommandTabSelectedAtStartup = UserApplicationSettings.IsCommandTabSelectedAtStartup;
			Settings.Default.SelectedAdapterType = UserApplicationSettings.SelectedAdapterType;
			Settings.Default.IsImeiFilterEnabled = UserApplicationSettings.IsImeiFilterEnabled;
			Settings.Default.TrackExperModeEnabled = UserApplicationSettings.TrackExperModeEnabled;
			Settings.Default.ResetDebugChannelsOnDeviceConnection = UserApplicationSettings.ResetDebugChannelsOnDeviceConnection;
			Settings.Default.IsRemoteDeviceAutoPollEnabled = UserApplicationSettings.IsRemoteDeviceAutoPollEnabled;
			Settings.Default.RemoteDeviceAutoPollIntervalSec = UserApplicationSettings.RemoteDeviceAutoPollIntervalSec;
			Settings.Default.RemoteConfigurationServerAddress = UserApplicationSettings.RemoteConfigurationServerAddress;
			Settings.Default.RemoteConfigurationServerPort = UserApplicationSettings.RemoteConfigurationServerPort;
			Settings.Default.EndOfLineFilter = UserApplicationSettings.EndOfLineFilter;

			// Save writes every user-scoped setting, including the cleared UpdateRequired flag and
			// any animation choice decided at start-up.
			Settings.Default.Save();
		}

	    /// <summary>
		/// Загрузить размер окна приложения
		/// </summary>
		public void LoadWindowSize(out Size size, out Point position)
        {
            // Each stored dimension is checked on its own. A width below 1, for example an unset
            // 0, or a width larger than the work area becomes 900. On a 1920-wide work area a
            // stored 2000 also becomes 900.
            size = Settings.Default.WindowSize;
            position = Settings.Default.WindowPosition;
            if (Math.Abs(size.Width) < 1 || size.Width > SystemParameters.WorkArea.Width)
            {
                size.Width = DefaultWindowSize.Width;
            }

            if (Math.Abs(size.Height) < 1 || size.Height > SystemParameters.WorkArea.Height)
            {
                size.Height = DefaultWindowSize.Height;
            }

            // An X below 1 in magnitude counts as no stored position, and the window is centred in
            // the work area. For example, a work area 1920 wide at Left 0 with width 900 gives
            // (1920-900)/2 = 510. Otherwise, if the window would cross the right edge, X is
            // recomputed. For example, X = 1500 leaves 420 < 900, so X = 960 - 450 = 510.
            if (Math.Abs(position.X) < 1)
            {
                position.X = (SystemParameters.WorkArea.Width - size.Width) / 2 + SystemParameters.WorkArea.Left;
            }
            else if (SystemParameters.WorkArea.Width - position.X < size.Width)
            {
                position.X = SystemParameters.WorkArea.Width / 2 - size.Width / 2;
            }

            // Same rule vertically. With a work area 1040 high at Top 0 and a height of 700, an
            // unset Y becomes (1040-700)/2 = 170.
            if (Math.Abs(position.Y) < 1)
            {
                position.Y = (SystemParameters.WorkArea.Height - size.Height) / 2 + SystemParameters.WorkArea.Top;
            }
            else if (SystemParameters.WorkArea.Height - position.Y < size.Height)
            {
                position.Y = SystemParameters.WorkArea.Height / 2 - size.Height / 2;
            }
        }

        /// <summary>
		/// Сохранить размер окна приложения
		/// </summary>
		public void SaveWindowSize(Size size, Point position)
        {
			// Settings.Default.Save persists the whole user store, so pending changes to other
			// settings are written here too.
			Settings.Default.WindowSize = size;
			Settings.Default.WindowPosition = position;

			Settings.Default.Save();
		}

		/// <summary>
		/// Получить имя мьютекса приложения
		/// </summary>
		public string GetApplicationMutexName()
		{
			// The Global\ prefix puts the mutex in the kernel's global namespace. It is visible
			// across all logon sessions on the machine, not only the current one.
			return "Global\\" + ApplicationGuidString;
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Инициализация директорий приложения
		/// </summary>
		private void InitializeDirectories()
		{
			//Получить путь к локальным настройкам пользователя
			string systemLocalAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

			//Получить путь к папке приложения и создать ее, если требуется

			ApplicationLocalDirectory = Path.Combine(systemLocalAppData, VendorAppFolderName, ApplicationDataFolderName);

			// CreateDirectory also creates the missing vendor parent folder. The Updates and
			// Manual paths below are only composed here, not created.
			if (!Directory.Exists(ApplicationLocalDirectory))
			{
				Directory.CreateDirectory(ApplicationLocalDirectory);
			}

			//Инициализация папки для обновлений
			UpdatesPath = Path.Combine(ApplicationLocalDirectory, UpdatesFolderName);

			//Получить путь к папке помощи 
			ManualDirectory = Path.Combine(ApplicationLocalDirectory, ManualFolderName);

			//Инициализация папки, содержащей временные данные приложения
			InitializeApplicationTempDataDirectory();
		}

		/// <summary>
		/// Получить состояние анимации
		/// </summary>
		private bool GetAnimationState()
		{
			// Null means no preference was stored. The capability result is written back so that
			// the next SaveUserSettings persists it.
			if (!UserApplicationSettings.IsAnimationEnabled.HasValue)
			{
                UserApplicationSettings.IsAnimationEnabled = CheckSystemHasEnoughRenderingCapabilities();
            }
			return UserApplicationSettings.IsAnimationEnabled.Value;
		}

        /// <summary>
        /// Определяет, хватает ли системе "Мощности" для анимации 
        /// </summary>
        private bool CheckSystemHasEnoughRenderingCapabilities()
        {
            // For example, a Tier value of 0x00020000 shifted right by 16 gives 2, which maps to
            // Tier2 and enables animation.
            _renderingTier = (RenderingTier)(RenderCapability.Tier >> 16);
            return _renderingTier == RenderingTier.Tier2;
        }

        /// <summary>
        /// Записать в логгер информацию о старте приложения
        /// </summary>
        private void LogApplicationStartInformation()
        {
			// Builds one multi-line log entry with CRLF separators.
			string str = string.Empty;
			str += string.Format("Приложение AdmConfigurator {0} запущено\r\n", FullApplicationVersion);
			str += string.Format("Версия Windows: {0}\r\n", Environment.OSVersion);
            str += string.Format("Разрядность ОС: {0}-bit\r\n", Environment.Is64BitOperatingSystem ? 64 : 32);
            // Integer division by Mb. For example, 17179869184 bytes reports as 16384 Mb.
            str += string.Format("Общий объем памяти: {0} Mb\r\n", GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / Mb);
			// The virtual screen spans all monitors, so this is the combined desktop size.
			str += string.Format("Разрешение экрана: {0}x{1}\r\n", SystemParameters.VirtualScreenWidth, SystemParameters.VirtualScreenHeight);
			// Logs whatever value _renderingTier holds when this line runs.
			str += string.Format("Оценка производительности рендеринга:{0}", _renderingTier);

			_applicationLogger.Info(str);
        }


		/// <summary>
		/// Вычислить версию приложения по построениям.
		/// Целевая версия - из конфигурации приложения
		/// </summary>
		/// <param name="includeRevisionVersion">Нужно ли учитывать .Revision</param>
		/// <returns>Версия программного продукта</returns>
		public static Version BuildConfigurationVersion(bool includeRevisionVersion)
		{
			// The version comes from the executing assembly's file version resource.
			// ProductVersion must be a dotted numeric string for new Version to parse it.
			var programFileLocation = System.Reflection.Assembly.GetExecutingAssembly().Location;
			var programVersionInfo = FileVersionInfo.GetVersionInfo(programFileLocation);
			var configurationVersion = new Version(programVersionInfo.ProductVersion);

            return includeRevisionVersion
				? new Version(configurationVersion.Major, configurationVersion.Minor, configurationVersion.Build, configurationVersion.Revision)
                : new Version(configurationVersion.Major, configurationVersion.Minor, configurationVersion.Build);
		}

		/// <summary>
		/// Инициализация счетчиков производительности
		/// </summary>
		private void InitializePerfomanceCounters()
		{
			// System-wide counters; the _Total instance aggregates all processors.
			_cpuUsageCounter = CreatePerfomanceCounter("Processor", "% Processor Time", "_Total");
            _availableMemorySizeCounterMb = CreatePerfomanceCounter("Memory", "Available MBytes");

            // Process counters are keyed by instance name, not PID, and several processes with the
            // same name get #n suffixes. If no name is found, only the two system counters are
            // created.
            var processId = Process.GetCurrentProcess().Id;
			var priocessInstanceName = GetProcessInstanceNameSafe(processId);

			if (!string.IsNullOrWhiteSpace(priocessInstanceName))
			{
				_processMemoryPrivateBytesCounterKb = CreatePerfomanceCounter("Process", "Private Bytes", priocessInstanceName);
				_processMemoryVirtualBytesCounterKb = CreatePerfomanceCounter("Process", "Virtual Bytes", priocessInstanceName);
				_processMemoryWorkingSetCounterKb = CreatePerfomanceCounter("Process", "Working Set", priocessInstanceName);
				_processMemoryPrivateWorkingSetCounterKb = CreatePerfomanceCounter("Process", "Working Set - Private", priocessInstanceName);
			}

            // The app.config value is in seconds. For example, "30" gives a 30000 ms interval. A
            // missing key passes null to double.Parse, which throws.
            var timeOutSeconds = double.Parse(ConfigurationManager.AppSettings["PerfomanceCountersTickTimeoutSeconds"]) * Sec;
            // AutoReset keeps Elapsed firing every interval, and it is raised on a thread-pool
            // thread, not the UI thread.
            _perfomanceCountersTimer = new Timer(timeOutSeconds)
            {
                AutoReset = true
            };
            _perfomanceCountersTimer.Elapsed += PerfomanceCountersTimerTick;
		}

        /// <summary>
        /// Запустить счетчики производительности 
        /// </summary>
        private void LaunchPerfomanceCountersFirstTime()
        {
            // A rate counter such as % Processor Time returns 0 on its first NextValue because it
            // needs two samples. This call primes it, waits one second, then logs a real first
            // reading. Errors are logged rather than propagated, since nothing awaits this task.
            Task.Factory.StartNew(async () =>
            {
                try
                {
                    _cpuUsageCounter?.NextValue();
                    await Task.Delay(Sec);
                    // The handler ignores both arguments, so nulls are passed.
                    PerfomanceCountersTimerTick(null, null);
                }
                catch (Exception exception)
                {
                    _applicationLogger.Error(exception, "Не удалось выполнить первый запуск счетчиков производительности");
                }
            });
        }

		/// <summary>
		/// Обработчик срабатывания таймера планирующенго считывание значений счетчиков производительности и внесения результатов считывания в лог
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="elapsedEventArgs"></param>
		private void PerfomanceCountersTimerTick(object sender, ElapsedEventArgs elapsedEventArgs)
		{
			string logString = string.Empty;

			// Each counter is read only if it exists, so a failed counter simply drops its line
			// from the entry.
			if (_cpuUsageCounter != null)
			{
				// With the ##.00 format, 12.345 prints as 12.35 and 0.5 prints as .50.
				logString += string.Format("Cpu usage: {0:##.00}%\r\n", _cpuUsageCounter.NextValue());
			}
			if (_availableMemorySizeCounterMb != null)
			{
				logString += string.Format("Available Memory: {0:0} Mb\r\n", _availableMemorySizeCounterMb.NextValue());
			}
			if (_processMemoryWorkingSetCounterKb != null)
			{
				// Raw bytes are divided by Kb. For example, 52428800 becomes 51200 Kb.
				logString += string.Format("Application Working Set: {0:0} Kb\r\n", _processMemoryWorkingSetCounterKb.NextValue() / Kb);
			}
			if (_processMemoryPrivateWorkingSetCounterKb != null)
			{
				logString += string.Format("Application Private Working Set: {0:0} Kb\r\n", _processMemoryPrivateWorkingSetCounterKb.NextValue() / Kb);
			}
			if (_processMemoryPrivateBytesCounterKb != null)
			{
				logString += string.Format("Application Private Bytes: {0:0} Kb\r\n", _processMemoryPrivateBytesCounterKb.NextValue() / Kb);
			}
			if (_processMemoryVirtualBytesCounterKb != null)
			{
				logString += string.Format("Application Virtual Bytes: {0:0} Kb", _processMemoryVirtualBytesCounterKb.NextValue() / Kb);
			}

			// The string stays empty only when every counter is null, and then nothing is logged.
			if (!string.IsNullOrWhiteSpace(logString))
			{
				_perfomanceLogger.Info(logString);
			}
		}

		/// <summary>
		/// Инициализировать папку для размещения временных файлов
		/// </summary>
		private void InitializeApplicationTempDataDirectory()
		{
			// The temp folder is removed recursively and recreated on every start, so its contents
			// never survive a restart. An IOException from a locked file inside it propagates out
			// of Initialize.
			TempDataDirectory = Path.Combine(ApplicationLocalDirectory, TempDataFolderName);
			if (Directory.Exists(TempDataDirectory))
			{
				Directory.Delete(TempDataDirectory, true);
			}
			Directory.CreateDirectory(TempDataDirectory);
		}

		/// <summary>
		/// Получить имя процесса для счетчика производительности.
		/// Функция не бросает исключений. В случае ошибки возвращает null.
		/// </summary>
		/// <param name="pid">Идентификатор процесса</param>
		/// <returns>Имя процесса</returns>
		private string GetProcessInstanceNameSafe(int pid)
		{
			// Candidates are instance names containing the process name up to its first dot, such
			// as Name and Name#1. Each candidate's ID Process raw value is compared with pid, and
			// the first match is returned.
			try
			{
                var processCategory = new PerformanceCounterCategory("Process");
                var applicationName = Process.GetCurrentProcess().ProcessName.Split('.').First();
				var instances = processCategory.GetInstanceNames().Where(s => s.Contains(applicationName));

				foreach (string instance in instances)
				{
					// An instance that cannot be read throws InvalidOperationException and is
					// skipped, so the search continues with the rest.
					try
					{
						// The last argument opens the counter read-only. The using block disposes
						// it after each comparison.
						using (var counter = new PerformanceCounter("Process", "ID Process", instance, true))
						{
							var value = (int) counter.RawValue;
							if (value == pid)
							{
								return instance;
							}
						}
					}
					catch (InvalidOperationException)
					{
                        //ignored
					}
				}
				// No candidate matched, so the caller gets null and skips the process counters.
				_errorLogger.Warn("Не удалось найти процесс с данным processId: {0}", pid);
				return null;
			}
			catch (Exception ex)
			{
				// Any other failure, such as the category being unavailable, also yields null
				// after logging.
				_errorLogger.Error(ex, "Ошибка при получении имяни процесса для счетчиков производительности. Pid: {0}", pid);
				return null;
			}
		}

		/// <summary>
		/// Создать счетчик производительности
		/// </summary>
		/// <param name="categoryName">Имя категории</param>
		/// <param name="counterName">Имя счетчика</param>
		/// <param name="instanceName">Имя объекта, по которому создается счетчик</param>
		/// <returns></returns>
		private PerformanceCounter CreatePerfomanceCounter(string categoryName, string counterName, string instanceName = null)
		{
			// Returns null when the counter is not registered in the category. If the category
			// itself is missing, CounterExists throws, and that exception is logged here before
			// returning null.
			try
			{
				return !PerformanceCounterCategory.CounterExists(counterName, categoryName) 
					? null 
					: instanceName == null 
						? new PerformanceCounter(categoryName, counterName) 
						: new PerformanceCounter(categoryName, counterName, instanceName);
			}
			catch (Exception ex)
			{
				_errorLogger.Error(ex, "Ошибка при создании счетчика. Категория:{0} Имя счетчика: {1} Объект: {2}", categoryName, counterName, instanceName ?? "нет");
				return null;
			}
		}
		#endregion

        #region Public Methods

        /// <summary>
        /// The flag change is made only in memory. It is persisted by the next SaveUserSettings,
        /// after which subscribers are notified.
        /// </summary>
        public void ResetAllToolTips()
        {
            UserApplicationSettings.NeedShowDeviceModeToolTip = true;
            RaiseAllToolTipsReset();
        }

		#endregion

		#region Protected Methods

		protected virtual void RaiseAllToolTipsReset()
		{
			// Copying the delegate to a local first means the null check and the invocation use
			// the same value.
			var handler = AllToolTipsReset;
			handler?.Invoke(this, EventArgs.Empty);
		}

		#endregion

		#region Private Methods

		private string LoadLicenseAgreement()
        {
            // The culture's country code selects the file. For example, a code XX reads
            // License\EULA-XX.txt from the current directory, and ReadAllText throws if it is
            // absent.
            var countryCode = LocalizationHelper.GetCultureCountryString(UserApplicationSettings.SelectedCultureString);
            var eulaFileName = $"EULA-{countryCode}.txt";
            var filePath = Path.Combine(EulaFolderName, eulaFileName);
            return File.ReadAllText(filePath);
        }

        #endregion
    }
}
