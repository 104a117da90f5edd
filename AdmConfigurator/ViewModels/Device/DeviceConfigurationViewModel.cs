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
		/// <summary>
		/// Общие настройки устройства: имя, режим работы, питание, пароль.
		/// </summary>
		public DeviceGeneralSettingsViewModel DeviceGeneralSettingsViewModel { get; private set; }

		/// <summary>
		/// Настройки режима сна.
		/// </summary>
		public DeviceSleepSettingsViewModel DeviceSleepSettingsViewModel { get; private set; }

		/// <summary>
		/// Настройки глубокого статика.
		/// </summary>
		public DeviceDeepStaticSettingsV2ViewModel DeviceDeepStaticSettingsV2ViewModel { get; private set; }

		/// <summary>
		/// Телефоны доступа к устройству.
		/// </summary>
		public DeviceAuthorizedPhoneSettingsViewModel DeviceAuthorizedPhoneSettingsViewModel { get; private set; }

		/// <summary>
		/// Прошивка устройства из файла.
		/// </summary>
		public DeviceFlashViewModel DeviceFlashViewModel { get; private set; }

		/// <summary>
		/// Each of the five sections is created once, and their setters are private, so bindings
		/// keep the same instances for this view model's lifetime.
		/// </summary>
		public DeviceConfigurationViewModel(IDeviceService deviceService, IConfigurationService configurationService,
			IAuthorizationService authorizationService, IDialogService dialogService, IMetroDialogManager metroDialogManager,
			IApplicationService applicationService, IFeatureMap featureMap)
		{
			DeviceGeneralSettingsViewModel = new DeviceGeneralSettingsViewModel(deviceService, configurationService,
				authorizationService, applicationService, metroDialogManager);
			DeviceSleepSettingsViewModel = new DeviceSleepSettingsViewModel(configurationService, featureMap);
			// The deep static section subscribes to configuration loading and saving messages in
			// its own constructor, so creating it here is enough for it to take part in every load
			// and save.
			DeviceDeepStaticSettingsV2ViewModel = new DeviceDeepStaticSettingsV2ViewModel(configurationService, featureMap);
			DeviceAuthorizedPhoneSettingsViewModel = new DeviceAuthorizedPhoneSettingsViewModel(configurationService, featureMap);
			DeviceFlashViewModel = new DeviceFlashViewModel(dialogService, deviceService, metroDialogManager);
		}
	}
}
