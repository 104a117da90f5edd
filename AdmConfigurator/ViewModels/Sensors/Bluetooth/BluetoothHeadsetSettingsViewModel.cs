/*
 * Composes the Bluetooth headset settings screen from three child view models: scanning and
 * connection, both built on the device service, and general headset settings built on the
 * configuration service. The children are created once in the constructor and exposed as bindable
 * properties. Cleanup is forwarded to the scan and connection children.
 */
using GalaSoft.MvvmLight;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.ViewModels.Sensors.Headset;

namespace AdmConfigurator.ViewModels.Sensors.Bluetooth
{
    /// <summary>
    /// Вью-модель настроек датчика, подключенного по протоколу Bluetooth
    /// </summary>
    internal class BluetoothHeadsetSettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// The controller fetched here is passed only to the connection child; the scan child asks
        /// the same device service for its own controller in its constructor.
        /// </summary>
        public BluetoothHeadsetSettingsViewModel(IDeviceService deviceService,
                                                 IConfigurationService configurationService)
        {
            var peripheryController = deviceService.GetBluetoothPeripheryController();

            BluetoothHeadsetScanViewModel = new BluetoothHeadsetScanViewModel(deviceService);
            BluetoothHeadsetConnectionViewModel = new BluetoothHeadsetConnectionViewModel(peripheryController, 
                                                                                          deviceService);
            HeadsetGeneralSettingsViewModel = new HeadsetGeneralSettingsViewModel(configurationService);
        }

        /// <summary>
        /// ViewModel for BluetoothHeadsetScanView: is used to scan for all bluetooth devices in distance and connect HSP headphones
        /// </summary>
        public BluetoothHeadsetScanViewModel _bluetoothHeadsetScanViewModel;

        public BluetoothHeadsetScanViewModel BluetoothHeadsetScanViewModel
        {
            get { return _bluetoothHeadsetScanViewModel; }
            set
            {
                // Compares by reference, so only assigning a different instance raises the change
                // notification.
                if (_bluetoothHeadsetScanViewModel == value)
                    return;
                _bluetoothHeadsetScanViewModel = value;
                RaisePropertyChanged("BluetoothHeadsetScanViewModel");
            }
        }
        
        /// <summary>
        /// ViewModel for BluetoothHeadsetConnectionView: is used to display that headset is connected
        /// </summary>
        public BluetoothHeadsetConnectionViewModel _bluetoothHeadsetConnectionViewModel;
        public BluetoothHeadsetConnectionViewModel BluetoothHeadsetConnectionViewModel
        {
            get { return _bluetoothHeadsetConnectionViewModel; }
            set
            {
                if (_bluetoothHeadsetConnectionViewModel == value)
                    return;
                _bluetoothHeadsetConnectionViewModel = value;
                RaisePropertyChanged("BluetoothHeadsetConnectionViewModel");
            }
        }

        #region HeadsetGeneralSettingsViewModel

        private HeadsetGeneralSettingsViewModel _headsetGeneralSettingsViewModel;

        public HeadsetGeneralSettingsViewModel HeadsetGeneralSettingsViewModel
        {
            get { return _headsetGeneralSettingsViewModel; }
            set
            {
                // Uses Equals here rather than the reference comparison of the other two setters,
                // so a type that overrides Equals can suppress the notification.
                if (Equals(value, _headsetGeneralSettingsViewModel))
                    return;
                _headsetGeneralSettingsViewModel = value;
                RaisePropertyChanged("HeadsetGeneralSettingsViewModel");
            }
        }

        #endregion

        #region Handlers 

        /// <summary>
        /// The null-conditional calls skip any child that was set to null;
        /// HeadsetGeneralSettingsViewModel is not cleaned up here.
        /// </summary>
        public override void CleanUp()
        {
            base.CleanUp();
            BluetoothHeadsetScanViewModel?.CleanUp();
            BluetoothHeadsetConnectionViewModel?.CleanUp();
        }

        #endregion
    }
}
