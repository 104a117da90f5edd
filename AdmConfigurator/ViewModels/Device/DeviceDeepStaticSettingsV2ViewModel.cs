/*
 * Mirrors the deep-static V2 beacon settings of a configuration into bindable properties. On a
 * "ConfigurationLoading" message it copies the mode and enter timeout out of
 * BeaconSettings.DeepStaticV2Settings. On "ConfigurationSaving" it writes the current property
 * values back onto that same settings object. Setting the mode also recomputes
 * IsDeepStaticEnabled, so the flag follows whichever mode was last loaded or chosen. When the
 * configuration, its beacon settings or the deep-static settings are null, loading leaves the
 * timeout at zero and the mode unchanged, and saving writes nothing.
 */
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.BeaconSettings;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Features;
using GalaSoft.MvvmLight.Messaging;
using Peldevio.Localization;

namespace AdmConfigurator.ViewModels.Device
{
    /// <summary>
    /// View model for managing deep static configuration on hardware V2 devices.
    /// </summary>
    internal class DeviceDeepStaticSettingsV2ViewModel : ViewModelBase
    {
        #region Private fields

        private bool _isDeepStaticEnabled;
        private uint _deepStaticEnterTimeoutSeconds;
        private DeepStaticV2Mode _deepStaticV2Mode;
        private bool _isConfigurationLoading;
        private readonly IFeatureMap _featureMap;

        #endregion

        #region Public properties

        /// <summary>
        /// Whether deep static mode is enabled. True when mode is not Disabled.
        /// </summary>
        [NotifyConfigurationChanged]
        public bool IsDeepStaticEnabled
        {
            get => _isDeepStaticEnabled;
            set
            {
                // Equal values return early, so no change notification fires when a binding or a
                // load writes back the value already held.
                if (value == _isDeepStaticEnabled)
                {
                    return;
                }

                _isDeepStaticEnabled = value;
                RaisePropertyChanged(nameof(IsDeepStaticEnabled));
            }
        }

        /// <summary>
        /// Duration (seconds) to remain in static state before entering deep-static mode.
        /// </summary>
        [NotifyConfigurationChanged]
        public uint DeepStaticEnterTimeoutSeconds
        {
            get => _deepStaticEnterTimeoutSeconds;
            set
            {
                if (value == _deepStaticEnterTimeoutSeconds)
                {
                    return;
                }

                _deepStaticEnterTimeoutSeconds = value;
                RaisePropertyChanged(nameof(DeepStaticEnterTimeoutSeconds));
            }
        }

        /// <summary>
        /// Deep static V2 mode.
        /// </summary>
        [NotifyConfigurationChanged]
        public DeepStaticV2Mode DeepStaticV2Mode
        {
            get => _deepStaticV2Mode;
            set
            {
                if (value == _deepStaticV2Mode)
                {
                    return;
                }

                _deepStaticV2Mode = value;
                // Keep IsDeepStaticEnabled in sync with mode for UI binding
                IsDeepStaticEnabled = _deepStaticV2Mode != DeepStaticV2Mode.None;
                RaisePropertyChanged(nameof(DeepStaticV2Mode));
            }
        }

        #endregion

        #region Constructor

        public DeviceDeepStaticSettingsV2ViewModel(IConfigurationService configurationService, IFeatureMap featureMap)
            : base(configurationService)
        {
            _featureMap = featureMap;

            // Defaults
            DeepStaticEnterTimeoutSeconds = 0;

            // Messenger
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationLoading", true, OnConfigurationLoading);
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationSaving", true, OnConfigurationSaving);
        }

        #endregion

        #region Configuration handling

        private void OnConfigurationLoading(IConfiguration configuration)
        {
            try
            {
                _isConfigurationLoading = true;

                // Defaults first
                DeepStaticEnterTimeoutSeconds = 0;

                var ds = GetDeepStaticV2Settings(configuration);
                if (ds != null)
                {
                    // Mode
                    DeepStaticV2Mode = ds.DeepStaticV2Mode;

                    // Enter timeout
                    DeepStaticEnterTimeoutSeconds = ds.DeepStaticModeEnterTimeout;
                }
            }
            finally
            {
                // The finally block clears the loading flag even when reading the settings throws.
                _isConfigurationLoading = false;
            }
        }

        private void OnConfigurationSaving(IConfiguration configuration)
        {
            // Values are assigned onto whatever DeepStaticV2Settings the configuration returns,
            // and nothing is created when that lookup yields null.
            var ds = GetDeepStaticV2Settings(configuration);
            if (ds != null)
            {
                // Mode
                ds.DeepStaticV2Mode = DeepStaticV2Mode;

                // Timeout
                ds.DeepStaticModeEnterTimeout = DeepStaticEnterTimeoutSeconds;
            }
        }

        /// <summary>
        /// Walks configuration, then BeaconSettings, then DeepStaticV2Settings, returning null at
        /// the first missing link, so both handlers need only one null check.
        /// </summary>
        private IDeepStaticV2Settings GetDeepStaticV2Settings(IConfiguration configuration)
        {
            if (configuration == null)
            {
                return null;
            }

            var beaconSettings = configuration.BeaconSettings;
            if (beaconSettings == null)
            {
                return null;
            }

            return beaconSettings.DeepStaticV2Settings;
        }

        #endregion
    }
}
