/*
 * Holds the SIM-level settings shown together: a priority value copied to and from the
 * configuration's communication settings, a flag saying whether the device uses a SIM chip in
 * place of the second SIM, and two per-SIM child view models. The constructor builds the children
 * for indices 0 and 1 with the same services. It then subscribes to three MVVM Light messenger
 * tokens: on "ConfigurationLoading" the priority is read from the configuration, on
 * "ConfigurationSaving" it is written back, and on "DeviceIsPreparedForWork" the flag is refreshed
 * from the feature map. The children register for the same tokens themselves, so each SIM's APN
 * fields are loaded and saved by them, not here.
 */
using AdmConfigurator.Models;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.CommunicationSettings;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.MVVM;
using AdmConfigurator.MVVM.Dialogs;
using GalaSoft.MvvmLight.Messaging;
using Peldevio.Localization.Properties;
using System.Windows;
namespace AdmConfigurator.ViewModels
{
    class SimConfigurationViewModel : ViewModelBase
    {
        /// <summary>
        /// Set only from the feature map once the device reports it is prepared; false until then.
        /// </summary>
        bool _isUsingSimChip;
        SimPriority _selectedSimPriority;
        #region Fields

        private SimSettingsViewModel _sim0SettingsViewModel;
        private SimSettingsViewModel _sim1SettingsViewModel;


        private readonly IFeatureMap _featureMap;

        #endregion


        #region Props

        public bool IsUsingSimChip
        {
            get { return _isUsingSimChip; }
            set
            {
                // No notification is raised when the value is unchanged.
                if (value == _isUsingSimChip) return;
                _isUsingSimChip = value;
                RaisePropertyChanged("IsUsingSimChip");
            }
        }


        [NotifyConfigurationChanged]
        public SimPriority SelectedSimPriority
        {
            get { return _selectedSimPriority; }
            set
            {
                _selectedSimPriority = value;
                RaisePropertyChanged("SelectedSimPriority");
            }
        }

        public SimSettingsViewModel Sim0SettingsViewModel
        {
            get { return _sim0SettingsViewModel; }
            set
            {
                _sim0SettingsViewModel = value;
                RaisePropertyChanged("Sim0SettingsViewModel");
            }
        }

        public SimSettingsViewModel Sim1SettingsViewModel
        {
            get { return _sim1SettingsViewModel; }
            set
            {
                _sim1SettingsViewModel = value;
                RaisePropertyChanged("Sim1SettingsViewModel");
            }
        }
        #endregion

        public SimConfigurationViewModel(IConfigurationService configurationService, IFeatureMap featureMap, IMetroDialogManager metroDialogManager, IDeviceService deviceService)
            : base(configurationService)
        {
            _featureMap = featureMap;
            // Both children share the same configuration, device and dialog services and differ
            // only in the index, which selects their entry in the configuration's SIM list.
            Sim0SettingsViewModel = new SimSettingsViewModel(0, configurationService, deviceService, metroDialogManager);
            Sim1SettingsViewModel = new SimSettingsViewModel(1, configurationService, deviceService, metroDialogManager);

            // These defaults hold until a configuration is loaded or the device reports it is
            // prepared.
            SelectedSimPriority = SimPriority.None;
            IsUsingSimChip = false;
            // The true argument also delivers messages whose type derives from IConfiguration, so
            // any configuration implementation sent with these tokens reaches the handlers.
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationLoading", true, OnConfigurationLoading);
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationSaving", true, OnConfigurationSaving);
            Messenger.Default.Register<object>(this, "DeviceIsPreparedForWork", (obj) => OnDevicePrepared());
        }



        private void OnDevicePrepared()
        {
            // Re-read on every prepared message, so a device without the feature turns the flag
            // back off.
            IsUsingSimChip = _featureMap.HasFeature(FeatureType.SimChipInsteadOfSecondSim);
        }

        private void OnConfigurationLoading(IConfiguration configuration)
        {
            SelectedSimPriority = configuration.CommunicationSettings.SimPriority;
        }

        private void OnConfigurationSaving(IConfiguration configuration)
        {
            // Only the priority is written here; each SIM's APN values are written by its child
            // view model handling the same message.
            configuration.CommunicationSettings.SimPriority = SelectedSimPriority;
        }
    }
}
