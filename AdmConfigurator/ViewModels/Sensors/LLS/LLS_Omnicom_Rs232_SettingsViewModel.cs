/*
 * Copies the Omnicom LLS RS-232 settings between the configuration and bindable properties. In the
 * stored form, a ReplacedInputIndex of byte.MaxValue means data transmission is off. Loading and
 * saving run in response to Messenger tokens. A third message, sent when the device is prepared,
 * reads the analog input count from the feature map and sets the highest selectable input index. A
 * static helper walks the configuration to the LLS settings, yielding null when any step along the
 * way is missing.
 */
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Configuration.SensorSettings.Rs232_Settings.LLS_Omnicom;
using AdmConfigurator.Models.Device.Features;
using GalaSoft.MvvmLight.Messaging;

namespace AdmConfigurator.ViewModels.Sensors.LLS
{
    internal class LLS_Omnicom_Rs232_SettingsViewModel : ViewModelBase
    {
        private byte _address;
        private byte _replacedInputIndex;
        private bool _isDataTransmitEnabled;
        /// <summary>
        /// This is the highest zero-based analog input index; it stays 0 until a prepared device
        /// reports a nonzero input count.
        /// </summary>
        private int _analogInputMaxCount;
        private readonly IFeatureMap _featureMap;

        #region Properties
        [NotifyConfigurationChanged]
        public byte Address
        {
            get
            {
                return _address;
            }
            set
            {
                if (_address == value) return;
                _address = value;
                RaisePropertyChanged("Address");
            }
        }
        
        [NotifyConfigurationChanged]
        public byte ReplacedInputIndex
        {
            get
            {
                return _replacedInputIndex;
            }
            set
            {
                if (_replacedInputIndex == value) return;
                _replacedInputIndex = value;
                RaisePropertyChanged("ReplacedInputIndex");
            }
        }

        [NotifyConfigurationChanged]
        public bool IsDataTransmitEnabled
        {
            get { return _isDataTransmitEnabled; }
            set
            {
                if (value == _isDataTransmitEnabled) return;
                _isDataTransmitEnabled = value;
                RaisePropertyChanged("IsDataTransmitEnabled");
            }
        }

        /// <summary>
        /// This property has no configuration-change attribute, and saving never writes it, because
        /// it comes from the device rather than from the configuration.
        /// </summary>
        public int AnalogInputMaxCount
        {
            get { return _analogInputMaxCount; }
            set
            {
                if (value == _analogInputMaxCount) return;
                _analogInputMaxCount = value;
                RaisePropertyChanged("AnalogInputMaxCount");
            }
        }
        #endregion Properties

        public LLS_Omnicom_Rs232_SettingsViewModel(IFeatureMap featureMap, IConfigurationService configurationService): base (configurationService)
        {
            _featureMap = featureMap;

            Messenger.Default.Register<IConfiguration>(this, "ConfigurationLoading", true, OnConfigurationLoading);
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationSaving", true, OnConfigurationSaving);
            // This registration has no derived-message flag, and the payload is ignored.
            Messenger.Default.Register<object>(this, "DeviceIsPreparedForWork", o => OnDeviceIsPrepared());
        }

        private void OnDeviceIsPrepared()
        {
            // The guard keeps the maximum from becoming -1 when no analog inputs exist, in which
            // case the old value stays; 4 inputs give a maximum of 3.
            if (_featureMap.AnalogInputsCount > 0)
            {
                AnalogInputMaxCount = _featureMap.AnalogInputsCount-1;
            }
        }

        private void OnConfigurationLoading(IConfiguration configuration)
        {
            var lls = GetLLsOmnicomSettings(configuration);
            if (lls != null)
            {
                Address = lls.Address;
                // A stored index of 255 loads as disabled with the index reset to 0; a stored 2
                // loads as enabled with index 2. The address is copied in either case.
                IsDataTransmitEnabled = lls.ReplacedInputIndex != byte.MaxValue;
                if (IsDataTransmitEnabled)
                {
                    ReplacedInputIndex = lls.ReplacedInputIndex;
                }
                else
                {
                    ReplacedInputIndex = 0;  
                }
            }
        }

        private void OnConfigurationSaving(IConfiguration configuration)
        {
            var lls = GetLLsOmnicomSettings(configuration);
            if (lls == null) return;
            // When disabled, the sentinel 255 and address 0 are written, discarding the values
            // shown in the view; when enabled, both properties are written as they are.
            if (IsDataTransmitEnabled)
            {
                lls.ReplacedInputIndex = ReplacedInputIndex;
                lls.Address = Address;    
            }
            else
            {
                lls.ReplacedInputIndex = byte.MaxValue;
                lls.Address = 0;
            }
            
        }

        public static ILLS_Omnicom_Rs232_Settings GetLLsOmnicomSettings(IConfiguration configuration)
        {
            // Each ?. step returns null if the configuration or any intermediate settings object
            // is null, so callers need only one null check.
            return configuration?.SensorSettings?.Rs232_CommonSettings?.LLS_Omnicom_Settings;
        }
    }
}
