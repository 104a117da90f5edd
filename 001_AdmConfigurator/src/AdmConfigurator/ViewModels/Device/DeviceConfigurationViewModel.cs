using AdmConfigurator.Models.Application.Service;
using AdmConfigurator.Models.Authorization.Service;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.MVVM.Dialogs;

namespace AdmConfigurator.ViewModels.Device
{
	/// <summary>
	/// Вкладка "Устройство": общие настройки, сон, глубокий статик, телефоны доступа и прошивка из файла.
	/// </summary>
	internal class DeviceConfigurationViewModel : ViewModelBase
	{
		private DeviceGeneralSettingsViewModel _deviceGeneralSettingsViewModel;
		private DeviceSleepSettingsViewModel _deviceSleepSettingsViewModel;
		private DeviceDeepStaticSettingsV2ViewModel _deviceDeepStaticSettingsV2ViewModel;
		private DeviceAuthorizedPhoneSettingsViewModel _deviceAuthorizedPhoneSettingsViewModel;
		private DeviceFlashViewModel _deviceFlashViewModel;

		/// <summary>
		/// Общие настройки устройства: имя, режим работы, питание, пароль.
		/// </summary>
		public DeviceGeneralSettingsViewModel DeviceGeneralSettingsViewModel
		{
			get { return _deviceGeneralSettingsViewModel; }
			set
			{
				if (Equals(value, _deviceGeneralSettingsViewModel))
					return;

				_deviceGeneralSettingsViewModel = value;
				RaisePropertyChanged("DeviceGeneralSettingsViewModel");
			}
		}

		/// <summary>
		/// Настройки режима сна.
		/// </summary>
		public DeviceSleepSettingsViewModel DeviceSleepSettingsViewModel
		{
			get { return _deviceSleepSettingsViewModel; }
			set
			{
				if (Equals(value, _deviceSleepSettingsViewModel))
					return;

				_deviceSleepSettingsViewModel = value;
				RaisePropertyChanged("DeviceSleepSettingsViewModel");
			}
		}

		/// <summary>
		/// Настройки глубокого статика.
		/// </summary>
		public DeviceDeepStaticSettingsV2ViewModel DeviceDeepStaticSettingsV2ViewModel
		{
			get { return _deviceDeepStaticSettingsV2ViewModel; }
			set
			{
				if (Equals(value, _deviceDeepStaticSettingsV2ViewModel))
					return;

				_deviceDeepStaticSettingsV2ViewModel = value;
				RaisePropertyChanged("DeviceDeepStaticSettingsV2ViewModel");
			}
		}

		/// <summary>
		/// Телефоны доступа к устройству.
		/// </summary>
		public DeviceAuthorizedPhoneSettingsViewModel DeviceAuthorizedPhoneSettingsViewModel
		{
			get { return _deviceAuthorizedPhoneSettingsViewModel; }
			set
			{
				if (Equals(value, _deviceAuthorizedPhoneSettingsViewModel))
					return;

				_deviceAuthorizedPhoneSettingsViewModel = value;
				RaisePropertyChanged("DeviceAuthorizedPhoneSettingsViewModel");
			}
		}

		/// <summary>
		/// Прошивка устройства из файла.
		/// </summary>
		public DeviceFlashViewModel DeviceFlashViewModel
		{
			get { return _deviceFlashViewModel; }
			set
			{
				if (Equals(value, _deviceFlashViewModel))
					return;

				_deviceFlashViewModel = value;
				RaisePropertyChanged("DeviceFlashViewModel");
			}
		}

		public DeviceConfigurationViewModel(IDeviceService deviceService, IConfigurationService configurationService,
			IAuthorizationService authorizationService, IDialogService dialogService, IMetroDialogManager metroDialogManager,
			IApplicationService applicationService, IFeatureMap featureMap)
		{
			DeviceGeneralSettingsViewModel = new DeviceGeneralSettingsViewModel(deviceService, configurationService,
				authorizationService, applicationService, metroDialogManager);
			DeviceSleepSettingsViewModel = new DeviceSleepSettingsViewModel(configurationService, featureMap);
			DeviceDeepStaticSettingsV2ViewModel = new DeviceDeepStaticSettingsV2ViewModel(configurationService, featureMap);
			DeviceAuthorizedPhoneSettingsViewModel = new DeviceAuthorizedPhoneSettingsViewModel(configurationService, featureMap);
			DeviceFlashViewModel = new DeviceFlashViewModel(dialogService, deviceService, metroDialogManager);
		}
	}
}
