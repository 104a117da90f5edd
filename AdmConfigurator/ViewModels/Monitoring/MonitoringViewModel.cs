/*
 * Builds the monitoring page from six child view models, each exposed as a bindable property that
 * raises PropertyChanged only when the reference or value actually changes. The injected firmware
 * updater goes only to the information view model, while the same feature map instance is shared
 * by the voltage, communication and temperature view models. After construction, the class reacts
 * only to device identification messages sent under the "DeviceIdentificationUpdated" token, which
 * the information view model also receives on its own to refresh model name and firmware version.
 */
using AdmConfigurator.Models;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.Models.Report;
using AdmConfigurator.Models.Update.Firmware;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

namespace AdmConfigurator.ViewModels.Monitoring
{
	// ViewModel для страницы мониторинга
	internal class MonitoringViewModel : ViewModelBase
	{
		/// <summary>
		/// Backing field for a layout flag that depends only on the identified device type; it
		/// stays false until the first identification message arrives.
		/// </summary>
		private bool _useMinWidthForPersonalTracker;
		public bool UseMinWidthForPersonalTracker
		{
			get { return _useMinWidthForPersonalTracker; }
			set
			{
				if (value == _useMinWidthForPersonalTracker) return;
				_useMinWidthForPersonalTracker = value;
				RaisePropertyChanged("UseMinWidthForPersonalTracker");
			}
		}

		// ViewModel для полей: модель устройства, имя устройства и т.п
		private MonitoringInformartionViewModel _monitoringInformartionViewModel;
		/// <summary>
		/// Child view models are assigned once in the constructor, but the setters allow
		/// replacement, and the bound view is notified so it rebinds to the new instance.
		/// </summary>
		public MonitoringInformartionViewModel MonitoringInformartionViewModel
		{
			get { return _monitoringInformartionViewModel; }
			set
			{
				if (Equals(value, _monitoringInformartionViewModel)) return;
				_monitoringInformartionViewModel = value;
				RaisePropertyChanged("MonitoringInformartionViewModel");
			}
		}

		// ViewModel для полей: напряжение на входе, напряжение встроенной батареи и т.п
		private MonitoringVoltageViewModel _monitoringVoltageViewModel;
		public MonitoringVoltageViewModel MonitoringVoltageViewModel
		{
			get { return _monitoringVoltageViewModel; }
			set
			{
				if (Equals(value, _monitoringVoltageViewModel)) return;
				_monitoringVoltageViewModel = value;
				RaisePropertyChanged("MonitoringVoltageViewModel");
			}
		}

		// ViewModel для информации о возможностях устройства
		private MonitoringFeaturesViewModel _monitoringFeaturesViewModel;
		public MonitoringFeaturesViewModel MonitoringFeaturesViewModel
		{
			get { return _monitoringFeaturesViewModel; }
			set
			{
				if (Equals(value, _monitoringFeaturesViewModel)) return;
				_monitoringFeaturesViewModel = value;
				RaisePropertyChanged("MonitoringFeaturesViewModel");
			}
		}

		// ViewModel для отображения локации устройства
		private MonitoringNavigationViewModel _monitoringNavigationViewModel;
		public MonitoringNavigationViewModel MonitoringNavigationViewModel
		{
			get { return _monitoringNavigationViewModel; }
			set
			{
				if (Equals(value, _monitoringNavigationViewModel)) return;
				_monitoringNavigationViewModel = value;
				RaisePropertyChanged("MonitoringNavigationViewModel");
			}
		}

		// ViewModel для отображения состояния коммуникаций
		private MonitoringCommunicationViewModel _monitoringCommunicationViewModel;
		public MonitoringCommunicationViewModel MonitoringCommunicationViewModel
		{
			get { return _monitoringCommunicationViewModel; }
			set
			{
				if (Equals(value, _monitoringCommunicationViewModel)) return;
				_monitoringCommunicationViewModel = value;
				RaisePropertyChanged("MonitoringCommunicationViewModel");
			}
		}

		// ViewModel для отображения температуры
		private MonitoringTemperatureViewModel _monitoringTemperatureViewModel;
		public MonitoringTemperatureViewModel MonitoringTemperatureViewModel
		{
			get { return _monitoringTemperatureViewModel; }
			// Unlike the sibling setters, which use Equals and so respect any overridden equality,
			// this one skips the update only for the very same instance.
			set { if (ReferenceEquals(_monitoringTemperatureViewModel, value)) { return; } _monitoringTemperatureViewModel = value; RaisePropertyChanged("MonitoringTemperatureViewModel");}
		}

		/// <summary>
		/// The children are created before the messenger registration, so any identification
		/// message arriving afterwards finds them in place.
		/// </summary>
		public MonitoringViewModel(IFirmwareUpdater firmwareUpdater, IFeatureMap featureMap)
		{
			MonitoringInformartionViewModel = new MonitoringInformartionViewModel(firmwareUpdater);
			MonitoringVoltageViewModel = new MonitoringVoltageViewModel(featureMap);
			MonitoringFeaturesViewModel = new MonitoringFeaturesViewModel();
			MonitoringNavigationViewModel = new MonitoringNavigationViewModel();
			MonitoringCommunicationViewModel = new MonitoringCommunicationViewModel(featureMap);
            MonitoringTemperatureViewModel = new MonitoringTemperatureViewModel(featureMap);

			//регистрация на события прихода данных об устройстве
			Messenger.Default.Register<DeviceIdentificationData>(this, "DeviceIdentificationUpdated", true, OnDeviceIdentified);
		}

		/// <summary>
		/// The flag is recomputed on every identification message: an Adm50 sets it true, and any
		/// later device of another type sets it back to false, raising PropertyChanged only on an
		/// actual change.
		/// </summary>
		private void OnDeviceIdentified(DeviceIdentificationData idData)
		{
			UseMinWidthForPersonalTracker = idData.DeviceType == DeviceType.Adm50;
		}
	}
}
