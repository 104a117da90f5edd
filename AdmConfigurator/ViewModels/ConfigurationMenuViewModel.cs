/*
 * Drives the configuration menu: it opens a configuration from a .txt or .admcfg file, saves the
 * edited configuration to a file, reads it from the device, and writes it back with verification.
 * It also runs the reset, factory reset and storage erase commands. Other view models are
 * coordinated through MvvmLight Messenger tokens: this class broadcasts loading, saving and write
 * results, and listens for settings, reset and authorization requests. NeedToApplyConfiguration is
 * a dirty flag: the configuration service's ConfigurationChangedByUser event raises it, and a read
 * or a write attempt clears it. Long device operations stop the UI update timer first, and only
 * the write path starts it again.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using AdmConfigurator.Controls.DeviceVisibility;
using AdmConfigurator.Models;
using AdmConfigurator.Models.Application;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.ServerSettings;
using AdmConfigurator.Models.Configuration.ServerSettings.HostSettings;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.Models.Logging;
using AdmConfigurator.MVVM;
using AdmConfigurator.MVVM.Dialogs;
using AdmConfigurator.ViewModels.Timers;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Win32;
using MahApps.Metro.Controls.Dialogs;
using NLog;
using LogManager = NLog.LogManager;
using Resources = Peldevio.Localization.Properties.Resources;

namespace AdmConfigurator.ViewModels
{
	/// <summary>
	/// Menu view model whose commands delegate to private async void handlers; each handler shows
	/// its own dialogs and logs its own errors.
	/// </summary>
	internal class ConfigurationMenuViewModel : ViewModelBase
	{
		#region Public Properties

		/// <summary>
		/// Dirty flag bound by the view. The setter returns early on an unchanged value, so
		/// PropertyChanged is raised only on a real change.
		/// </summary>
		public bool NeedToApplyConfiguration
		{
			get { return _needToApplyConfiguration; }

			set
			{
				if (value == _needToApplyConfiguration)
				{
					return;
				}

				_needToApplyConfiguration = value;

				RaisePropertyChanged("NeedToApplyConfiguration");
			}
		}

		/// <summary>
		/// Path of the configuration file last opened or saved. WriteConfigToDeviceFromFile reloads
		/// from this path, and asks the user for a file when the path is empty or whitespace.
		/// </summary>
		public string ConfigurationFilePath
		{
			get { return _configurationFilePath; }

			set
			{
				if (value == _configurationFilePath)
				{
					return;
				}

				_configurationFilePath = value;

				RaisePropertyChanged("ConfigurationFilePath");
			}
		}

		/// <summary>
		/// Each command is created on first access through the ?? assignment and then cached in its
		/// backing field, so bindings keep getting the same instance.
		/// </summary>
		public ICommand OpenConfigurationFileCommand { get { return _openConfigurationFileCommand ?? (_openConfigurationFileCommand = new RelayCommand(o => OpenConfigurationFile(), null)); } }

		public ICommand SaveConfigurationCommand { get { return _saveConfigurationCommand ?? (_saveConfigurationCommand = new RelayCommand(o => SaveConfiguration(), null)); } }

		public ICommand ReadConfigFromDeviceCommand { get { return _readConfigFromDeviceCommand ?? (_readConfigFromDeviceCommand = new RelayCommand(o => ReadConfigFromDevice(), null)); } }

		public ICommand WriteConfigToDeviceCommand { get { return _writeConfigToDeviceCommand ?? (_writeConfigToDeviceCommand = new RelayCommand(o => WriteConfigToDevice(), null)); } }

		/// <summary>
		/// Reloads the file at ConfigurationFilePath before writing, so edits made since that load
		/// are replaced by the file contents.
		/// </summary>
		public ICommand WriteConfigToDeviceFromFileCommand { get { return _writeConfigToDeviceFromFileCommand ?? (_writeConfigToDeviceFromFileCommand = new RelayCommand(o => WriteConfigToDeviceFromFile(), null)); } }

		public ICommand FactoryResetCommand { get { return _factoryResetComand ?? (_factoryResetComand = new RelayCommand(o => FactoryReset(), null)); } }

		public ICommand EraseStorageCommand { get { return _eraseStorageCommand ?? (_eraseStorageCommand = new RelayCommand(o => EraseStorage(), null)); } }

		public ICommand ResetDeviceCommand { get { return _resetDeviceCommand ?? (_resetDeviceCommand = new RelayCommand(o => ResetDevice(), null)); } }

		#endregion

		#region Private Constants

		/// <summary>
		/// Captions and messages are read from localization resources once, when the type is
		/// initialized.
		/// </summary>
		private static readonly string ResetDialogCaption = Resources.ConfigurationMenu_ResetDialog_Title;
		private static readonly string FactoryResetDialogCaption = Resources.ConfigurationMenu_FactoryResetDialog_Title;
		private static readonly string ResetProgressDialogMessage = Resources.ConfigurationMenu_ResetProgressDialog_Text;

		private static readonly string ErrorHeader = Resources.ConfigurationMenu_ErrorDialog_Title;
		private static readonly string OpenConfigurationErrorMessage = Resources.ConfigurationMenu_OpenConfigurationError_Message;
		private static readonly string SaveConfigurationErrorMessage = Resources.ConfigurationMenu_SaveConfigurationError_Message;
		private static readonly string ReadConfigurationErrorMessage = Resources.ConfigurationMenu_ReadConfigurationError_Message;
		private static readonly string WriteConfigurationErrorMessage = Resources.ConfigurationMenu_WriteConfigurationError_Message;

		/// <summary>
		/// Delay in milliseconds before the disconnect request sent after a reset, factory reset or
		/// erase on Bluetooth devices.
		/// </summary>
		private const int BluetoothDeviceRequestDisconnectTimeoutMillliseconds = 5000;

		/// <summary>
		/// Minutes inserted into the storage erase progress message; ShowEraseStorageProgressDialog
		/// picks one of these by device type.
		/// </summary>
		private const double EstimatedAdm100_300_600_WaitTimeMinutes = 1.5;
		private const double EstimatedAdm700ErasingWaitTimeMinutes = 10;

		/// <summary>
		/// Shared text for the error logger and the configuration logger when writing or verifying
		/// throws.
		/// </summary>
		private const string ConfigurationWriteErrorMessageText = "Ошибка при записи или проверке конфигурации";
		#endregion

		#region Constructor

		/// <summary>
		/// The feature map is fetched once here, so every later feature check uses this snapshot.
		/// The registrations that pass true also receive messages whose payload derives from the
		/// registered type, for example an IConfiguration implementation. The registrations for
		/// object, string and bool payloads match the exact type only.
		/// </summary>
		public ConfigurationMenuViewModel(IMetroDialogManager metroDialogManager,
			IDeviceService deviceService,
			IConfigurationService configurationService,
			IUserInterfaceTimer uiUpdateTimer,
			IConditionalVisibilityService conditionalVisibilityService,
			ILogService logService)
		{
			_metroDialogManager = metroDialogManager;
			_deviceService = deviceService;
			_featureMap = _deviceService.GetFeatureMap();
			_logService = logService;

			_configurationService = configurationService;
			_configurationService.ConfigurationChangedByUser += OnConfigurationChangedByUser;

			_uiUpdateTimer = uiUpdateTimer;

			_conditionalVisibilityService = conditionalVisibilityService;

			NeedToApplyConfiguration = false;

			_userIsRemoteDeviceAutoPollEnabled = false;

			// Settings loading and saving round-trip the last used configuration directory, which
			// serves as the initial folder of the file dialogs.
			Messenger.Default.Register<IUserApplicationSettings>(this, "UserApplicationSettingsLoading", true, OnUserApplicationSettingsLoading);
			Messenger.Default.Register<IUserApplicationSettings>(this, "UserApplicationSettingsSaving", true, OnUserApplicationSettingsSaving);
			// This instance also sends this token in LoadConfigurationToApplication, so its own
			// reads clear the dirty flag through this registration.
			Messenger.Default.Register<IConfiguration>(this, "ConfigurationReadAndLoaded", true, configuration => ResetNeedApplyConfigurationFlag());
			Messenger.Default.Register<object>(this, "ResetDeviceRequest", o => OnResetDeviceRequest());
			Messenger.Default.Register<string>(this, "ResetProgressDialogRequest", OnResetProgressDialogRequest);
			// A read triggered after authorization also requests the MC60 module version (when
			// supported) and updates authorization-based visibility.
			Messenger.Default.Register<object>(this, "ReadConfigurationAfterSuccessfullAuthorization", o => ReadConfigFromDevice(needReadConfigurationAfterSuccessfullAuthorization: true));
			Messenger.Default.Register<bool>(this, "RemoteDeviceAutoPollEnabledSettingChanged", OnRemoteDeviceAutoPollEnabledSettingChanged);
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Detaches from the service event; otherwise the service's delegate would keep this view
		/// model reachable.
		/// </summary>
		public override void CleanUp()
		{
			base.CleanUp();

			if (_configurationService != null)
			{
				_configurationService.ConfigurationChangedByUser -= OnConfigurationChangedByUser;
			}
		}

		#endregion

		#region EventHandlers

		void OnConfigurationChangedByUser(object sender, EventArgs eventArgs)
		{
			NeedToApplyConfiguration = true;
		}

		private void OnUserApplicationSettingsLoading(IUserApplicationSettings settings)
		{
			_configurationFileDirectory = settings.ConfigurationDirectoryPath;
		}

		private void OnUserApplicationSettingsSaving(IUserApplicationSettings settings)
		{
			settings.ConfigurationDirectoryPath = _configurationFileDirectory;
		}

		/// <summary>
		/// Unlike ResetDevice, this message-driven reset asks for no confirmation. It stops the
		/// timer before resetting.
		/// </summary>
		private async void OnResetDeviceRequest()
		{
			_uiUpdateTimer.Stop();
			await ResetDeviceInternal();
		}

		/// <summary>
		/// Maps the text of a device command that requires a reboot to the matching progress
		/// dialog. ERASE EEPROM and ERASE FLASH always show their dialog. RESET and RELOAD do
		/// something only when the device has the FullReload feature; otherwise they are ignored.
		/// Any other text throws NotSupportedException.
		/// </summary>
		private async void OnResetProgressDialogRequest(string needResetCommandText)
		{
			if (needResetCommandText == null)
			{
				throw new ArgumentNullException("needResetCommandText");
			}

			switch (needResetCommandText)
			{
				case "ERASE EEPROM":
				{
					if (_featureMap.HasFeature(FeatureType.Bluetooth))
					{
						RunRequestDeviceDisconnectTask();
					}

					await ShowFactoryResetProgressDialog();
				}
					break;

				case "ERASE FLASH":
				{
					if (_featureMap.HasFeature(FeatureType.Bluetooth))
					{
						RunRequestDeviceDisconnectTask();
					}

					await ShowEraseStorageProgressDialog();
				}
					break;

				case "RESET":
				case "RELOAD":
				{
					if (_featureMap.HasFeature(FeatureType.FullReload))
					{
						if (_featureMap.HasFeature(FeatureType.Bluetooth))
						{
							RunRequestDeviceDisconnectTask();
						}

						await ShowResetProgressDialog();
					}
				}
					break;

				default:
					throw new NotSupportedException(string.Format("Неизвестный тип команды, требущей перезагрузки: {0}", needResetCommandText));
			}
		}

		/// <summary>
		/// Called for ConfigurationReadAndLoaded messages and in the finally block of a device
		/// write.
		/// </summary>
		private void ResetNeedApplyConfigurationFlag()
		{
			NeedToApplyConfiguration = false;
		}

		#endregion

		#region Private Members

		private bool _needToApplyConfiguration;
		private string _configurationFilePath;

		private ICommand _openConfigurationFileCommand;
		private ICommand _saveConfigurationCommand;
		private ICommand _readConfigFromDeviceCommand;
		private ICommand _writeConfigToDeviceCommand;
		private ICommand _writeConfigToDeviceFromFileCommand;
		private ICommand _factoryResetComand;
		private ICommand _eraseStorageCommand;
		private ICommand _resetDeviceCommand;

		private readonly IMetroDialogManager _metroDialogManager;
		private readonly IDeviceService _deviceService;
		private readonly IConfigurationService _configurationService;
		private readonly IUserInterfaceTimer _uiUpdateTimer;
		private readonly IFeatureMap _featureMap;
		/// <summary>
		/// Initial folder for the open and save dialogs; it is updated from each chosen file and
		/// persisted through the settings messages.
		/// </summary>
		private string _configurationFileDirectory;
		private bool _isConfigurationVerificationEnabled;
		/// <summary>
		/// Set by OpenConfigurationFileInternal only after a successful load.
		/// WriteConfigToDeviceFromFile checks it to decide whether to continue.
		/// </summary>
		private bool _isConfigurationFileLoaded;
		private readonly IConditionalVisibilityService _conditionalVisibilityService;
		private readonly ILogService _logService;
		/// <summary>
		/// Latest value from RemoteDeviceAutoPollEnabledSettingChanged; it decides whether the
		/// timer restarts after writing to a remote device.
		/// </summary>
		bool _userIsRemoteDeviceAutoPollEnabled;

		/// <summary>
		/// Two named NLog loggers: one for the configuration write trace and one for errors.
		/// </summary>
		private readonly ILogger _configurationLogger = LogManager.GetLogger("ConfigurationLogger");
		private readonly Logger _errorLogger = LogManager.GetLogger("ErrorLogger");

		/// <summary>
		/// Baseline protocol and functioning mode used to detect changes that the device-reset
		/// warnings must mention. They are taken from the device configuration before a write and
		/// updated after the warnings.
		/// </summary>
		private AdmProtocol _previousProtocolSettings;
		private DeviceFunctioningMode _previousDeviceFunctioningMode;
		#endregion

		#region Private Methods

		/// <summary>
		/// Asks for confirmation; only an affirmative answer stops the timer and resets.
		/// </summary>
		private async void ResetDevice()
		{
			var resetConfirmationResult = await _metroDialogManager.ShowMessageDialogAsync(ResetDialogCaption, Resources.ConfigurationMenu_ResetConfirmation_Text,
				MessageBoxButton.YesNo);
			if (resetConfirmationResult == MessageDialogResult.Affirmative)
			{
				_uiUpdateTimer.Stop();
				await ResetDeviceInternal();
			}
		}

		/// <summary>
		/// Shows the reset progress dialog only when ResetAsync reports success; a false result
		/// shows an error dialog. Exceptions are logged without a dialog. The timer is not
		/// restarted here.
		/// </summary>
		private async Task ResetDeviceInternal()
		{
			try
			{
				bool resetResult = await _deviceService.ResetAsync();
				if (resetResult)
				{
					if (_featureMap.HasFeature(FeatureType.Bluetooth))
					{
						RunRequestDeviceDisconnectTask();
					}

					await ShowResetProgressDialog();
				}
				else
				{
					await _metroDialogManager.ShowMessageDialogAsync(ResetDialogCaption, Resources.ConfigurationMenu_ResetError_Message, MessageBoxButton.OK);
				}
			}
			catch (Exception exception)
			{
				_errorLogger.Error(exception, "Ошибка при перезагрузке устройства");
			}
		}

		/// <summary>
		/// Same flow as ResetDevice, but uses FactoryResetAsync and the factory reset dialogs,
		/// without a try/catch around the device call. The timer stays stopped.
		/// </summary>
		private async void FactoryReset()
		{
			var resetConfirmationResult = await _metroDialogManager.ShowMessageDialogAsync(Resources.ConfigurationMenu_FactoryResetDialog_Title,
				Resources.ConfigurationMenu_FactoryResetConfirmation_Text, MessageBoxButton.YesNo);
			if (resetConfirmationResult == MessageDialogResult.Affirmative)
			{
				_uiUpdateTimer.Stop();

				bool resetResult = await _deviceService.FactoryResetAsync();
				if (resetResult)
				{
					if (_featureMap.HasFeature(FeatureType.Bluetooth))
					{
						RunRequestDeviceDisconnectTask();
					}

					await ShowFactoryResetProgressDialog();
				}
				else
				{
					await _metroDialogManager.ShowMessageDialogAsync(FactoryResetDialogCaption, Resources.ConfigurationMenu_FactoryResetError_Message, MessageBoxButton.OK);
				}
			}
		}

		/// <summary>
		/// Same confirm, stop-timer and progress pattern as FactoryReset, using EraseStorageAsync;
		/// the progress text carries a per-device wait estimate.
		/// </summary>
		private async void EraseStorage()
		{
			var resetConfirmationResult = await _metroDialogManager.ShowMessageDialogAsync(Resources.ConfigurationMenu_EraseStorage_DialogTitle,
				Resources.ConfigurationMenu_EraseStorage_ConfirmationDialog_Message, MessageBoxButton.YesNo);
			if (resetConfirmationResult == MessageDialogResult.Affirmative)
			{
				_uiUpdateTimer.Stop();

				bool eraseResult = await _deviceService.EraseStorageAsync();
				if (eraseResult)
				{
					if (_featureMap.HasFeature(FeatureType.Bluetooth))
					{
						RunRequestDeviceDisconnectTask();
					}

					await ShowEraseStorageProgressDialog();
				}
				else
				{
					await _metroDialogManager.ShowMessageDialogAsync(Resources.ConfigurationMenu_EraseStorage_DialogTitle, Resources.ConfigurationMenu_EraseStorage_FailMessage, MessageBoxButton.OK);
				}
			}
		}

		private async void OpenConfigurationFile()
		{
			await OpenConfigurationFileInternal();
		}

		/// <summary>
		/// A null dialog result means the user cancelled, and nothing happens.
		/// ConfigurationSavingToFile is sent before SaveUIConfigurationToCurrent. Messenger
		/// delivers synchronously, so its handlers run before the UI state is copied into the
		/// current configuration that is then saved.
		/// </summary>
		private async void SaveConfiguration()
		{
			bool isErrorOccurred = false;

			try
			{
				var saveFileDialog =
					_metroDialogManager.ShowSaveFileDialog(ApplicationGlobalSettings.SaveConfigurationFileFilter, _configurationFileDirectory, "AdmConfiguration.txt");
				if (saveFileDialog != null)
				{
					string configurationFilePath = saveFileDialog.FileName;
					_configurationFileDirectory = Path.GetDirectoryName(configurationFilePath);
					ConfigurationFilePath = configurationFilePath;

					Messenger.Default.Send<object>(null, "ConfigurationSavingToFile");
					_configurationService.SaveUIConfigurationToCurrent();
					await _configurationService.SaveConfigurationAsync(configurationFilePath);
				}
			}
			catch (Exception exception)
			{
				isErrorOccurred = true;
				_errorLogger.Error(exception, "Ошибка при сохранении конфигурации в файл");
			}

			// The error dialog is shown after the catch block, using the flag that the catch sets.
			if (isErrorOccurred)
			{
				await _metroDialogManager.ShowMessageDialogAsync(ErrorHeader, SaveConfigurationErrorMessage, MessageBoxButton.OK);
			}
		}

		/// <summary>
		/// Reads with a progress dialog. On success it broadcasts the result and then calls
		/// SetLoadingFinishedFlag, in that order. The MC60 version request runs after an
		/// authorization-triggered read even if the read failed, and before the dialog closes. The
		/// visibility update happens only on success.
		/// </summary>
		private async void ReadConfigFromDevice(bool needReadConfigurationAfterSuccessfullAuthorization = false)
		{
			var progressDialog = await _metroDialogManager.ShowProgressDialogAsync(Resources.ConfigurationMenu_ReadConfiguration_DialogHeader, Resources.ConfigurationMenu_ReadConfigurationProgress_Text);
			bool isErrorOccurred = false;
			try
			{
				var progressReporter = _metroDialogManager.CreateProgressReporter(progressDialog);
				await _configurationService.ReadConfigurationAsync(progressReporter);

				LoadConfigurationToApplication();
				_configurationService.SetLoadingFinishedFlag();
			}
			catch (Exception exception)
			{
				isErrorOccurred = true;
				_errorLogger.Error(exception);
			}

			if (needReadConfigurationAfterSuccessfullAuthorization && _featureMap.HasFeature(FeatureType.MC60_ModuleVersionRequestSupport))
			{
				await _deviceService.GetMC60ModuleVersion();
			}

			await progressDialog.CloseSafeAsync();

			if (isErrorOccurred)
			{
				await _metroDialogManager.ShowMessageDialogAsync(ErrorHeader, ReadConfigurationErrorMessage, MessageBoxButton.OK);
			}
			else
			{
				if (needReadConfigurationAfterSuccessfullAuthorization)
				{
					_conditionalVisibilityService.UpdateVisibilityStrategy(_featureMap, true, VisibilityConditionType.Authorization);
				}
			}
		}

		private async void WriteConfigToDevice()
		{
			await WriteConfigToDeviceInternal();
		}

		/// <summary>
		/// Stops when the file was not loaded: cancelled dialog, rejected file name or load
		/// exception.
		/// </summary>
		private async void WriteConfigToDeviceFromFile()
		{
			await OpenConfigurationFileInternal(ConfigurationFilePath);
			if (!_isConfigurationFileLoaded)
			{
				return;
			}

			await WriteConfigToDeviceInternal();
		}

		/// <summary>
		/// The loaded flag is cleared first, so every early exit leaves it false. A cancelled file
		/// dialog returns from inside the try without an error dialog. A rejected name or an
		/// unknown extension shows a format message instead of loading. That message is built as
		/// "{0} *{1}.": the resource text, an asterisk, the service's extension and a period.
		/// Exceptions from the load are logged and shown through ProcessOpenConfigurationFileError.
		/// </summary>
		private async Task OpenConfigurationFileInternal(string configurationFilePath = null)
		{
			bool isErrorOccurred = false;
			_isConfigurationFileLoaded = false;
			try
			{
				if (string.IsNullOrWhiteSpace(configurationFilePath))
				{
					bool isCancelled;
					configurationFilePath = AskUserForConfigurationFile(out isCancelled);
					if (isCancelled)
					{
						return;
					}
				}

				AdmConfigurationExtensions extension;
				bool isValidFileName = _configurationService.ValidateConfigurationFileName(configurationFilePath, out extension);
				if ((extension == default(AdmConfigurationExtensions)) || (!isValidFileName))
				{
					string message = string.Format("{0} *{1}.",
						Resources.ConfigurationMenu_IncorrectFileFormatError_Message, _configurationService.ConfigurationFileExtension);
					await _metroDialogManager.ShowMessageDialogAsync(
						Resources.ConfigurationMenu_ErrorDialog_Title,	message,
						MessageBoxButton.OK);
				}
				else
				{
					// The .txt path loads into DeviceConfigurationFromFile, and the .admcfg path
					// into CurrentConfiguration; see the two loader methods.
					if (extension == AdmConfigurationExtensions.TxtExtension)
					{
						await LoadConfigurationFromFileForTxt(configurationFilePath);
						_isConfigurationFileLoaded = true;
					}
					else
					{
						if (extension == AdmConfigurationExtensions.AdmcfgExtension)
						{
							await LoadConfigurationFromFileForAdmcfg(configurationFilePath);
							_isConfigurationFileLoaded = true;
						}
					}
				}
			}
			catch (Exception exception)
			{
				isErrorOccurred = true;
				_errorLogger.Error(exception, OpenConfigurationErrorMessage);
			}

			if (isErrorOccurred)
			{
				await ProcessOpenConfigurationFileError();
			}
		}

		/// <summary>
		/// Prepares, validates, warns, writes, verifies and broadcasts. First it snapshots the
		/// device's protocol and mode as a baseline. It then sends ConfigurationSaving so that
		/// listeners can update the current configuration, and diffs the result against the
		/// baseline. When DeviceConfiguration is null, the baseline keeps the values stored after
		/// the previous write. Example: if the device has protocol A and mode M and the user picks
		/// protocol B, the diff is ProtocolDiff.
		/// </summary>
		private async Task WriteConfigToDeviceInternal()
		{
			IConfiguration admConfiguration = null;
			bool isErrorOccurred = false;

			try
			{
				admConfiguration = _configurationService.CurrentConfiguration;
				if (admConfiguration != null)
				{
					if (_configurationService.DeviceConfiguration != null)
					{
						var deviceConfiguration = _configurationService.DeviceConfiguration;
						_previousProtocolSettings = deviceConfiguration.ServerSettingsList[0].ProtocolSettings.Protocol;
						_previousDeviceFunctioningMode = deviceConfiguration.DeviceFunctioningMode;
					}

					Messenger.Default.Send(admConfiguration, "ConfigurationSaving");
				}
				else
				{
					_errorLogger.Error("Prepare config for writing to device fail. Configuration is null");
					isErrorOccurred = true;
				}
			}
			catch (Exception exception)
			{
				_errorLogger.Error(exception, "Prepare config for writing to device fail. Error occurred");
				isErrorOccurred = true;
			}

			// Only the first server entry's protocol is compared, so ServerSettingsList must
			// contain at least one entry.
			ConfigurationDiff deviceConfigurationChanges = ConfigurationDiff.None;
			if (admConfiguration != null)
			{
				if (_configurationService.CurrentConfiguration.ServerSettingsList[0].ProtocolSettings.Protocol != _previousProtocolSettings &&
					_configurationService.CurrentConfiguration.DeviceFunctioningMode != _previousDeviceFunctioningMode)
				{
					deviceConfigurationChanges = ConfigurationDiff.ProtocolAndDmodeDiff;
				}
				else if (_configurationService.CurrentConfiguration.ServerSettingsList[0].ProtocolSettings.Protocol != _previousProtocolSettings)
				{
					deviceConfigurationChanges = ConfigurationDiff.ProtocolDiff;
				}
				else if (_configurationService.CurrentConfiguration.DeviceFunctioningMode != _previousDeviceFunctioningMode)
				{
					deviceConfigurationChanges = ConfigurationDiff.DmodeDiff;
				}
			}

			// With ProtocolChangedWarning, protocol changes get their own dialog and the protocol
			// baseline moves to the value about to be written. Without it, a combined change is
			// downgraded to DmodeDiff, so the mode warning below still fires and the broadcast
			// diff reports only the mode.
			if (_featureMap.HasFeature(FeatureType.ProtocolChangedWarning))
			{
				if (admConfiguration != null)
				{
					if (deviceConfigurationChanges == ConfigurationDiff.ProtocolDiff)
					{
						await _metroDialogManager.ShowMessageDialogAsync(Resources.Settings_Device_General_ProtocolChange_ResetNotification_DialogTitle,
							Resources.Settings_Device_General_ProtocolChange_ResetNotification_DialogMessage, MessageBoxButton.OK);
					}
					else if (deviceConfigurationChanges == ConfigurationDiff.ProtocolAndDmodeDiff)
					{
						await _metroDialogManager.ShowMessageDialogAsync(Resources.Settings_Device_General_ProtocolChange_ResetNotification_DialogTitle,
							Resources.Settings_Device_General_DeviceMode_And_Protocol_ResetNotification_DialogTitle, MessageBoxButton.OK);
					}

					_previousProtocolSettings = admConfiguration.ServerSettingsList[0].ProtocolSettings.Protocol;
				}
			}
			else if (deviceConfigurationChanges == ConfigurationDiff.ProtocolAndDmodeDiff)
			{
				deviceConfigurationChanges = ConfigurationDiff.DmodeDiff;
			}

			// The mode dialog appears only for DmodeDiff. A combined diff that was already
			// announced above stays ProtocolAndDmodeDiff and gets no second dialog.
			if ((_featureMap.HasFeature(FeatureType.DeviceModeConfiguration)) && (admConfiguration != null))
			{
				if (deviceConfigurationChanges == ConfigurationDiff.DmodeDiff)
				{
					await _metroDialogManager.ShowMessageDialogAsync(Resources.Settings_Device_General_DeviceMode_ResetNotification_DialogTitle,
						Resources.Settings_Device_General_DeviceMode_ResetNotification_DialogMessage, MessageBoxButton.OK);
				}

				_previousDeviceFunctioningMode = admConfiguration.DeviceFunctioningMode;
			}

			// Checks run in order: a preparation error, then all servers blank, then duplicate
			// servers. The last two send the user to the server configuration page. The warnings
			// above were already shown by this point.
			if (isErrorOccurred)
			{
				await _metroDialogManager.ShowMessageDialogAsync(Resources.ConfigurationMenu_WriteConfiguration_DialogHeader,
					Resources.ConfigurationMenu_WriteConfiguration_Prepare_ErrorMessage, MessageBoxButton.OK);
			}
			else if (CheckAllTelematicServersAreDisabled(admConfiguration))
			{
				await _metroDialogManager.ShowMessageDialogAsync(Resources.ConfigurationMenu_WriteConfiguration_DialogHeader,
					Resources.ConfigurationMenu_WriteConfiguration_NoServerConfigured_ErrorMessage, MessageBoxButton.OK);
				Messenger.Default.Send<object>(null, "NavigateToServerConfiguration");
			}
			else if (CheckAllTelematicServersAreEqual(admConfiguration))
			{
				await _metroDialogManager.ShowMessageDialogAsync(Resources.ConfigurationMenu_WriteConfiguration_DialogHeader,
					Resources.ConfigurationMenu_WriteConfiguration_EqualServers_ErrorMessage, MessageBoxButton.OK);
				Messenger.Default.Send<object>(null, "NavigateToServerConfiguration");
			}
			else
			{
				string configurationIMEI = null;
				ProgressDialogController progressDialog = null;
				string[] verifyFailedSettings = null;
				bool isConfigurationWritingSucceeded = false;
				try
				{
					// Отключение всех таймеров для минимизации количества потоков, влияющих на время записи конфигурации
					_uiUpdateTimer.Stop();

					// Включение записи лога еще до определения IMEI устройства в связи с тем, что определение IMEI устройства может
					// привести к новому соединению с устройством, а также для обработки событий активации лога при записи IMEI
					_logService.EnableConfigurationTraceLogging();
					// A missing IMEI is logged as "<null>" so the start entry is written anyway.
					configurationIMEI = "IMEI: " + (_deviceService.ImeiString ?? "<null>");
					_configurationLogger.Info("Запись конфигурации {0}: запуск. Проверка: включена", configurationIMEI);

					progressDialog = await _metroDialogManager.ShowProgressDialogAsync(Resources.ConfigurationMenu_WriteConfiguration_DialogHeader,
										Resources.ConfigurationMenu_WriteConfigurationProgress_Text);
					try
					{
						var progressReporter =
							_metroDialogManager.CreateProgressReporter(progressDialog);

						// Verification runs only when the write reports success. Its result is a
						// list of setting names, each logged as a warning.
						isConfigurationWritingSucceeded = await _configurationService.WriteConfigurationAsync(progressReporter);

						_configurationLogger.Info("Запись конфигурации: {0}.",
							isConfigurationWritingSucceeded ? "выполнена" : "не выполнена");

						if (isConfigurationWritingSucceeded)
						{
                            // Задержка для исключения ошибки верификации настроек, записанных в ТГЛ408 и ТГЛ410 (когда мы пишем настройки секции Device,
                            // то настройки в рестартаполе записываются моментально, а настройки в рантайме - только через секунду после записи).
							await Task.Delay(500);

							_configurationLogger.Info("Проверка: запуск...");
							verifyFailedSettings = await _configurationService.VerifyWrittenConfiguration(progressReporter);
							_configurationLogger.Info("Проверка: окончена. Ошибок: {0}.", verifyFailedSettings.Length);
							if (verifyFailedSettings.Length > 0)
							{
								foreach (var verifyFailedSetting in verifyFailedSettings)
								{
									_configurationLogger.Warn("Проверка: ошибка записи: {0}.", verifyFailedSetting);
								}
							}
						}

						// Called after every write that did not throw, whether it succeeded or
						// not.
						_configurationService.LoadLastWrittenConfiguration();

						progressReporter = null;
					}
					catch (Exception exception)
					{
						isErrorOccurred = true;

						_errorLogger.Error(exception, ConfigurationWriteErrorMessageText);
						_configurationLogger.Error(exception, ConfigurationWriteErrorMessageText);
					}
					finally
					{
						_configurationLogger.Info("Окончание логгирования записи/проверки конфигурации {0}.", configurationIMEI);
					}

					// The dialog is closed only after the trace's closing entry has been logged.
					await progressDialog.CloseSafeAsync();

					{
						// An exception or a false write result shows the generic error.
						// Verification mismatches do not count as failure: they are listed, and
						// the write is still broadcast with its diff and reloaded into the
						// application.
						if (isErrorOccurred || !isConfigurationWritingSucceeded)
						{
							await _metroDialogManager.ShowMessageDialogAsync(ErrorHeader, WriteConfigurationErrorMessage,
								MessageBoxButton.OK);
						}
						else
						{
							if ((verifyFailedSettings != null) && (verifyFailedSettings.Length > 0))
							{
								await ShowVerifyFailedMessage(verifyFailedSettings);
							}

							Tuple<IConfiguration, ConfigurationDiff> changesData = new Tuple<IConfiguration, ConfigurationDiff>(admConfiguration,
								deviceConfigurationChanges);

							Messenger.Default.Send(changesData, "ConfigurationIsWrittenToDevice");
							LoadConfigurationToApplication();
						}
					}
				}
				finally
				{
					// Runs for every write attempt that passed validation. It clears the loading
					// and dirty flags and stops trace logging. The timer restarts for local
					// devices, and for remote ones only when auto-poll is enabled: a remote device
					// with auto-poll off keeps the timer stopped.
					_configurationService.SetLoadingFinishedFlag();
					ResetNeedApplyConfigurationFlag();

					_logService.DisableConfigurationTraceLogging();

					if (!_deviceService.IsRemoteConfiguration || _userIsRemoteDeviceAutoPollEnabled)
					{
						_uiUpdateTimer.Start();
					}
				}
			}
		}

		/// <summary>
		/// Builds one message: a header line, then a "\t- name" line per setting, each ending in
		/// CRLF. For example, ["A","B"] gives "Header\r\n\t- A\r\n\t- B\r\n".
		/// </summary>
		private async Task ShowVerifyFailedMessage(string[] verifyFailedSettings)
		{
			var headerText = string.Format("{0}\r\n", Resources.ConfigurationMenu_VerificationResult_Message);
			var result =
				verifyFailedSettings.Aggregate(headerText,
					(current, verifyFailedSetting) => (current + string.Format("\t- {0}\r\n", verifyFailedSetting)));
			await _metroDialogManager.ShowMessageDialogAsync(Resources.ConfigurationMenu_VerificationResult_DialogHeader, result, MessageBoxButton.OK);
		}

		/// <summary>
		/// A null dialog means cancellation; the returned path is then null.
		/// </summary>
		private string AskUserForConfigurationFile(out bool isCancelled)
		{
			OpenFileDialog loadDialog = _metroDialogManager.ShowOpenFileDialog(
				ApplicationGlobalSettings.LoadConfigurationFileFilter,
				_configurationFileDirectory);
			isCancelled = loadDialog == null;
			return isCancelled ? null : loadDialog.FileName;
		}

		/// <summary>
		/// Sends three tokens in a fixed order for the configuration now in the service.
		/// ConfigurationReadAndLoaded also reaches this instance and clears the dirty flag.
		/// </summary>
		private void LoadConfigurationToApplication()
		{
			var admConfiguration = _configurationService.CurrentConfiguration;

			Messenger.Default.Send(admConfiguration, "ConfigurationLoading");
			Messenger.Default.Send(admConfiguration, "ConfigurationReadAndLoaded");
			Messenger.Default.Send<object>(null, "ConfigurationHadReadFromDevice");
		}

		/// <summary>
		/// Records the path and directory before loading, so they are updated even when the load
		/// then throws. Three tokens are then broadcast in order.
		/// </summary>
		private async Task LoadConfigurationFromFileForAdmcfg(string configurationFilePath)
		{
			ConfigurationFilePath = configurationFilePath;
			_configurationFileDirectory = Path.GetDirectoryName(configurationFilePath);

			await _configurationService.LoadAdmcfgConfigurationFileAsync(configurationFilePath);

			var admConfiguration = _configurationService.CurrentConfiguration;

			Messenger.Default.Send(admConfiguration, "ConfigurationLoadingFromFile");
			Messenger.Default.Send(admConfiguration, "ConfigurationLoading");
			Messenger.Default.Send(admConfiguration, "ConfigurationLoadedFromFile");
		}

		/// <summary>
		/// Same sequence as the .admcfg loader, but the broadcast payload is
		/// DeviceConfigurationFromFile rather than CurrentConfiguration.
		/// </summary>
		private async Task LoadConfigurationFromFileForTxt(string configurationFilePath)
		{
			ConfigurationFilePath = configurationFilePath;
			_configurationFileDirectory = Path.GetDirectoryName(configurationFilePath);

			await _configurationService.LoadTxtConfigurationFileAsync(configurationFilePath);

			IConfiguration admConfiguration = _configurationService.DeviceConfigurationFromFile;

			Messenger.Default.Send(admConfiguration, "ConfigurationLoadingFromFile");
			Messenger.Default.Send(admConfiguration, "ConfigurationLoading");
			Messenger.Default.Send(admConfiguration, "ConfigurationLoadedFromFile");
		}

		private async Task ProcessOpenConfigurationFileError()
		{
			await _metroDialogManager.ShowMessageDialogAsync(ErrorHeader, OpenConfigurationErrorMessage, MessageBoxButton.OK);
		}

		/// <summary>
		/// Fire-and-forget: the task is not awaited, so the caller's progress dialog opens at once.
		/// After the 5000 ms delay it requests a disconnect on a pool thread. Failures are only
		/// logged.
		/// </summary>
		private void RunRequestDeviceDisconnectTask()
		{
			Task.Run(
				async () =>
				{
					try
					{
						// Время для перезагрузки Bluetooth-модуля устройства для перезагрузки или сброса конфигурации
						await Task.Delay(BluetoothDeviceRequestDisconnectTimeoutMillliseconds);

						_deviceService.RequestDeviceDisconnect(false);
					}
					catch (Exception exception)
					{
						_errorLogger.Error(exception, "Ошибка при завершении соединения при перезагрузке или сбросе настроек Bluetooth-устройства");
					}
				}
			);
		}

		private void OnRemoteDeviceAutoPollEnabledSettingChanged(bool isRemoteDeviceAutoPollEnabled)
		{
			_userIsRemoteDeviceAutoPollEnabled = isRemoteDeviceAutoPollEnabled;
		}

		/// <summary>
		/// Applies only to multi-server devices whose list length equals ServerMaxCount; otherwise
		/// it returns false. It returns true when every entry is null, has no HostSettings, or has
		/// a blank address. Example: with a maximum of 2 and addresses "" and " ", it returns true.
		/// </summary>
		private bool CheckAllTelematicServersAreDisabled(IConfiguration configuration)
		{
			if (!_featureMap.HasFeature(FeatureType.MultiServerSupport) || (_featureMap.ServerMaxCount <= 1))
			{
				return false;
			}

			if ((configuration == null) || (configuration.ServerSettingsList == null))
			{
				return false;
			}

			if (configuration.ServerSettingsList.Count != _featureMap.ServerMaxCount)
			{
				return false;
			}

			return
				configuration.ServerSettingsList.All(settings => string.IsNullOrWhiteSpace(settings != null ? settings.HostSettings?.Address : null));
		}

		/// <summary>
		/// Compares only when there are exactly two servers; a maximum of 3 always yields false.
		/// Addresses are compared ordinally, so "A.b" and "a.b" differ. Ports and protocol types
		/// must match too, and any difference returns false.
		/// </summary>
		private bool CheckAllTelematicServersAreEqual(IConfiguration configuration)
		{
			if (!_featureMap.HasFeature(FeatureType.MultiServerSupport) || (_featureMap.ServerMaxCount <= 1))
			{
				return false;
			}

			if ((configuration == null) || (configuration.ServerSettingsList == null))
			{
				return false;
			}

			if (configuration.ServerSettingsList.Count != _featureMap.ServerMaxCount)
			{
				return false;
			}

			var hostAddressesAreEqualResult = false;
			var hostPortsAreEqualResult = false;
			var hostProtocolsAreEqualResult = false;

			if (_featureMap.ServerMaxCount == 2 && configuration.ServerSettingsList.Count == 2)
			{
				var firstServerHost = configuration.ServerSettingsList[0].HostSettings;
				var secondServerHost = configuration.ServerSettingsList[1].HostSettings;
				hostAddressesAreEqualResult = String.CompareOrdinal(@firstServerHost.Address, @secondServerHost.Address) == 0;
				hostPortsAreEqualResult = @firstServerHost.Port == @secondServerHost.Port;
				hostProtocolsAreEqualResult = @firstServerHost.ProtocolType == @secondServerHost.ProtocolType;
			}

			return hostAddressesAreEqualResult && hostPortsAreEqualResult && hostProtocolsAreEqualResult;
		}

		/// <summary>
		/// Shows an indeterminate progress dialog. The controller is not kept and the dialog is not
		/// closed by this method.
		/// </summary>
		private async Task ShowResetProgressDialog()
		{
			var progressDialog = await _metroDialogManager.ShowProgressDialogAsync(ResetDialogCaption, ResetProgressDialogMessage);
			progressDialog.SetIndeterminate();
		}

		/// <summary>
		/// Same as ShowResetProgressDialog, but with the factory reset caption and the shared reset
		/// message.
		/// </summary>
		private async Task ShowFactoryResetProgressDialog()
		{
			var progressDialog = await _metroDialogManager.ShowProgressDialogAsync(FactoryResetDialogCaption, ResetProgressDialogMessage);
			progressDialog.SetIndeterminate();
		}

		/// <summary>
		/// Picks the wait estimate by device type: 1.5 minutes for the listed types, 10 for Adm700.
		/// Unlisted types throw NotSupportedException before any dialog opens.
		/// </summary>
		private async Task ShowEraseStorageProgressDialog()
		{
			double estimatedWaitTimeMinutes;

			DeviceType deviceType = _deviceService.DeviceIdentification.DeviceType;
			switch (deviceType)
			{
				case DeviceType.Adm50:
				case DeviceType.Adm007:
				case DeviceType.Adm007BLE:
				case DeviceType.Adm100:
				case DeviceType.Adm333:
				case DeviceType.Adm333BLE:
				case DeviceType.Adm333V2:
				case DeviceType.Adm300:
				case DeviceType.Adm500:
				case DeviceType.Adm600:
				case DeviceType.AdmP50:
					estimatedWaitTimeMinutes = EstimatedAdm100_300_600_WaitTimeMinutes;
					break;
				case DeviceType.Adm700:
					estimatedWaitTimeMinutes = EstimatedAdm700ErasingWaitTimeMinutes;
					break;
				default:
					throw new NotSupportedException(string.Format("Неподдерживаемый тип устройства при отображении прогресса очистки памяти: {0}", deviceType));
			}

			// The double is formatted into the resource with the current culture. For example, 1.5
			// may appear with a comma as the decimal separator.
			var message = string.Format(Resources.ConfigurationMenu_EraseStorage_ProgressDialog_Message, estimatedWaitTimeMinutes);
			var progressDialog = await _metroDialogManager.ShowProgressDialogAsync(Resources.ConfigurationMenu_EraseStorage_DialogTitle, message);
			progressDialog.SetIndeterminate();
		}
		#endregion
	}
}
