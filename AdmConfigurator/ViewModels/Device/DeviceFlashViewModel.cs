using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using AdmConfigurator.Models;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Commands.Core;
using ICommand = System.Windows.Input.ICommand;
using AdmConfigurator.Models.Device.Commands.Update;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.MVVM;
using AdmConfigurator.MVVM.Dialogs;
using GalaSoft.MvvmLight.Messaging;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Win32;
using Peldevio.Localization.Properties;

namespace AdmConfigurator.ViewModels.Device
{
	/// <summary>
	/// Starts a firmware update. For an AdmP50 that has a command processor, it sends the boot
	/// command. Every other case broadcasts "UpdatingFirmwareToSelected" for another part of the
	/// program to handle.
	/// </summary>
	internal class DeviceFlashViewModel : ViewModelBase
	{
		//Загрузчик, на получение команды GoToBoot, должен перезагрузить устройство и перейти в режим бутлоадера.
		//Замеры показали, что до полного входа в бутлоадер надо выждать еще 1.5 секунды, иначе, команда прошивки прошивки
		//уйдет при плохом АЦП из-за скачка тока в линии 5В.
		private const int AdmP50PrepareToFirmwareFlashTimeMs = 1500;

		private bool _isPersonalTracker;
		private bool _canFlashFirmwareFile;

		private readonly IDialogService _dialogService;
		private readonly IMetroDialogManager _metroDialogManager;
		private readonly IFeatureMap _featureMap;
		private readonly IDeviceService _deviceService;

		public bool IsPersonalTracker
		{
			get { return _isPersonalTracker;}
			set
			{
				_isPersonalTracker = value;
				RaisePropertyChanged(nameof(IsPersonalTracker));
			}
			
		}


		/// <summary>
		/// Assigning the value it already holds raises no PropertyChanged.
		/// </summary>
		public bool CanFlashFirmwareFile { get { return _canFlashFirmwareFile; } set
		{
			if (value == _canFlashFirmwareFile)
				return;
			_canFlashFirmwareFile = value;
			RaisePropertyChanged(nameof(CanFlashFirmwareFile)); 
		}
		}


		public DeviceFlashViewModel(IDialogService dialogService, IDeviceService deviceService, IMetroDialogManager metroDialogManager)
		{
			_dialogService = dialogService;
			_featureMap = deviceService.GetFeatureMap();
			_deviceService = deviceService;
			_metroDialogManager = metroDialogManager;
			IsPersonalTracker = false;
			// Both flags are set only when "DeviceIsPreparedForWork" arrives. Until then
			// IsPersonalTracker is false and CanFlashFirmwareFile keeps its default of false.
			Messenger.Default.Register<object>(this, "DeviceIsPreparedForWork", (object o) => OnDeviceIsPrepared());
		}

		#region UpdateFirmwareUsb command

		private ICommand _updateFirmwareUsbCommand;
		public ICommand UpdateFirmwareUsbCommand => _updateFirmwareUsbCommand ??
 				 (_updateFirmwareUsbCommand = new RelayCommand(o =>
				 {
					 UpdateFirmwareUsb();
				 }, null));
		#endregion

		private async Task ShowGoToBootProgressDialog()
		{
			var controller = await _metroDialogManager.ShowProgressDialogAsync(
					Resources.AdmP50Updater_GoToBootDialog_Title, 
					Resources.AdmP50Updater_GoToBootDialog_Text, 
					false);
			controller.SetIndeterminate();
		}

		//Инициировать принудительный дисконнект.
		//Полезно, когда CDC-устройство производит собственную перезагрузку,
		// и необходимо чтобы драйвер ОС отцепился бы от него как можно быстрее.
		 private void RunRequestDeviceDisconnectTask()
		{
			// Runs on the thread pool so the disconnect never blocks the UI thread. Every
			// exception is swallowed here, so it never reaches the caller.
			Task.Run(async () =>
			{
				try
				{
					_deviceService.RequestDeviceDisconnect(false);
				}
				catch (Exception)
				{
					//отпускаем, не обрабатываем. Нам все равно: задача отвалилась под конец работы приложения или он сошел с ума.
				}

			});
		}



		/// <summary>
		/// async void because the relay command cannot await it. An exception from a dialog or the
		/// device call is raised on the dispatcher instead of returning to the command.
		/// </summary>
		private async void UpdateFirmwareUsb()
		{
			var confirmation = await _dialogService.ShowLicenceWindow();
			// Declining the licence ends the operation before anything is sent to the device.
			if (!confirmation)
				return;
			if (_deviceService.DeviceIdentification.DeviceType == DeviceType.AdmP50)
			{
				// Для ADMP50 сначала отправляем команду Goto Boot
				var processor = _deviceService.GetCommandProcessor();
				// An AdmP50 without a command processor falls through to the generic update
				// message below.
				if (processor != null)
				{
					//подготовка к перепрошивке - перезаход в бутлоадер и задержка на стабилизацию ток в линии 5В.
					await ShowGoToBootProgressDialog();
					await Task.Delay(AdmP50PrepareToFirmwareFlashTimeMs);

					var goToBootCommand = new AdmP50GoToBootCommand();
					await processor.SendCommandAsync<bool>(goToBootCommand);
					// This return means an AdmP50 with a processor never gets
					// "UpdatingFirmwareToSelected" from this method.
					return;
				}
			}
			Messenger.Default.Send<object>(null, "UpdatingFirmwareToSelected");
		}


		void OnDeviceIsPrepared()
		{
			IsPersonalTracker = _featureMap.HasFeature(FeatureType.PersonalTrackerSeries);
			// Flashing from a file is offered only when the configuration is not remote.
			CanFlashFirmwareFile = !_deviceService.IsRemoteConfiguration;
		}
	}
}
