/*
 * Shows the connected device's model name and firmware version, and tracks whether that firmware
 * is current. Identification messages from the MVVM Light messenger set the model and version and
 * reset the currency status to NotDefined. The firmware updater's update-available event then
 * compares the newest known version against the stored one. The change-log command opens the
 * firmware change-log file named by the updater's change-log provider, or shows an error dialog
 * when that file is not available.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using AdmConfigurator.Models;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Update;
using AdmConfigurator.Models.Update.ChangeLog;
using AdmConfigurator.Models.Update.Firmware;
using AdmConfigurator.Models.Utilities;
using AdmConfigurator.MVVM;
using AdmConfigurator.MVVM.Dialogs;
using MahApps.Metro.Controls.Dialogs;
using Peldevio.Localization.Properties;
using NLog;

namespace AdmConfigurator.ViewModels.Status
{
	internal class StatusDeviceFirmwareViewModel : ViewModelBase
	{
		private string _deviceModelName;
		private uint _firmwareVersion;
		private FirmwareVersionActualityStatus _firmwareVersionActualityStatus;
		private bool _canOpenFirmwareChangeLog;
		private ICommand _openFirmwareChangeLogCommand;

		private readonly IDialogService _dialogService;
		private readonly IChangeLogProvider _firmwareChangeLogProvider;
		private readonly ILogger _errorLogger = LogManager.GetLogger("ErrorLogger");
		private readonly IMetroDialogManager _metroDialogManager;

		public string DeviceModelName
		{
			get { return _deviceModelName; }
			set
			{
				if (value == _deviceModelName)
				{
					return;
				}
				_deviceModelName = value;
				RaisePropertyChanged("DeviceModelName");
			}
		}

		public uint FirmwareVersion
		{
			get { return _firmwareVersion; }
			set
			{
				if (value == _firmwareVersion)
				{
					return;
				}
				_firmwareVersion = value;
				RaisePropertyChanged("FirmwareVersion");
			}
		}

		public FirmwareVersionActualityStatus FirmwareVersionActualityStatus
		{
			get { return _firmwareVersionActualityStatus; }
			set
			{
				if (value == _firmwareVersionActualityStatus)
				{
					return;
				}
				_firmwareVersionActualityStatus = value;
				RaisePropertyChanged("FirmwareVersionActualityStatus");
			}
		}

		public bool CanOpenFirmwareChangeLog
		{
			get { return _canOpenFirmwareChangeLog; }
			set
			{
				if (value == _canOpenFirmwareChangeLog)
				{
					return;
				}
				_canOpenFirmwareChangeLog = value;
				RaisePropertyChanged("CanOpenFirmwareChangeLog");
			}
		}

		public ICommand OpenFirmwareChangeLogCommand
		{
			get { return _openFirmwareChangeLogCommand ?? (_openFirmwareChangeLogCommand = new RelayCommand(delegate { OpenFirmwareChangeLog(); })); }
		}

		public StatusDeviceFirmwareViewModel(IFirmwareUpdater firmwareUpdater, IDialogService dialogService, IMetroDialogManager metroDialogManager)
		{
			_dialogService = dialogService;
			_metroDialogManager = metroDialogManager;

			// Starts enabled; OpenFirmwareChangeLog clears the flag only while it is running.
			CanOpenFirmwareChangeLog = true;

			firmwareUpdater.FirmwareUpdateIsAvailable += OnFirmwareUpdateIsAvailable;
			// The provider reference is captured once here, so a provider later assigned on the
			// updater is not seen by this view model.
			_firmwareChangeLogProvider = firmwareUpdater.ChangeLogProvider;

			// The same "DeviceIdentificationUpdated" token is also handled by
			// StatusFieldsViewModel, which resets the GSM level on it.
			GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<DeviceIdentificationData>(this, "DeviceIdentificationUpdated", OnDeviceIdentificationUpdated);
		}

		private void OnFirmwareUpdateIsAvailable(object sender, FirmwareUpdateAvailableArgs firmwareUpdateAvailableArgs)
		{
			var actualFirmwareVersion = firmwareUpdateAvailableArgs.ActualFirmwareVersion;
			// Only a strictly newer available version marks the firmware as outdated. With 7 on
			// the device, 8 gives NotActual, while 7 or 6 gives Actual. If the event fires before
			// any identification arrives, the comparison is made against the default of 0.
			FirmwareVersionActualityStatus = actualFirmwareVersion > FirmwareVersion
				? FirmwareVersionActualityStatus.NotActual
				: FirmwareVersionActualityStatus.Actual;
		}

		private void OnDeviceIdentificationUpdated(DeviceIdentificationData deviceIdentificationData)
		{
			// A null payload is ignored, so the previous device's values stay shown.
			if (deviceIdentificationData != null)
			{
				DeviceModelName = deviceIdentificationData.ModelName;
				FirmwareVersion = deviceIdentificationData.FirmwareVersion;
				// The currency of the new device's firmware stays unknown until the next
				// update-available event compares versions.
				FirmwareVersionActualityStatus = FirmwareVersionActualityStatus.NotDefined;
			}
		}

		/// <summary>
		/// The method is async void because a command runs it, and the try/catch keeps exceptions
		/// inside. The flag stays cleared for the whole operation. The finally block restores it
		/// whether the dialog closed, the file was missing or an error was logged.
		/// </summary>
		private async void OpenFirmwareChangeLog()
		{
			try
			{
				CanOpenFirmwareChangeLog = false;

				var firmwareChangeLogFilePath = _firmwareChangeLogProvider.ChangeLogDownloadFilePath;

				if (FileHelper.CheckFileAvailable(firmwareChangeLogFilePath))
				{
					await _dialogService.ShowChangeLogWindowAsync(UpdateType.Firmware, firmwareChangeLogFilePath);
				}
				else
				{
					// The not-found message and the recommendation are joined with a single space
					// into one dialog text.
					await
						ShowErrorMessageAsync(string.Format("{0} {1}", Resources.ApplicationSettings_ChangeLog_Firmware_FileNotFound_Message,
							Resources.ApplicationSettings_ChangeLog_FileNotFound_Recommendation_Message));
				}
			}
			catch (System.Exception e)
			{
				_errorLogger.Error(e, "Не удалось открыть ченжлог прошивки");
				await ShowErrorMessageAsync(Resources.ApplicationSettings_ChangeLog_Exception_Message);
			}
			finally
			{
				CanOpenFirmwareChangeLog = true;
			}
		}

		private async Task ShowErrorMessageAsync(string message)
		{
			// Every error dialog shown here uses the change-log header and a single OK button.
			await _metroDialogManager.ShowMessageDialogAsync(Resources.ApplicationSettings_ChangeLog_DialogHeader, message, MessageBoxButton.OK);
		}
	}
}
