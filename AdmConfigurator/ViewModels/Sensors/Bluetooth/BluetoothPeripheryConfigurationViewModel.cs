/*
 * Presents the Bluetooth periphery settings: it creates the headset and BLE sensor child view
 * models and keeps two integer indoor-navigation states that are bound to the view. It also tracks
 * which periphery types the device's feature map allows. Three Messenger tokens drive it.
 * "ConfigurationReadAndLoaded" and "ConfigurationLoading" copy the beacon and indoor states out of
 * the configuration and rebuild the type list. "ConfigurationSaving" writes the two states back
 * into the configuration.
 */
using System.Collections.ObjectModel;
using AdmConfigurator.MVVM.Dialogs;
using AdmConfigurator.Models;
using AdmConfigurator.Models.Application.Service;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.BleIndoorNavigation;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device;
using AdmConfigurator.ViewModels.Sensors.Bluetooth.Adm3xBleSensor;
using GalaSoft.MvvmLight.Messaging;
using AdmConfigurator.Models.Device.Features;

namespace AdmConfigurator.ViewModels.Sensors.Bluetooth
{
	class BluetoothPeripheryConfigurationViewModel : ViewModelBase
	{
		//Properties

		private ObservableCollection<BluetoothPeripheryType> _availableBluetoothPeripheryTypes;

		// service
		private readonly IDeviceService _deviceService;

		// manager
		private readonly IMetroDialogManager _dialogManager;

		//Properties

		private BluetoothPeripheryType _selectedPeripheryType;

		private BluetoothHeadsetSettingsViewModel _bluetoothHeadsetSettingsViewModel;

		private Adm3xBleSensor.BleSensorConfigurationViewModel _bleSensorConfigurationViewModel;

		private readonly IFeatureMap _featureMap;

		/// <summary>
		/// The handlers change this collection in place with Clear and Add, so bound views update
		/// through the collection's own change events rather than through this setter.
		/// </summary>
		public ObservableCollection<BluetoothPeripheryType> AvailableBluetoothPeripheryTypes
		{
			get => _availableBluetoothPeripheryTypes;
			set
			{
				if (Equals(value, _availableBluetoothPeripheryTypes))
				{
					return;
				}
				_availableBluetoothPeripheryTypes = value;
				RaisePropertyChanged("AvailableBluetoothPeripheryTypes");
			}
		}

		public BluetoothPeripheryType SelectedPeripheryType
		{
			get => _selectedPeripheryType;
			// With no equality check, every assignment raises the notification, even when the same
			// value is assigned again.
			set
			{
				_selectedPeripheryType = value;
				RaisePropertyChanged("SelectedPeripheryType");
			}
		}

		public BluetoothHeadsetSettingsViewModel BluetoothHeadsetSettingsViewModel
		{
			get => _bluetoothHeadsetSettingsViewModel;
			set
			{
				if (_bluetoothHeadsetSettingsViewModel == value)
					return;

				_bluetoothHeadsetSettingsViewModel = value;
				RaisePropertyChanged("BluetoothHeadsetSettingsViewModel");
			}
		}

		public Adm3xBleSensor.BleSensorConfigurationViewModel BleSensorConfigurationViewModel
		{
			get => _bleSensorConfigurationViewModel;
			set
			{
				if (Equals(value, _bleSensorConfigurationViewModel))
				{
					return;
				}
				_bleSensorConfigurationViewModel = value;
				RaisePropertyChanged("BleSensorConfigurationViewModel");
			}
		}

		//Constructors

		public BluetoothPeripheryConfigurationViewModel(IDeviceService deviceService,
			IConfigurationService configurationService, IMetroDialogManager metroDialogManager,
			IApplicationService applicationService) : base(configurationService)
		{
			// The map object is fetched once here, and every handler below checks features against
			// that same object.
			_featureMap = deviceService.GetFeatureMap();
			_deviceService = deviceService;
			_dialogManager = metroDialogManager;

			// init view models
			BleSensorConfigurationViewModel = new Adm3xBleSensor.BleSensorConfigurationViewModel(configurationService,
				metroDialogManager, deviceService.GetBlePeripheryController(), applicationService, deviceService);
			BluetoothHeadsetSettingsViewModel = new BluetoothHeadsetSettingsViewModel(deviceService, configurationService);
			this.AvailableBluetoothPeripheryTypes = new ObservableCollection<BluetoothPeripheryType>();

			// Passing true means the handler also receives messages whose runtime type implements
			// or derives from IConfiguration. The token strings must match the sender's strings
			// exactly, or the handlers never run.
			Messenger.Default.Register<IConfiguration>(this, "ConfigurationReadAndLoaded", true,
				OnConfigurationReadAndLoaded);
			Messenger.Default.Register<IConfiguration>(this, "ConfigurationSaving", true, OnConfigurationSaving);
			Messenger.Default.Register<IConfiguration>(this, "ConfigurationLoading", true, OnConfigurationLoading);
		}

		#region Binding Properties

		private int _indoorConfigure;
		private int _beaconConfigure;

		[NotifyConfigurationChanged]
		public int IndoorConfigure
		{
			get => _indoorConfigure;
			set
			{
				// The early return keeps a reload with an unchanged value from raising a property
				// change.
				if (value == _indoorConfigure)
					return;

				_indoorConfigure = value;

				RaisePropertyChanged("IndoorConfigure");
			}
		}

		[NotifyConfigurationChanged]
		public int BeaconConfigure
		{
			get => _beaconConfigure;
			set
			{
				if (value == _beaconConfigure)
					return;

				_beaconConfigure = value;

				RaisePropertyChanged("BeaconConfigure");
			}
		}

		#endregion

		#region Configuration Block

		/// <summary>
		/// Copies the stored states only when the beacon indoor navigation feature exists. It then
		/// rebuilds the periphery list from scratch, so repeated loads do not add duplicates.
		/// Headset is added before BLE_Sensor, so it becomes the default selection when both are
		/// present. For example, both features give [Headset, BLE_Sensor] with Headset selected,
		/// and only BleSensor gives [BLE_Sensor] with that selected. With neither feature the list
		/// is empty and the current selection is left as it was.
		/// </summary>
		private void OnConfigurationReadAndLoaded(IConfiguration configuration)
		{
			var indoorNavigationSetting = GetBleIndoorNavigationSettings(configuration);

			if (_featureMap.HasFeature(FeatureType.BeaconIndoorNavigationFeature))
			{
				IndoorConfigure = indoorNavigationSetting.IndoorState;
				BeaconConfigure = indoorNavigationSetting.BeaconState;
			}

			this.AvailableBluetoothPeripheryTypes.Clear();

			if (_featureMap.HasFeature(FeatureType.Headset))
				this.AvailableBluetoothPeripheryTypes.Add(BluetoothPeripheryType.Headset);

			if (_featureMap.HasFeature(FeatureType.BleSensor))
				this.AvailableBluetoothPeripheryTypes.Add(BluetoothPeripheryType.BLE_Sensor);

			if (this.AvailableBluetoothPeripheryTypes.Count > 0)
				this.SelectedPeripheryType = this.AvailableBluetoothPeripheryTypes[0];
		}

		/// <summary>
		/// Writes the two bound values into the configuration's settings object only when the
		/// feature exists. The periphery list and the selection are not touched here.
		/// </summary>
		private void OnConfigurationSaving(IConfiguration configuration)
		{
			if (_featureMap.HasFeature(FeatureType.BeaconIndoorNavigationFeature))
			{
				var indoorNavigationSetting = GetBleIndoorNavigationSettings(configuration);
				indoorNavigationSetting.BeaconState = BeaconConfigure;
				indoorNavigationSetting.IndoorState = IndoorConfigure;
			}
		}

		/// <summary>
		/// Does the same work as OnConfigurationReadAndLoaded, step for step, so either token
		/// leaves the view model in the same state.
		/// </summary>
		private void OnConfigurationLoading(IConfiguration configuration)
		{
			var indoorNavigationSetting = GetBleIndoorNavigationSettings(configuration);

			if (_featureMap.HasFeature(FeatureType.BeaconIndoorNavigationFeature))
			{
				IndoorConfigure = indoorNavigationSetting.IndoorState;
				BeaconConfigure = indoorNavigationSetting.BeaconState;
			}

			this.AvailableBluetoothPeripheryTypes.Clear();

			if (_featureMap.HasFeature(FeatureType.Headset))
				this.AvailableBluetoothPeripheryTypes.Add(BluetoothPeripheryType.Headset);

			if (_featureMap.HasFeature(FeatureType.BleSensor))
				this.AvailableBluetoothPeripheryTypes.Add(BluetoothPeripheryType.BLE_Sensor);

			if (this.AvailableBluetoothPeripheryTypes.Count > 0)
				this.SelectedPeripheryType = this.AvailableBluetoothPeripheryTypes[0];
		}

		/// <summary>
		/// Returns null when the configuration is null or has no BleIndoorNavigationSettings.
		/// Otherwise it returns the configuration's own settings object, which is what lets
		/// OnConfigurationSaving change the configuration through it.
		/// </summary>
		private IBleIndoorNavigationSettings GetBleIndoorNavigationSettings(IConfiguration configuration)
		{
			if (configuration == null)
			{
				return null;
			}

			var bleIndoorNavigationSettings = configuration?.BleIndoorNavigationSettings;

			if (bleIndoorNavigationSettings == null)
			{
				return null;
			}

			return bleIndoorNavigationSettings;
		}

		#endregion

		public override void CleanUp()
		{
			base.CleanUp();
			// After the base cleanup, the headset child is cleaned up; the null-conditional call
			// skips it when the property holds null.
			BluetoothHeadsetSettingsViewModel?.CleanUp();
		}
	}
}
