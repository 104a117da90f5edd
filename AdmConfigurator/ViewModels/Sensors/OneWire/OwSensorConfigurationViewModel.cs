/*
 * Drives the one-wire sensor settings screen by linking the device's one-wire controller, the
 * configuration service and a list of per-sensor rows. Auto-configuration is started through the
 * controller, and its end event writes the configured sensor count into both the current and the
 * device configuration and broadcasts the device configuration. Sensor readings arriving over the
 * messenger update matching rows or add new ones. The list is then trimmed, either to the
 * configured count or by dropping invalid sensors. Loading a configuration rebuilds the rows as
 * placeholders, and saving writes the count back and pushes a changed iButton state to the device.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using AdmConfigurator.MVVM.Dialogs;
using AdmConfigurator.Models.Application.Service;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.IoSettings;
using AdmConfigurator.Models.Configuration.SensorSettings;
using AdmConfigurator.Models.Configuration.SensorSettings.OneWire;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Bluetooth.OneWire;
using AdmConfigurator.Models.Device.Commands.OneWire;
using AdmConfigurator.Models.Device.Features;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using NLog;
using Peldevio.Localization.Properties;

namespace AdmConfigurator.ViewModels.Sensors.OneWire
{
    internal class OwSensorConfigurationViewModel : ViewModelBase
    {
        #region Private fields

        private readonly IDeviceService _deviceService;
        private readonly IMetroDialogManager _dialogManager;
        private readonly IOwPeripheryController _owPeripheryController;
        private readonly Logger _applicationLogger = LogManager.GetLogger("ApplicationLogger");

        private ICommand _owStartConfigurationCommand;
        private ICommand _owClearAllConfiguredTempDevicesCommand;
        private ObservableCollection<OwTempSensorSettingsViewModel> _owTempSensorsVmList;
        private int _ibuttonState;

        /// <summary>
        /// Cleared while a loaded configuration is being applied and set again once it has been
        /// applied.
        /// </summary>
        private bool _isVMReadyForUserInteraction;
        private int _owConfiguratedSensorsCount;
        private bool _isAutoConfigInProgress;
        private bool _needToDeleteUnvalidSensors;
        private bool _isOwEnabled;
        private bool _isAnmiationEnabled;

        #endregion

        #region Binding fields

        public ICommand OwStartConfigurationCommand
        {
            // Created on first access and reused afterwards, so the view always binds to the same
            // command instance.
            get { return _owStartConfigurationCommand ?? (_owStartConfigurationCommand = new RelayCommand(StartConfigurationAutoConf)); }
        }

        public ICommand OwClearAllConfiguredTempDevicesCommand
        {
            get
            {
                return _owClearAllConfiguredTempDevicesCommand ?? (_owClearAllConfiguredTempDevicesCommand = new RelayCommand(OnOwSensorsClear));
            }
        }

        public ObservableCollection<OwTempSensorSettingsViewModel> OwTempSensorsVmList
        {
            get { return _owTempSensorsVmList; }
            set
            {
                if (Equals(value, _owTempSensorsVmList))
                {
                    return;
                }

                _owTempSensorsVmList = value;
                RaisePropertyChanged("OwTempSensorsVmList");
            }
        }

        [NotifyConfigurationChanged]
        public int iButtonState
        {
            get { return _ibuttonState; }
            set
            {
                if (value == _ibuttonState)
                {
                    return;
                }

                _ibuttonState = value;
                RaisePropertyChanged("iButtonState");
            }
        }

        public int OwConfiguratedSensorsCount
        {
            get { return _owConfiguratedSensorsCount; }
            set
            {
                if (_owConfiguratedSensorsCount == value)
                {
                    return;
                }

                _owConfiguratedSensorsCount = value;

                // Only a positive count switches one-wire on here; a drop to zero leaves
                // IsOwEnabled unchanged, so callers such as OnOwSensorsClear and
                // OnConfigurationLoading turn it off themselves.
                if (_owConfiguratedSensorsCount > 0)
                {
                    IsOwEnabled = true;
                }
                RaisePropertyChanged("OwConfiguratedSensorsCount");
            }
        }

        public bool IsAutoConfigInProgress
        {
            get { return _isAutoConfigInProgress; }
            // The private setter means only this class moves the flag: it is set on a successful
            // start and cleared by OnOwSensorConfigured.
            private set
            {
                if (value == _isAutoConfigInProgress)
                {
                    return;
                }

                _isAutoConfigInProgress = value;
                RaisePropertyChanged("IsAutoConfigInProgress");
            }
        }

        public bool NeedToDeleteUnvalidSensors
        {
            get { return _needToDeleteUnvalidSensors; }
            set
            {
                if (value == _needToDeleteUnvalidSensors)
                {
                    return;
                }

                _needToDeleteUnvalidSensors = value;

                // Turning filtering on removes invalid rows at once. Turning it off does not bring
                // them back here, but the next reading for a missing index adds a row again.
                if (_needToDeleteUnvalidSensors)
                {
                    DeleteUnvalidSensorsViewModelsIfNeed();
                }

                RaisePropertyChanged("NeedToDeleteUnvalidSensors");
            }
        }

        public bool IsOwEnabled
        {
            get { return _isOwEnabled; }
            set
            {
                if (_isOwEnabled == value)
                {
                    return;
                }

                _isOwEnabled = value;

                // Only disabling reports a configuration change to the service; enabling does not.
                if (!_isOwEnabled)
                {
                    ConfigurationService.NotifyConfigurationParameterChanged();
                }
                RaisePropertyChanged("IsOwEnabled");
            }
        }

        private readonly IFeatureMap _featureMap;

        public bool IsAnmiationEnabled
        {
            get { return _isAnmiationEnabled; }
            set
            {
                if (value == _isAnmiationEnabled)
                {
                    return;
                }

                _isAnmiationEnabled = value;
                RaisePropertyChanged("IsAnmiationEnabled");
            }
        }

        #endregion

        #region Private methods

        public OwSensorConfigurationViewModel(IDeviceService deviceService,
                                       IConfigurationService configurationService,
                                       IApplicationService applicationService,
                                       IMetroDialogManager dialogManager)
            : base (configurationService)
        {
            _featureMap = deviceService.GetFeatureMap();
            _dialogManager = dialogManager;
            _deviceService = deviceService;
            _owPeripheryController = deviceService.GetOwPeripheryController();
            // The controller raises this when auto-configuration finishes, and the handler copies
            // the resulting count into both configurations.
            _owPeripheryController.OwSensorsConfigEnd += OnOwSensorConfigured;
            _isVMReadyForUserInteraction = true;
            _needToDeleteUnvalidSensors = false;
            OwTempSensorsVmList = new ObservableCollection<OwTempSensorSettingsViewModel>();
            OwConfiguratedSensorsCount = 0;
            IsAnmiationEnabled = applicationService.IsAnimationEnabled;
            IsAutoConfigInProgress = false;

            Messenger.Default.Register<List<OwTempSensorInfo>>(this,
                "OwSensorsInformationUpdated",
                OnOneWireSensorsInformationUpdated);
            // The true flag makes MvvmLight also deliver messages whose type implements
            // IConfiguration, not only ones typed exactly as the interface.
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationLoading", true, OnConfigurationLoading);
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationSaving", true, OnConfigurationSaving);
            Messenger.Default.Register<bool>(this, "AnimationSettingChanged", OnAnimationSettingsChanged);
        }

        private void OnAnimationSettingsChanged(bool isAnimationEnabled)
        {
            IsAnmiationEnabled = isAnimationEnabled;
        }

        /// <summary>
        /// Runs as async void from the command. The progress flag becomes true only when the
        /// controller returns a positive value, and it is cleared later by OnOwSensorConfigured.
        /// </summary>
        private async void StartConfigurationAutoConf()
        {
            if (!IsAutoConfigInProgress)
            {
                IsAutoConfigInProgress = await _owPeripheryController.StartConfigAsync() > 0;
            }
        }

        /// <summary>
        /// Readings are ignored while no sensors are configured. Rows are matched by Index, and an
        /// unknown index gets a new row unless filtering is on and its status is not Ok. For
        /// example, with a count of 2, an empty list and readings for indexes 0, 1 and 2, three
        /// rows are added and the trim then removes the last one.
        /// </summary>
        private void OnOneWireSensorsInformationUpdated(List<OwTempSensorInfo> owSensorInformationList)
        {
            if (OwConfiguratedSensorsCount == 0)
            {
                return;
            }

            foreach (var owTempSensorInfo in owSensorInformationList)
            {
                var currentViewModel = OwTempSensorsVmList.FirstOrDefault(vm => vm.Index == owTempSensorInfo.Index);

                if (currentViewModel != null)
                {
                     currentViewModel.Temperature = owTempSensorInfo.Temperature;
                }
                else if (!NeedToDeleteUnvalidSensors ||
                        (owTempSensorInfo.IsTempValid == OwSensorStatus.Ok))
                {
                    var vm = new OwTempSensorSettingsViewModel(owTempSensorInfo);
                    OwTempSensorsVmList.Add(vm);
                }
            }
            DeleteUnvalidSensorsViewModelsIfNeed();
            DeleteRedundantSensorsViewModelsIfNeed();
        }

        private void DeleteUnvalidSensorsViewModelsIfNeed()
        {
            if (NeedToDeleteUnvalidSensors)
            {
                // Where is lazy, so ToList below takes a snapshot first; removing from the
                // ObservableCollection while enumerating the live query would throw.
                var viewModelsForDelete = OwTempSensorsVmList.Where(vm => !vm.IsSensorValid);
                if (viewModelsForDelete != null)
                {
                    foreach (var viewModel in viewModelsForDelete.ToList())
                    {
                        OwTempSensorsVmList.Remove(viewModel);
                    }
                }
            }
        }

        /// <summary>
        /// Applies only while filtering is off. It removes surplus rows from the end of the list,
        /// whatever their Index. For example, 5 rows with a count of 3 removes the last 2.
        /// </summary>
        private void DeleteRedundantSensorsViewModelsIfNeed()
        {
            if (!NeedToDeleteUnvalidSensors &&
                OwTempSensorsVmList != null &&
                OwTempSensorsVmList.Count > 0)
            {
                var viewModelsForDeleteCount = OwTempSensorsVmList.Count - OwConfiguratedSensorsCount;
                if (viewModelsForDeleteCount > 0)
                {
                    for (var i = viewModelsForDeleteCount; i > 0; i--)
                    {
                        var viewModelForDelete = OwTempSensorsVmList.LastOrDefault();
                        OwTempSensorsVmList.Remove(viewModelForDelete);
                    }
                }
            }
        }

        /// <summary>
        /// IsOwEnabled is set false first, which reports a configuration change. The count, the
        /// filtering flag and the rows are then reset.
        /// </summary>
        private void OnOwSensorsClear()
        {
            IsOwEnabled = false;
            OwConfiguratedSensorsCount = 0;
            NeedToDeleteUnvalidSensors = false;
            OwTempSensorsVmList.Clear();
        }

        private IOwTempSensorConfiguration GetOwTempSensorConfigurationSensor(IConfiguration configuration)
        {
            // Returns null when the configuration or its SensorSettings is null, so callers must
            // check the result.
            var sensorSettings = configuration?.SensorSettings;
            return sensorSettings?.OwTempSensorConfiguration;
        }

        private IOwIbuttonConfiguration GetOwIbuttonConfiguration(IConfiguration configuration)
        {
            var sensorSettings = configuration?.SensorSettings;
            return sensorSettings?.OwIbuttonConfiguration;
        }

        /// <summary>
        /// Null arguments are ignored. Setting the count also turns one-wire on when it is
        /// positive. Both configurations and their SensorSettings are dereferenced without checks,
        /// so both must be loaded before the event fires.
        /// </summary>
        private void OnOwSensorConfigured(object sender, OwSensorsConfiguredArgs e)
        {
            if (e == null)
            {
                return;
            }

            IsAutoConfigInProgress = false;
            OwConfiguratedSensorsCount = e.ConfiguredSensorsCount;
            var currentOwTempSensorConfiguration = ConfigurationService.CurrentConfiguration.SensorSettings.OwTempSensorConfiguration;
            var deviceOwTempSensorConfiguration = ConfigurationService.DeviceConfiguration.SensorSettings.OwTempSensorConfiguration;
            currentOwTempSensorConfiguration.OwTempSensorsConfiguredCount = e.ConfiguredSensorsCount;
            deviceOwTempSensorConfiguration.OwTempSensorsConfiguredCount = e.ConfiguredSensorsCount;
            Messenger.Default.Send(ConfigurationService.DeviceConfiguration, "OwSensorsConfigurationUpdated");
        }

        /// <summary>
        /// Clears everything first, then takes the iButton state from IoSettings. If there is no
        /// temperature-sensor configuration, it stops after the iButton state.
        /// </summary>
        private void OnConfigurationLoading(IConfiguration configuration)
        {
            _isVMReadyForUserInteraction = false;
            if (configuration != null)
            {
                OnOwSensorsClear();
                IIoSettings ioSettingsConfiguration = configuration.IoSettings;
                iButtonState = ioSettingsConfiguration.IbuttonState;
                IOwTempSensorConfiguration owSensorConfiguration = GetOwTempSensorConfigurationSensor(configuration);
                if (owSensorConfiguration == null)
                {
                    return;
                }

                // Each configured slot gets a placeholder row with the no-data temperature, so a
                // count of 3 gives rows with indexes 0, 1 and 2, which later readings update by
                // index.
                OwConfiguratedSensorsCount = owSensorConfiguration.OwTempSensorsConfiguredCount;
                for (uint i = 0; i < OwConfiguratedSensorsCount; ++i)
                {
                    if (!NeedToDeleteUnvalidSensors)
                    {
                        var viewModel = new OwTempSensorSettingsViewModel(i);
                        OwTempSensorsVmList.Add(viewModel);
                    }
                }
                IsOwEnabled = OwConfiguratedSensorsCount > 0;
            }
            _isVMReadyForUserInteraction = true;
        }

        /// <summary>
        /// Nothing is written when the configuration has no temperature-sensor section. The iButton
        /// state is sent to the device only when it differs from the configuration's stored state.
        /// </summary>
        private void OnConfigurationSaving(IConfiguration configuration)
        {
            IOwTempSensorConfiguration owSensorConfiguration = GetOwTempSensorConfigurationSensor(configuration);
            IOwIbuttonConfiguration owIbuttonConfiguration = GetOwIbuttonConfiguration(configuration);
            if (owSensorConfiguration != null)
            {
                if (owIbuttonConfiguration != null)
                {
                    if (owIbuttonConfiguration.OwIbuttonConfigurationState != iButtonState)
                    {
                        // This async void call is not awaited, so the device write and the
                        // configuration updates finish after the save handler has returned.
                        SetIbuttonState(iButtonState);
                    }
                }

                owSensorConfiguration.OwTempSensorsConfiguredCount = OwConfiguratedSensorsCount;
                Messenger.Default.Send(ConfigurationService.DeviceConfiguration, "OwSensorsConfigurationUpdated");
            }
        }

        /// <summary>
        /// The value returned by the device replaces the requested one. It is written to the field,
        /// bypassing the setter, and the change is raised by hand after both configurations are
        /// updated.
        /// </summary>
        private async void SetIbuttonState(int newiButtonState)
        {
            var ibuttonStateString = (newiButtonState == 1) ? Resources.OneWire_Ibutton_State_Active : Resources.OneWire_Ibutton_State_Inactive;
            _ibuttonState = await _deviceService.SetIbuttonStateAsync(newiButtonState);
            UpdateIbuttonConfiguration(ConfigurationService.CurrentConfiguration, _ibuttonState);
            UpdateIbuttonConfiguration(ConfigurationService.DeviceConfiguration, _ibuttonState);
            RaisePropertyChanged("iButtonState");
        }

        private void UpdateIbuttonConfiguration(IConfiguration configuration, int iButtonState)
        {
            var ioSettingsConfiguration = configuration?.IoSettings;
            if (ioSettingsConfiguration == null) { return; }

            // A negative stored IbuttonState leaves this configuration unchanged. Otherwise the
            // new state goes into both IoSettings and the OwIbutton section of the same
            // configuration, whose SensorSettings is not null-checked.
            if (ioSettingsConfiguration.IbuttonState < 0) { return; }
            ioSettingsConfiguration.IbuttonState = iButtonState;
            configuration.SensorSettings.OwIbuttonConfiguration.OwIbuttonConfigurationState =
                ioSettingsConfiguration.IbuttonState;
        }

        #endregion
    }
}
