/*
 * Shows the device's communication state: the GSM signal text, which SIM the last poll reported,
 * the last packet index and one child view model per server. All input arrives through MVVM Light
 * Messenger tokens registered in the constructor. The identification message must come first,
 * because it creates the server view models that the GSM-state and configuration handlers index by
 * position; until then the configuration handler returns early. The feature map is read on each
 * message to decide whether a handler applies and how many servers exist.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AdmConfigurator.Models;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Device.Commands.Poll;
using AdmConfigurator.Models.Device.Features;
using GalaSoft.MvvmLight.Messaging;
using Peldevio.Localization.Properties;
using Peldevio.UI.Converters;

namespace AdmConfigurator.ViewModels.Monitoring
{
    internal class MonitoringCommunicationViewModel : ViewModelBase
    {
        // ------------------------------------------------------------------------------------

        #region Public fields

        private string _gsmSignalLevelText;
        public string GsmSignalLevelText
        {
            get
            {
                return _gsmSignalLevelText;
            }
            set
            {
                if (value == _gsmSignalLevelText)
                {
                    return;
                }

                _gsmSignalLevelText = value;
                RaisePropertyChanged("GsmSignalLevelText");
            }
        }

        private byte _activeSimIndex;
        public byte ActiveSimIndex
        {
            get
            {
                return _activeSimIndex;
            }
            set
            {
                if (value == _activeSimIndex)
                {
                    return;
                }

                _activeSimIndex = value;
                RaisePropertyChanged("ActiveSimIndex");
            }
        }

        private ushort _lastPacketIndex;
        public ushort LastPacketIndex
        {
            get
            {
                return _lastPacketIndex;
            }
            set
            {
                if (value == _lastPacketIndex)
                {
                    return;
                }

                _lastPacketIndex = value;
                RaisePropertyChanged("LastPacketIndex");
            }
        }

        private bool _supportMultipleServers;
        public bool SupportMultipleServers
        {
            get
            {
                return _supportMultipleServers;
            }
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

        /// <summary>
        /// Holds one entry per server slot, with entry i standing for server i. The instance is
        /// created once in the constructor and then cleared and refilled in place, so bindings to
        /// it stay attached.
        /// </summary>
        private ObservableCollection<MonitoringServerViewModel> _serverViewModels;
        public ObservableCollection<MonitoringServerViewModel> ServerViewModels
        {
            get
            {
                return _serverViewModels;
            }
            set
            {
                if (Equals(value, _serverViewModels))
                {
                    return;
                }

                _serverViewModels = value;
                RaisePropertyChanged("ServerViewModels");
            }
        }

        #endregion

        // ------------------------------------------------------------------------------------

        #region Private fields

        private readonly IFeatureMap _featureMap;
        /// <summary>
        /// One converter for GsmStateError descriptions, built once and handed to every server view
        /// model.
        /// </summary>
        private readonly EnumDescriptionTypeConverter _enumToDescriptionConverter;

        #endregion 

        // ------------------------------------------------------------------------------------

        #region Constructors

        public MonitoringCommunicationViewModel(IFeatureMap featureMap)
        {
            _featureMap = featureMap;
            // The true argument also delivers messages whose type derives from or implements the
            // registered type, so any IPollData implementation sent with the DevicePolled token
            // reaches OnDevicePolled.
            Messenger.Default.Register<IPollData>(
                this, "DevicePolled", true, OnDevicePolled);
            Messenger.Default.Register<byte>(
                this, "GsmSignalLevelUpdated", true, OnGsmSignalLevelUpdated);
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationLoading", true, OnConfigurationLoading);
            // These two registrations omit that argument, so only messages of exactly the
            // registered type are delivered.
            Messenger.Default.Register<List<Tuple<GsmStateError, GsmStateProgress>>>(
                this, "GsmStateUpdated", OnGsmStateUpdated);
            Messenger.Default.Register<DeviceIdentificationData>(this, "DeviceIdentificationUpdated", o => OnDeviceIdentificaitonUpdated());

            GsmSignalLevelText = Resources.StatusGsmSignalNoRegistartionToolTip;
            _enumToDescriptionConverter = new EnumDescriptionTypeConverter(typeof(GsmStateError));
            ServerViewModels = new ObservableCollection<MonitoringServerViewModel>();
        }

        #endregion

        // ------------------------------------------------------------------------------------

        #region Private methods

        private void OnDeviceIdentificaitonUpdated()
        {
            // The identification payload is not read; the feature map supplies the counts. Each
            // call discards the old server view models and creates ServerMaxCount new ones, so
            // per-server state is lost until the next GSM-state or configuration message.
            SupportMultipleServers = _featureMap.HasFeature(FeatureType.MultiServerSupport);
            ServerViewModels.Clear();
            for (var i = 0; i < _featureMap.ServerMaxCount; i++)
            {
                ServerViewModels.Add(new MonitoringServerViewModel(i, _enumToDescriptionConverter, _featureMap.HasFeature(FeatureType.GsmStateMonitoring)));
            }
        }

        /// <summary>
        /// Applies one (error, progress) pair per server by position. A null, empty or
        /// shorter-than-ServerMaxCount list is dropped whole, and entries beyond ServerMaxCount are
        /// ignored. For example, with ServerMaxCount 2 and a list of 3, pairs 0 and 1 go to servers
        /// 0 and 1.
        /// </summary>
        private void OnGsmStateUpdated(List<Tuple<GsmStateError, GsmStateProgress>> stateList)
        {
            if (!_featureMap.HasFeature(FeatureType.GsmStateMonitoring))
            {
                return;
            }

            if (stateList == null ||
                stateList.Count == 0 ||
                stateList.Count < _featureMap.ServerMaxCount)
            {
                return;
            }

            for (var i = 0; i < _featureMap.ServerMaxCount; i++)
            {
                ServerViewModels[i].UpdateState(stateList[i]);
            }
        }

        private void OnGsmSignalLevelUpdated(byte gsmSignalLevel)
        {
            // A level of 0 shows the no-registration text; any other value is shown as a
            // percentage, so 73 becomes "73%".
            GsmSignalLevelText = gsmSignalLevel == 0 ? Resources.StatusGsmSignalNoRegistartionToolTip : string.Format("{0}%", gsmSignalLevel);
        }

        private void OnDevicePolled(IPollData pollData)
        {
            if (pollData == null)
            {
                return;
            }
            var sf = pollData.StatusFlags;

            // Convert.ToByte turns the flag into 1 when Sim1IsUsed is set and 0 otherwise.
            ActiveSimIndex = Convert.ToByte(sf.HasFlag(StatusFlags.Sim1IsUsed));
            LastPacketIndex = pollData.LastPacketIndex;
        }

        /// <summary>
        /// Copies host settings from a loading configuration into the matching server view models.
        /// It does nothing unless the configuration lists at least ServerMaxCount server settings
        /// and server view models already exist for all slots.
        /// </summary>
        private void OnConfigurationLoading(IConfiguration configuration)
        {
            var serverSettings = configuration?.ServerSettingsList;
            if (serverSettings == null ||
                serverSettings.Count == 0 ||
                serverSettings.Count < _featureMap.ServerMaxCount ||
                ServerViewModels.Count < _featureMap.ServerMaxCount)
            {
                return;
            }

            for (var i = 0; i < _featureMap.ServerMaxCount; i++)
            {
                var currentHostSettings = serverSettings[i]?.HostSettings;
                // An entry is applied only when its own ServerIndex equals its position in the
                // list; null entries and entries out of place are skipped, leaving that server's
                // view model as it was.
                if (currentHostSettings == null ||
                    currentHostSettings.ServerIndex != i)
                {
                    continue;
                }

                ServerViewModels[i]?.UpdateState(currentHostSettings);
            }
        }

        #endregion

        // ------------------------------------------------------------------------------------
    }
}
