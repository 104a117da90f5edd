/*
 * Keeps the server part of the device configuration in step with two host editors and one protocol
 * editor. The constructor builds the protocol view model and host view models for indexes 0 and 1.
 * It also listens to each host's enabled-state event and subscribes to configuration loading,
 * saving and device-identification messages. Loading and saving use protocol settings from the
 * first list entry only, and host settings only when the list length equals the feature map's
 * server count. With multi-server support, the handlers clear CanDisableServer on the last enabled
 * server so it cannot be switched off.
 */
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Configuration.ServerSettings;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.ViewModels.Server.ServerSettings;
using GalaSoft.MvvmLight.Messaging;
using System.Globalization;

namespace AdmConfigurator.ViewModels.Server
{
    internal class ServerConfigurationViewModel : ViewModelBase
    {
        /// <summary>
        /// Starts false and is refreshed from the feature map whenever device identification is
        /// announced. It is passed to each host's Load and gates the disable-lock logic.
        /// </summary>
        private bool _supportedMultiServerConfiguration;
        private HostSettingsViewModel _host0ViewModel;
        private HostSettingsViewModel _host1ViewModel;
        private ProtocolSettingsViewModel _protocolSettingsViewModel;

        private readonly IFeatureMap _featureMap;
        /// <summary>
        /// Holds the same two objects as Host0ViewModel and Host1ViewModel, in index order, so
        /// entry i of the configuration's server list maps to host i. The loops index it up to the
        /// feature map's server count.
        /// </summary>
        private readonly HostSettingsViewModel[] _hostSettingsViewModels;
        
        public bool SupportedMultiServerConfiguration
        {
            get { return _supportedMultiServerConfiguration; }
            // Unlike the other setters there is no equality check, so every assignment raises a
            // notification even when the value is unchanged.
            set
            {
                _supportedMultiServerConfiguration = value;
                RaisePropertyChanged(() => SupportedMultiServerConfiguration);
            }
        }

        public HostSettingsViewModel Host0ViewModel
        {
            get { return _host0ViewModel; }
            set
            {
                if (Equals(value, _host0ViewModel))
                    return;

                _host0ViewModel = value;
                RaisePropertyChanged(() => Host0ViewModel);
            }
        }

        public HostSettingsViewModel Host1ViewModel
        {
            get { return _host1ViewModel; }
            set
            {
                if (Equals(value, _host1ViewModel))
                    return;

                _host1ViewModel = value;
                RaisePropertyChanged(() => Host1ViewModel);
            }
        }

        public ProtocolSettingsViewModel ProtocolSettingsViewModel
        {
            get { return _protocolSettingsViewModel; }
            set
            {
                if (Equals(value, _protocolSettingsViewModel))
                    return;

                _protocolSettingsViewModel = value;
                RaisePropertyChanged(() => ProtocolSettingsViewModel);
            }
        }

        public ServerConfigurationViewModel(IDeviceService deviceService, IConfigurationService confugrationService)
        {
            // The feature map is kept and queried again on each identification message and each
            // load or save, not read only once.
            _featureMap = deviceService.GetFeatureMap();

            ProtocolSettingsViewModel = new ProtocolSettingsViewModel(confugrationService, deviceService);
            SupportedMultiServerConfiguration = false;
            Host0ViewModel = new HostSettingsViewModel(0, deviceService, confugrationService);
            Host1ViewModel = new HostSettingsViewModel(1, deviceService, confugrationService);

            _hostSettingsViewModels = new[]
            {
                Host0ViewModel,
                Host1ViewModel
            };

            foreach (var item in _hostSettingsViewModels)
            {
                item.ServerEnabledStateChanged += OnServerEnabledStateChanged;
            }

            // The true argument also delivers messages whose content type derives from
            // IConfiguration. The token strings must match the ones the senders use.
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationLoading", true, OnConfigurationLoading);
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationSaving", true, OnConfigurationSaving);
            // The message content is ignored; only the arrival of the message triggers a re-read
            // of the feature map.
            Messenger.Default.Register<DeviceIdentificationData>(this, "DeviceIdentificationUpdated", o => OnDeviceIdentificationUpdated());
        }

        public override void CleanUp()
        {
            base.CleanUp();

            // Detaches the enabled-state handlers attached in the constructor; null entries are
            // skipped.
            foreach (var item in _hostSettingsViewModels)
            {
                if (item != null)
                    item.ServerEnabledStateChanged -= OnServerEnabledStateChanged;
            }
        }

        private void OnDeviceIdentificationUpdated()
        {
            SupportedMultiServerConfiguration = _featureMap.HasFeature(FeatureType.MultiServerSupport);
        }

        private void OnConfigurationLoading(IConfiguration configuration)
        {
            var serversSettings = configuration?.ServerSettingsList;
            if (serversSettings == null || serversSettings.Count == 0)
                return;

            // Protocol settings are taken from the first entry only, even when several servers are
            // listed.
            var serverSettingsItem = serversSettings[0];
            if (serverSettingsItem != null)
            {
                ProtocolSettingsViewModel.Load(serverSettingsItem.ProtocolSettings);
            }

            // If the list length differs from the device's server count, protocol settings stay
            // loaded but no host is touched. Example: with a server count of 2 and a one-entry
            // list, only the protocol editor is filled.
            if (serversSettings.Count != _featureMap.ServerMaxCount)
            {
                return;
            }

            for (int i = 0; i < _featureMap.ServerMaxCount; i++)
            {
                var serverSettings = serversSettings[i];
                if (serverSettings != null)
                    _hostSettingsViewModels[i].Load(serverSettings.HostSettings, SupportedMultiServerConfiguration);
            }
            
            // Runs after every host has loaded its enabled state, so the count of enabled servers
            // covers the whole loaded configuration.
            if (SupportedMultiServerConfiguration)
            {
                TurnOffDisableServerFunctionIfNeed();
            }

            // Presets are refreshed in a separate pass after loading and locking, using the
            // current UI culture, and only for hosts whose entry was present.
            for (int i = 0; i < _featureMap.ServerMaxCount; i++)
            {
                if (serversSettings[i] != null)
                    _hostSettingsViewModels[i].UpdatePresets(CultureInfo.CurrentUICulture);
            }
        }

        private void OnConfigurationSaving(IConfiguration configuration)
        {
            var serversSettings = configuration.ServerSettingsList;
            if (serversSettings == null || serversSettings.Count == 0)
                return;

            IServerSettings serverSettingsItem = serversSettings[0];
            if (serverSettingsItem != null)
            {
                ProtocolSettingsViewModel.Save(serverSettingsItem.ProtocolSettings);
            }

            // Same length rule as loading: host settings are written back only when the list size
            // matches the server count.
            if (serversSettings.Count != _featureMap.ServerMaxCount)
            {
                return;
            }

            for (int i = 0; i < _featureMap.ServerMaxCount; i++)
            {
                var serverSettings = serversSettings[i];
                if (serverSettings != null)
                    _hostSettingsViewModels[i].Save(serverSettings.HostSettings);
            }
        }

        /// <summary>
        /// Ignored without multi-server support. Enabling a server lifts the lock on every host,
        /// while disabling one checks whether only one enabled server is left.
        /// </summary>
        private void OnServerEnabledStateChanged(object sender, ServerEnabledStateChangedEventArgs args)
        {
            if (!SupportedMultiServerConfiguration)
                return;

            if (args.NewState)
            {
                TurnOnDisableServerFunction();
            }
            else
            {
                TurnOffDisableServerFunctionIfNeed();
            }
        }

        /// <summary>
        /// Example: with two hosts, disabling host 1 leaves host 0 as the only enabled one, so host
        /// 0's CanDisableServer becomes false. With none or both enabled, nothing changes here. The
        /// flag is set back only by TurnOnDisableServerFunction.
        /// </summary>
        private void TurnOffDisableServerFunctionIfNeed()
        {
            HostSettingsViewModel enabledViewModel = null;
            
            int enabledCount = 0;
            for (int i = 0; i < _featureMap.ServerMaxCount; i++)
            {
                var hostSettingsViewModel = _hostSettingsViewModels[i];
                if (hostSettingsViewModel.IsServerEnabled)
                {
                    enabledViewModel = hostSettingsViewModel;
                    enabledCount++;
                }
            }

            if (enabledCount == 1 && enabledViewModel != null)
            {
                enabledViewModel.CanDisableServer = false;
            }
        }

        /// <summary>
        /// Sets CanDisableServer on every host up to the server count, so after any enable no host
        /// stays locked.
        /// </summary>
        private void TurnOnDisableServerFunction()
        {
            for (int i = 0; i < _featureMap.ServerMaxCount; i++)
            {
                _hostSettingsViewModels[i].CanDisableServer = true;
            }
        }
    }
}
