using System;
using System.Windows;
using System.Windows.Input;
using AdmConfigurator.Models;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Update;
using AdmConfigurator.Models.Update.Firmware;
using AdmConfigurator.MVVM;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;

namespace AdmConfigurator.ViewModels.Monitoring
{
	/// <summary>
	/// ViewModel для информации о подключенном устройстве
	/// </summary>
	internal class MonitoringInformartionViewModel : ViewModelBase
	{
		private string _deviceModelName;
		/// <summary>
		/// Модель устройства
		/// </summary>
		public string DeviceModelName
		{
			get { return _deviceModelName; }
			set { if (value == _deviceModelName) return; _deviceModelName = value; RaisePropertyChanged("DeviceModelName");}
		}

		private uint _firmwareVersion;
		/// <summary>
		/// Версия прошивки устройства
		/// </summary>
		public uint FirmwareVersion
		{
			get { return _firmwareVersion; }
			set { if (value == _firmwareVersion) return; _firmwareVersion = value; RaisePropertyChanged("FirmwareVersion");}
		}

		private FirmwareVersionActualityStatus _firmwareVersionActualityStatus;
		/// <summary>
		/// Статус актуальности версии прошивки
		/// </summary>
		public FirmwareVersionActualityStatus FirmwareVersionActualityStatus
		{
			get { return _firmwareVersionActualityStatus; }
			set { if (value == _firmwareVersionActualityStatus) return; _firmwareVersionActualityStatus = value; RaisePropertyChanged("FirmwareVersionActualityStatus");}
		}

		private string _deviceName;
		/// <summary>
		/// Имя устройства
		/// </summary>
		public string DeviceName
		{
			get { return _deviceName; }
			set { if (value == _deviceName) return; _deviceName = value; RaisePropertyChanged("DeviceName"); }
		}

		private string _password;
		/// <summary>
		/// Пароль устройства
		/// </summary>
		public string Password
		{
			get { return _password; }
			set { if (value == _password) return; _password = value; RaisePropertyChanged("Password");}
		}

		private string _imei;
		/// <summary>
		/// Imei устройства
		/// </summary>
		public string Imei
		{
			get { return _imei; }
			set { if (value == _imei) return; _imei = value; RaisePropertyChanged("Imei");}
		}

		private ICommand _copyImeiCommand;
		/// <summary>
		/// Команда копирования Imei
		/// </summary>
		public ICommand CopyImeiCommand
		{
			// Created on first access and cached, so bindings always get the same command
			// instance.
			get { return _copyImeiCommand ?? (_copyImeiCommand = new RelayCommand(o => CopyImei())); }
		}

		/// <summary>
		/// Конструктор ViewModel для информации о подключенном устройстве
		/// </summary>
		/// <param name="firmwareUpdater">Интерфейс сервиса, который предоставляет информацию об обновлениях для прошивки</param>
		public MonitoringInformartionViewModel(IFirmwareUpdater firmwareUpdater)
		{
			// firmwareUpdater must not be null. The answer is compared with FirmwareVersion, so it
			// is only meaningful once identification data has arrived.
			firmwareUpdater.FirmwareUpdateIsAvailable += OnFirmwareUpdateIsAvailable;
			Messenger.Default.Register<DeviceIdentificationData>(this, "DeviceIdentificationUpdated", OnDeviceIdentificationUpdated);
			// The IMEI is stored as received, including null or empty values.
			Messenger.Default.Register<string>(this, "ImeiUpdated", (imei) => Imei = imei);
			Messenger.Default.Register<IConfiguration>(this, "ConfigurationLoading", true, OnConfigurationUpdated);
		}

		/// <summary>
		/// Обработчик ответа от сервиса, который предоставляет информацию об обновлениях для прошивки
		/// </summary>
		/// <param name="sender">Отправитель</param>
		/// <param name="firmwareUpdateAvailableArgs">Аргументы обновления прошивки</param>
		private void OnFirmwareUpdateIsAvailable(object sender, FirmwareUpdateAvailableArgs firmwareUpdateAvailableArgs)
		{
			var actualVersion = firmwareUpdateAvailableArgs.ActualFirmwareVersion;
			// The comparison is numeric on uint. For example, a device at 10 with 12 available is
			// NotActual; 12 or higher is Actual.
			FirmwareVersionActualityStatus = (FirmwareVersion < actualVersion) ? FirmwareVersionActualityStatus.NotActual : FirmwareVersionActualityStatus.Actual;
		}

		/// <summary>
		/// Копировать Imei
		/// </summary>
		private void CopyImei()
		{
			// Clipboard.SetText throws on null, and an empty IMEI has nothing to copy, so both
			// cases are skipped.
			if (!String.IsNullOrEmpty(Imei))
				Clipboard.SetText(Imei);
		}

		/// <summary>
		/// Обработчик события получения информации об устройстве
		/// </summary>
		/// <param name="deviceIdentificationData">Идентификационные данные</param>
		private void OnDeviceIdentificationUpdated(DeviceIdentificationData deviceIdentificationData)
		{
			if (deviceIdentificationData == null) return;
			DeviceModelName = deviceIdentificationData.ModelName;
			FirmwareVersion = deviceIdentificationData.FirmwareVersion;
			// The status is reset because any earlier verdict was computed against the previous
			// firmware version. The next update answer sets it again.
			FirmwareVersionActualityStatus = FirmwareVersionActualityStatus.NotDefined;
		}

		/// <summary>
		/// Обработчик события загрузки новой конфигурации устройства
		/// </summary>
		/// <param name="configuration">Конфигурация устройства</param>
		private void OnConfigurationUpdated(IConfiguration configuration)
		{
			if (configuration == null) return;
			// Only the device name is taken from the configuration.
			DeviceName = configuration.Name;
		}
	}
}
