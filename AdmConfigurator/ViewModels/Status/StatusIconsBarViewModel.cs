/*
 * Mirrors the device's status bits and per-server connection state into bindable properties for a
 * status icon bar. It listens on the default messenger. Each poll refreshes every flag. Each
 * device identification rebuilds one server slot per supported server. Each configuration load
 * marks slots as not configured, or as disconnected when their host settings change. Slots exist
 * only after identification: polling iterates over them and configuration loading indexes them by
 * position, with _hostSettingsList remembering the last host settings seen for each slot.
 */
#region Usings And Aliases

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using GalaSoft.MvvmLight.Messaging;

using AdmConfigurator.Models;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.ServerSettings;
using AdmConfigurator.Models.Configuration.ServerSettings.HostSettings;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Device.Commands.Poll;
using AdmConfigurator.Models.Device.Features;

#endregion

namespace AdmConfigurator.ViewModels.Status
{
    /// <summary>
    /// Every setter raises a change notification only when the value actually differs, so repeated
    /// polls with identical flags cause no UI refresh.
    /// </summary>
    internal class StatusIconsBarViewModel : ViewModelBase
    {
        #region Fields

        private bool _isReloading;
        private bool _isConnectedToServer;
        /// <summary>
        /// One entry per server slot, its index matching _hostSettingsList; the handlers change
        /// items in place rather than replacing the collection.
        /// </summary>
        private ObservableCollection<ServerState> _serverStates;
        private bool _isExternalPowerConnected;
        private bool _isBatteryLowVoltage;
        private bool _isPowerHighVoltage;
        private bool _areCoordinatesValid;
        private bool _areCoordinatesFixed;
        private bool _isSecurityModeEnabled;
        private bool _isAlarmActivated;
        private bool _isCaseBroken;
        private bool _isPttActivated;
        private bool _isSdRecordEnabled;
        private GpsAnthennaState _gpsAnthennaState;
        private bool _isBlackBoxFormatting;
        private bool _supportMultipleServers;
        /// <summary>
        /// HasFeature is queried on each poll and configuration load rather than read back from
        /// SupportMultipleServers.
        /// </summary>
        private readonly IFeatureMap _featureMap;
        /// <summary>
        /// Last host settings seen for each slot, created as HostSettings(i) per slot on
        /// identification and overwritten in place after every configuration comparison.
        /// </summary>
        private readonly List<IHostSettings> _hostSettingsList;

        #endregion

        #region Properties

        public bool IsReloading
        {
            get { return _isReloading; }
            set
            {
                // Equality guard: assigning the same value raises no PropertyChanged, a pattern
                // every setter below repeats.
                if (value == _isReloading)
                {
                    return;
                }
                _isReloading = value;
                RaisePropertyChanged("IsReloading");
            }
        }

        public bool IsConnectedToServer
        {
            get { return _isConnectedToServer; }
            set
            {
                if (value == _isConnectedToServer)
                {
                    return;
                }
                _isConnectedToServer = value;
                RaisePropertyChanged("IsConnectedToServer");
            }
        }

        public ObservableCollection<ServerState> ServerStates
        {
            get { return _serverStates; }
            set
            {
                // Equals on the collection compares references here, so only assigning a different
                // instance notifies; item edits rely on the collection's own change events.
                if (Equals(value, _serverStates))
                {
                    return;
                }
                _serverStates = value;
                RaisePropertyChanged("ServerStates");
            }
        }

        public bool IsExternalPowerConnected
        {
            get { return _isExternalPowerConnected; }
            set
            {
                if (value == _isExternalPowerConnected)
                {
                    return;
                }
                _isExternalPowerConnected = value;
                RaisePropertyChanged("IsExternalPowerConnected");
            }
        }

        public bool IsBatteryLowVoltage
        {
            get { return _isBatteryLowVoltage; }
            set
            {
                if (value == _isBatteryLowVoltage)
                {
                    return;
                }
                _isBatteryLowVoltage = value;
                RaisePropertyChanged("IsBatteryLowVoltage");
            }
        }

        public bool IsPowerHighVoltage
        {
            get { return _isPowerHighVoltage; }
            set
            {
                if (value == _isPowerHighVoltage)
                {
                    return;
                }
                _isPowerHighVoltage = value;
                RaisePropertyChanged("IsPowerHighVoltage");
            }
        }

        public bool AreCoordinatesValid
        {
            get { return _areCoordinatesValid; }
            set
            {
                if (value == _areCoordinatesValid)
                {
                    return;
                }
                _areCoordinatesValid = value;
                RaisePropertyChanged("AreCoordinatesValid");
            }
        }

        public bool AreCoordinatesFixed
        {
            get { return _areCoordinatesFixed; }
            set
            {
                if (value == _areCoordinatesFixed)
                {
                    return;
                }
                _areCoordinatesFixed = value;
                RaisePropertyChanged("AreCoordinatesFixed");
            }
        }

        public bool IsSecurityModeEnabled
        {
            get { return _isSecurityModeEnabled; }
            set
            {
                if (value == _isSecurityModeEnabled)
                {
                    return;
                }
                _isSecurityModeEnabled = value;
                RaisePropertyChanged("IsSecurityModeEnabled");
            }
        }

        public bool IsAlarmActivated
        {
            get { return _isAlarmActivated; }
            set
            {
                if (value == _isAlarmActivated)
                {
                    return;
                }
                _isAlarmActivated = value;
                RaisePropertyChanged("IsAlarmActivated");
            }
        }

        public bool IsCaseBroken
        {
            get { return _isCaseBroken; }
            set
            {
                if (value == _isCaseBroken)
                {
                    return;
                }
                _isCaseBroken = value;
                RaisePropertyChanged("IsCaseBroken");
            }
        }

        public bool IsPttActivated
        {
            get { return _isPttActivated; }
            set
            {
                if (value == _isPttActivated)
                {
                    return;
                }
                _isPttActivated = value;
                RaisePropertyChanged("IsPttActivated");
            }
        }

        public bool IsSdRecordEnabled
        {
            get { return _isSdRecordEnabled; }
            set
            {
                if (value == _isSdRecordEnabled)
                {
                    return;
                }
                _isSdRecordEnabled = value;
                RaisePropertyChanged("IsSdRecordEnabled");
            }
        }

        public GpsAnthennaState GpsAnthennaState
        {
            get { return _gpsAnthennaState; }
            set
            {
                if (value == _gpsAnthennaState)
                {
                    return;
                }
                _gpsAnthennaState = value;
                RaisePropertyChanged("GpsAnthennaState");
            }
        }

        public bool IsBlackBoxFormatting
        {
            get { return _isBlackBoxFormatting; }
            set
            {
                if (value == _isBlackBoxFormatting)
                {
                    return;
                }
                _isBlackBoxFormatting = value;
                RaisePropertyChanged("IsBlackBoxFormatting");
            }
        }

        /// <summary>
        /// Set on identification only; the poll and configuration handlers ask the feature map
        /// directly instead of reading this.
        /// </summary>
        public bool SupportMultipleServers
        {
            get { return _supportMultipleServers; }
            set
            {
                if (value == _supportMultipleServers)
                {
                    return;
                }
                _supportMultipleServers = value;
                RaisePropertyChanged("SupportMultipleServers");
            }
        }

        #endregion

        #region Constructors

        public StatusIconsBarViewModel(IFeatureMap featureMap)
        {
            _featureMap = featureMap;

            // Both lists start empty and get entries only when device identification is updated.
            ServerStates = new ObservableCollection<ServerState>();
            _hostSettingsList = new List<IHostSettings>();

            // The true argument also delivers messages whose type derives from IPollData; the
            // token string must match the sender's token exactly.
            Messenger.Default.Register<IPollData>(this, "DevicePolled", true, OnDevicePolled);
            Messenger.Default.Register<bool>(this, "BlackBoxFormatStateChanged", isBBformatting =>
                                                                                  {
                                                                                      IsBlackBoxFormatting =
                                                                                        isBBformatting;
                                                                                  });
            // The identification payload is ignored; only the fact of an update matters, because
            // the slot count comes from the feature map.
            Messenger.Default.Register<DeviceIdentificationData>(this, "DeviceIdentificationUpdated",
                                                                  o => { OnDevieceIdentificationUpdated(); });
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationLoading", true, OnConfigurationLoading);
        }

        #endregion

        #region Handlers

        /// <summary>
        /// Rebuilds the slots from scratch; clearing first means a device with fewer servers than
        /// the previous one leaves no stale entries. Example: ServerMaxCount 3 gives three
        /// NotConfigured states and host settings 0, 1 and 2.
        /// </summary>
        private void OnDevieceIdentificationUpdated()
        {
            SupportMultipleServers = _featureMap.HasFeature(FeatureType.MultiServerSupport);
            ServerStates.Clear();
            _hostSettingsList.Clear();
            for (int i = 0; i < _featureMap.ServerMaxCount; i++)
            {
                ServerStates.Add(ServerState.NotConfigured);
                _hostSettingsList.Add(new HostSettings(i));
            }
        }

        /// <summary>
        /// Compares each configured server's host settings with the last ones seen and marks
        /// changed slots Disconnected until a poll updates them; missing or blank hosts become
        /// NotConfigured, and unchanged non-blank slots keep their current state.
        /// </summary>
        private void OnConfigurationLoading(IConfiguration configuration)
        {
            if (configuration == null)
            {
                return;
            }

            // Single-server devices track connection through IsConnectedToServer instead, so slot
            // states are left alone.
            if (!_featureMap.HasFeature(FeatureType.MultiServerSupport))
            {
                return;
            }

            List<IServerSettings> currentServerSettingsList = configuration?.ServerSettingsList;
            if (currentServerSettingsList == null
                || currentServerSettingsList.Count == 0)
            {
                return;
            }

            // Stops at the shorter of the configuration list and the slot limit: 3 server entries
            // with ServerMaxCount 2 visit indices 0 and 1 only.
            for (int i = 0; (i < currentServerSettingsList.Count) && (i < _featureMap.ServerMaxCount); i++)
            {
                IHostSettings newHostSettings = null;
                // The try/finally makes the copy below run even when a continue skips the rest of
                // the body.
                try
                {
                    newHostSettings = currentServerSettingsList[i]?.HostSettings;
                    if (newHostSettings == null)
                    {
                        ServerStates[i] = ServerState.NotConfigured;
                        continue;
                    }

                    if (string.IsNullOrWhiteSpace(newHostSettings.Address))
                    {
                        ServerStates[i] = ServerState.NotConfigured;
                        continue;
                    }

                    // Example: same address and port but a different protocol type compares
                    // unequal, so the slot shows Disconnected.
                    if (!AreHostSettingsEqual(_hostSettingsList[i], newHostSettings))
                    {
                        ServerStates[i] = ServerState.Disconnected;
                    }
                }
                finally
                {
                    // Records the new settings as the baseline for the next load; a null
                    // newHostSettings leaves the stored settings untouched, while a blank address
                    // is still copied.
                    CopyHostSettings(_hostSettingsList[i], newHostSettings);
                }
            }
        }

        /// <summary>
        /// Null-tolerant comparison: two nulls are equal, a single null is unequal, otherwise
        /// Address, Port and ProtocolType must all match.
        /// </summary>
        private bool AreHostSettingsEqual(IHostSettings currentSettings, IHostSettings newSettings)
        {
            if (currentSettings == null
                && newSettings == null)
            {
                return true;
            }

            if (currentSettings == null
                || newSettings == null)
            {
                return false;
            }

            return (currentSettings.Address == newSettings.Address)
                   && (currentSettings.Port == newSettings.Port)
                   && (currentSettings.ProtocolType == newSettings.ProtocolType);
        }

        /// <summary>
        /// Translates one poll's StatusFlags into every icon property; all properties are
        /// reassigned on each poll, but the setters' guards keep unchanged ones silent.
        /// </summary>
        private void OnDevicePolled(IPollData pollData)
        {
            if (pollData == null)
            {
                return;
            }

            StatusFlags statusFlags = pollData.StatusFlags;

            IsAlarmActivated                = statusFlags.HasFlag(StatusFlags.IsAlarmActivated);
            IsBatteryLowVoltage             = statusFlags.HasFlag(StatusFlags.BatteryLowVoltage);
            IsCaseBroken                    = statusFlags.HasFlag(StatusFlags.CaseBroken);

            // Without multi-server support the ServerConnectionLost bit alone drives
            // IsConnectedToServer and ServerStates is not touched.
            if (!_featureMap.HasFeature(FeatureType.MultiServerSupport))
            {
                IsConnectedToServer             = !statusFlags.HasFlag(StatusFlags.ServerConnectionLost);
            }
            else
            {
                for (int i = 0; i < ServerStates.Count; i++)
                {
                    // Unconfigured slots keep that state whatever the flags say.
                    if (ServerStates[i] == ServerState.NotConfigured)
                    {
                        continue;
                    }

                    // A slot index not matched by a case keeps false and so shows Disconnected.
                    bool isEnabled = false;
                    switch (i)
                    {
                        case 0:
                            isEnabled = !statusFlags.HasFlag(StatusFlags.ServerConnectionLost);
                            break;
                        case 1:
                            isEnabled = !statusFlags.HasFlag(StatusFlags.SecurityModeEnabled);
                            break;
                    }

                    ServerStates[i] = isEnabled ? ServerState.Connected : ServerState.Disconnected;
                }
            }
            // Several bits report a fault, so their properties invert them: a set
            // ExternalPowerDisconnected bit makes IsExternalPowerConnected false.
            IsExternalPowerConnected        = !statusFlags.HasFlag(StatusFlags.ExternalPowerDisconnected);
            IsPttActivated                  = statusFlags.HasFlag(StatusFlags.PttButtonIsPressed);
            IsSecurityModeEnabled           = statusFlags.HasFlag(StatusFlags.SecurityModeEnabled);
            IsSdRecordEnabled               = statusFlags.HasFlag(StatusFlags.SdCardRecordingEnabled);
            AreCoordinatesValid             = !statusFlags.HasFlag(StatusFlags.CoordinatesAreInvalid);
            AreCoordinatesFixed             = statusFlags.HasFlag(StatusFlags.StayFixedCoordinates);

            // Broken outranks a short circuit: with both bits set the state is Broken; with
            // neither it is OK.
            bool gpsAnthennaShortCircuit    = statusFlags.HasFlag(StatusFlags.GpsAnthennaShortCircuit);
            if (statusFlags.HasFlag(StatusFlags.GpsAnthennaBroken))
            {
                GpsAnthennaState = GpsAnthennaState.Broken;
            }
            else if (gpsAnthennaShortCircuit)
            {
                GpsAnthennaState = GpsAnthennaState.ShortCircuit;
            }
            else
            {
                GpsAnthennaState = GpsAnthennaState.OK;
            }
        }

        /// <summary>
        /// Copies field by field into the existing instance so the slot keeps its HostSettings
        /// object; does nothing if either side is null.
        /// </summary>
        private void CopyHostSettings(IHostSettings currentSettings, IHostSettings newSettings)
        {
            if (currentSettings == null
                || newSettings == null)
            {
                return;
            }

            currentSettings.Address         = newSettings.Address;
            currentSettings.Port            = newSettings.Port;
            currentSettings.ProtocolType    = newSettings.ProtocolType;
        }

        #endregion
    }
}
