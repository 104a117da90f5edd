/*
 * Coordinates the sensor configuration tabs: it creates the child view models for inputs, outputs,
 * RS-485, both RS-232 ports, Bluetooth, CAN, 1-Wire and the Atol tachograph, and it reconciles
 * their state with each other and with the configuration object. The constructor creates a camera,
 * LLS Omnicom, Autotracker fuel level and Shtrih tachograph view model once and hands the same
 * instances to the port view models that need them. After that, the class is driven by Messenger
 * tokens. Identification updates set the support flags from the feature map. Configuration load
 * and save copy RS-232 port selections into legacy camera and CAN log fields and turn off
 * tachograph and LLS Omnicom settings that no view model selects. Sensor type and tachograph
 * changes trigger checks across ports for duplicate selections and for several enabled
 * tachographs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AdmConfigurator.Models;
using AdmConfigurator.Models.Application.Service;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.SensorSettings;
using AdmConfigurator.Models.Configuration.SensorSettings.Rs232_Settings.Camera;
using AdmConfigurator.Models.Configuration.SensorSettings.Rs232_Settings.LLS_Omnicom;
using AdmConfigurator.Models.Configuration.SensorSettings.TachoSettings;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.MVVM.Dialogs;
using AdmConfigurator.ViewModels.IO;
using AdmConfigurator.ViewModels.IO.Outputs;
using AdmConfigurator.ViewModels.Sensors.Bluetooth;
using AdmConfigurator.ViewModels.Sensors.Camera;
using AdmConfigurator.ViewModels.Sensors.CanBus;
using AdmConfigurator.ViewModels.Sensors.LLS;
using AdmConfigurator.ViewModels.Sensors.OneWire;
using AdmConfigurator.ViewModels.Sensors.Tacho;
using GalaSoft.MvvmLight.Messaging;

namespace AdmConfigurator.ViewModels.Sensors
{
    /// <summary>
    /// Конфигурирование датчиков
    /// </summary>
    internal class SensorConfigurationViewModel : ViewModelBase
    {
        #region Private fields

        private InputConfigurationViewModel _inputConfigurationViewModel;
        private OutputsConfigurationViewModel _outputsConfigurationViewModel;
        private Rs485_ConfigurationViewModel _rs485ConfigurationViewModel;
        private Rs232_ConfigurationViewModel _rs232ConfigurationViewModel0;
        private Rs232_ConfigurationViewModel _rs232ConfigurationViewModel1;
        private BluetoothPeripheryConfigurationViewModel _bluetoothPeripheryConfigurationViewModel;
        private CanBusViewModel _canBusViewModel;
        private OwSensorConfigurationViewModel _owViewModel;
        private TachoSettingsViewModel _atolTachoViewModel;

        private bool _inputsSupported;
        private bool _outputsSupported;
        private bool _rs2320Supported;
        private bool _rs2321Supported;
        private bool _canSupported;
        private bool _isAnimationEnabled;
        private int _selectedIndex;
        private bool _isTachoEmbeddedDevice;

        private readonly IFeatureMap _featureMap;
        /// <summary>
        /// Both RS-232 port view models, in port order 0 then 1, used for checks across ports such
        /// as duplicate sensor types, CanLog, Camera, LLS Omnicom and VDO tachograph selections.
        /// </summary>
        private readonly List<Rs232_ConfigurationViewModel> _rs232PortViewModels;
        /// <summary>
        /// Shared instances created once in the constructor; the same object is passed to both
        /// RS-232 port view models, so settings edited through one port are the settings seen
        /// through the other.
        /// </summary>
        private readonly CameraSettingsViewModel _cameraSettingsViewModel;
        private readonly LLS_Omnicom_Rs232_SettingsViewModel _llsOmnicom_Rs232_SettingViewModel;
        private readonly LLS_Common_SettingsViewModel _autotrackerFuelLevelSensorViewModel;
        private readonly TachoSettingsViewModel _shtrihTachoSettingsViewModel;
        /// <summary>
        /// The four tachograph view models, in the order Shtrih (held by RS-485), RS-232 port 0,
        /// RS-232 port 1, Atol; this order decides which one DisableTachoIfNeed treats as the
        /// enabled tachograph.
        /// </summary>
        private readonly List<TachoSettingsViewModel> _tachoSettingsList;

        #endregion

        #region Public properties

        /// <summary>
        /// Конфигурация входов
        /// </summary>
        public InputConfigurationViewModel InputConfigurationViewModel
        {
            get { return _inputConfigurationViewModel; }
            set
            {
                if (Equals(value, _inputConfigurationViewModel))
                {
                    return;
                }
                _inputConfigurationViewModel = value;
                RaisePropertyChanged("InputConfigurationViewModel");
            }
        }

        /// <summary>
        /// Конфигурация выходов
        /// </summary>
        public OutputsConfigurationViewModel OutputsConfigurationViewModel
        {
            get { return _outputsConfigurationViewModel; }
            set
            {
                if (Equals(value, _outputsConfigurationViewModel))
                {
                    return;
                }
                _outputsConfigurationViewModel = value;
                RaisePropertyChanged("OutputsConfigurationViewModel");
            }
        }

        /// <summary>
        /// Конфигурация 485 интерфейса
        /// </summary>
        public Rs485_ConfigurationViewModel Rs485ConfigurationViewModel
        {
            get { return _rs485ConfigurationViewModel; }
            set
            {
                if (Equals(value, _rs485ConfigurationViewModel))
                {
                    return;
                }
                _rs485ConfigurationViewModel = value;
                RaisePropertyChanged("Rs485ConfigurationViewModel");
            }
        }

        /// <summary>
        /// Конфигурация RS232-0
        /// </summary>
        public Rs232_ConfigurationViewModel Rs232ConfigurationViewModel_0
        {
            get { return _rs232ConfigurationViewModel0; }
            set
            {
                if (Equals(value, _rs232ConfigurationViewModel0))
                {
                    return;
                }
                _rs232ConfigurationViewModel0 = value;
                RaisePropertyChanged("Rs232ConfigurationViewModel_0");
            }
        }

        /// <summary>
        /// Конфигурация RS232-1
        /// </summary>
        public Rs232_ConfigurationViewModel Rs232ConfigurationViewModel_1
        {
            get { return _rs232ConfigurationViewModel1; }
            set
            {
                if (Equals(value, _rs232ConfigurationViewModel1))
                {
                    return;
                }
                _rs232ConfigurationViewModel1 = value;
                RaisePropertyChanged("Rs232ConfigurationViewModel_1");
            }
        }

        /// <summary>
        /// Конфигурация периферии Bluetooth
        /// </summary>
        public BluetoothPeripheryConfigurationViewModel BluetoothPeripheryConfigurationViewModel
        {
            get { return _bluetoothPeripheryConfigurationViewModel; }
            set
            {
                if (Equals(value, _bluetoothPeripheryConfigurationViewModel))
                {
                    return;
                }
                _bluetoothPeripheryConfigurationViewModel = value;
                RaisePropertyChanged("BluetoothPeripheryConfigurationViewModel");
            }
        }

        public CanBusViewModel CanBusViewModel
        {
            get { return _canBusViewModel; }
            set
            {
                if (Equals(value, _canBusViewModel))
                {
                    return;
                }
                _canBusViewModel = value;
                RaisePropertyChanged("CanBusViewModel");
            }
        }

        public OwSensorConfigurationViewModel OwViewModel
        {
            get { return _owViewModel; }
            set
            {
                if (Equals(value, _owViewModel))
                {
                    return;
                }
                _owViewModel = value;
                RaisePropertyChanged("OwViewModel");
            }
        }

        public TachoSettingsViewModel AtolTachoViewModel
        {
            get { return _atolTachoViewModel; }
            set
            {
                if (Equals(value, _atolTachoViewModel))
                {
                    return;
                }
                _atolTachoViewModel = value;
                RaisePropertyChanged("AtolTachoViewModel");
            }
        }

        /// <summary>
        /// Входы поддерживаются
        /// </summary>
        public bool InputsSupported
        {
            get { return _inputsSupported; }
            set
            {
                if (value == _inputsSupported)
                {
                    return;
                }
                _inputsSupported = value;
                RaisePropertyChanged("InputsSupported");
            }
        }

        /// <summary>
        /// Выходы поддерживаются
        /// </summary>
        public bool OutputsSupported
        {
            get { return _outputsSupported; }
            set
            {
                if (value == _outputsSupported)
                {
                    return;
                }
                _outputsSupported = value;
                RaisePropertyChanged("OutputsSupported");
            }
        }

        /// <summary>
        /// Rs232-0 поддерживается.
        /// </summary>
        public bool Rs232_0_Supported
        {
            get { return _rs2320Supported; }
            set
            {
                if (value == _rs2320Supported)
                {
                    return;
                }
                _rs2320Supported = value;
                RaisePropertyChanged("Rs232_0_Supported");
            }
        }

        /// <summary>
        /// Rs232-1 поддерживается.
        /// </summary>
        public bool Rs232_1_Supported
        {
            get { return _rs2321Supported; }
            set
            {
                if (value == _rs2321Supported)
                {
                    return;
                }
                _rs2321Supported = value;
                RaisePropertyChanged("Rs232_1_Supported");
            }
        }

        /// <summary>
        /// CAN поддерживается
        /// </summary>
        public bool CanSupported
        {
            get { return _canSupported; }
            set
            {
                if (value == _canSupported)
                {
                    return;
                }
                _canSupported = value;
                RaisePropertyChanged("CanSupported");
            }
        }

        /// <summary>
        /// Разрешено использование анимации интерфейса
        /// </summary>
        public bool IsAnimationEnabled
        {
            get { return _isAnimationEnabled; }
            set
            {
                if (value == _isAnimationEnabled)
                {
                    return;
                }
                _isAnimationEnabled = value;
                RaisePropertyChanged("IsAnimationEnabled");
            }
        }

        /// <summary>
        /// Индекс выбранного таба
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (_selectedIndex == value)
                {
                    return;
                }
                _selectedIndex = value;
                RaisePropertyChanged("SelectedIndex");
            }
        }

        public bool IsTachoEmbeddedDevice
        {
            get { return _isTachoEmbeddedDevice; }
            set
            {
                if (value == _isTachoEmbeddedDevice)
                {
                    return;
                }
                _isTachoEmbeddedDevice = value;
                RaisePropertyChanged("IsTachoEmbeddedDevice");
            }
        }

        /// <summary>
        /// Tri-state flag: null from construction and after each identification update, then true
        /// when no RS-232 port selects CanLog and false when one does, recomputed on configuration
        /// load and save. ChangeCanTagTableDeleteWarningVisibility updates the per-port warnings
        /// only while it is true.
        /// </summary>
        public bool? CanShowCanTagTableDeleteWarning { get; private set; }

        #endregion

        #region Constructors

        public SensorConfigurationViewModel(IDeviceService deviceService,
                                            IConfigurationService configurationService,
                                            IMetroDialogManager metroDialogManager,
                                            IFeatureMap featureMap,
                                            IApplicationService applicationService)
        {
            _featureMap = featureMap;
            // Initial value only; later changes arrive through the AnimationSettingChanged
            // message.
            IsAnimationEnabled = applicationService.IsAnimationEnabled;
            CanShowCanTagTableDeleteWarning = null;
            // The fields already default to false, so the setters return early and no change
            // notification is raised here; the real values come from OnIdentificationUpdated.
            InputsSupported = false;
            OutputsSupported = false;
            Rs232_0_Supported = false;
            Rs232_1_Supported = false;
            CanSupported = false;

            //Создать ViewModel для датчиков, которым нужна общая конфигурация.
            _cameraSettingsViewModel = new CameraSettingsViewModel(deviceService, configurationService, metroDialogManager);
            // The same LLS Omnicom and Autotracker instances are given to both RS-232 ports below.
            _llsOmnicom_Rs232_SettingViewModel = new LLS_Omnicom_Rs232_SettingsViewModel(featureMap, configurationService);
            _autotrackerFuelLevelSensorViewModel = new LLS_Common_SettingsViewModel(FuelSensorType.Autotracker,
                configurationService, metroDialogManager, featureMap);
            _shtrihTachoSettingsViewModel = new TachoSettingsViewModel(TachoType.Shtrih, deviceService, featureMap,
                configurationService, metroDialogManager);
            
            InputConfigurationViewModel = new InputConfigurationViewModel(configurationService, _featureMap);
            OutputsConfigurationViewModel = new OutputsConfigurationViewModel(deviceService, configurationService, _featureMap, metroDialogManager);

            // The Shtrih tachograph view model belongs to RS-485 and is also the first entry in
            // the tachograph list.
            Rs485ConfigurationViewModel = new Rs485_ConfigurationViewModel(configurationService, metroDialogManager,
                _featureMap, deviceService, _shtrihTachoSettingsViewModel);

            // The first argument is the port index; ports 0 and 1 receive the same shared camera,
            // LLS Omnicom and Autotracker view models.
            Rs232ConfigurationViewModel_0 = new Rs232_ConfigurationViewModel(0, configurationService, deviceService,
                _featureMap, _cameraSettingsViewModel, _llsOmnicom_Rs232_SettingViewModel,
                _autotrackerFuelLevelSensorViewModel, metroDialogManager);

            Rs232ConfigurationViewModel_1 = new Rs232_ConfigurationViewModel(1, configurationService, deviceService, 
                _featureMap, _cameraSettingsViewModel, _llsOmnicom_Rs232_SettingViewModel, 
                _autotrackerFuelLevelSensorViewModel, metroDialogManager);

            // Holds the instances created here, so replacing a port property later does not change
            // this list.
            _rs232PortViewModels = new List<Rs232_ConfigurationViewModel> { Rs232ConfigurationViewModel_0, Rs232ConfigurationViewModel_1 };

            BluetoothPeripheryConfigurationViewModel = new BluetoothPeripheryConfigurationViewModel(deviceService,
                configurationService, metroDialogManager, applicationService);
            
            CanBusViewModel = new CanBusViewModel(deviceService, metroDialogManager, configurationService, applicationService);
            OwViewModel = new OwSensorConfigurationViewModel(deviceService, configurationService, applicationService, metroDialogManager);

            // The Atol tachograph has no port view model that owns it and is exposed only through
            // AtolTachoViewModel.
            AtolTachoViewModel = new TachoSettingsViewModel(TachoType.Atol, deviceService, _featureMap, configurationService,  metroDialogManager);
            
            // This must be built after both RS-232 port view models exist because it reads their
            // TachoSettingsViewModel instances.
            _tachoSettingsList = new List<TachoSettingsViewModel> {_shtrihTachoSettingsViewModel, 
                Rs232ConfigurationViewModel_0.TachoSettingsViewModel,
                Rs232ConfigurationViewModel_1.TachoSettingsViewModel,
                AtolTachoViewModel};

            // Handlers are keyed by string tokens, so the sender must use exactly the same token
            // and message type.
            Messenger.Default.Register<DeviceIdentificationData>(this, "DeviceIdentificationUpdated", OnIdentificationUpdated);
            // The true argument also delivers messages whose type derives from IConfiguration, not
            // only those sent as IConfiguration itself.
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationSaving", true, OnConfigurationSaving);
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationReadAndLoaded", true, OnConfigurationReadAndLoaded);
            Messenger.Default.Register<Rs232_SensorType>(this, "Rs232SensorTypeChanged", OnRs232SensorTypeChanged);
            // The payload of these two tokens is ignored; only the notification matters.
            Messenger.Default.Register<object>(this, "TachoEnabledStateChanged", o => OnTachoEnabledStateChanged());
            Messenger.Default.Register<object>(this, "DeviceIsPreparedForWork", o => OnDeviceIsPreparedToWork());
            Messenger.Default.Register<bool>(this, "AnimationSettingChanged", OnAnimationSettingsChanged);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Besides base cleanup, it cleans the Bluetooth view model and the four shared instances
        /// built in the constructor; the other child view models are not cleaned here.
        /// </summary>
        public override void CleanUp()
        {
            base.CleanUp();
            if (_bluetoothPeripheryConfigurationViewModel != null)
            {
                _bluetoothPeripheryConfigurationViewModel.CleanUp();
            }
            if (_llsOmnicom_Rs232_SettingViewModel != null)
            {
                _llsOmnicom_Rs232_SettingViewModel.CleanUp();
            }
            if (_cameraSettingsViewModel != null)
            {
                _cameraSettingsViewModel.CleanUp();
            }
            if (_shtrihTachoSettingsViewModel != null)
            {
                _shtrihTachoSettingsViewModel.CleanUp();
            }
            if (_autotrackerFuelLevelSensorViewModel != null)
            {
                _autotrackerFuelLevelSensorViewModel.CleanUp();
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// SelectedIndex -1 means no tab is selected, so the first tab is chosen. When the beacon
        /// indoor navigation feature is present, tab 5 is selected instead, overriding whatever tab
        /// was selected before.
        /// </summary>
        private void OnDeviceIsPreparedToWork()
        {
            if (SelectedIndex == -1)
            {
                SelectedIndex = 0;
            }

            if (_featureMap.HasFeature(FeatureType.BeaconIndoorNavigationFeature))
            {
                SelectedIndex = 5;
            }
        }

        /// <summary>
        /// A null payload is ignored and the previous flags stay as they were.
        /// </summary>
        private void OnIdentificationUpdated(DeviceIdentificationData deviceIdentificationData)
        {
            if (deviceIdentificationData == null)
            {
                return;
            }
            InputsSupported = _featureMap.AnalogInputsCount > 0 || _featureMap.PulseInputsCount > 0;
            OutputsSupported = _featureMap.OutputDynamiclyDetected || _featureMap.HasFeature(FeatureType.OutputControl);
            // Port flags follow the port count: 0 ports enables neither, 1 enables only port 0, 2
            // or more enables both.
            Rs232_0_Supported = _featureMap.Rs232PortsCount > 0;
            Rs232_1_Supported = _featureMap.Rs232PortsCount > 1;
            // CAN needs both the feature map entry and the Can flag reported in the identification
            // data.
            CanSupported = _featureMap.HasFeature(FeatureType.CanBus) && deviceIdentificationData.Features.HasFlag(DeviceFeatures.Can);
            // Reset so that CanLog warnings on the ports stay untouched until a configuration is
            // loaded or saved.
            CanShowCanTagTableDeleteWarning = null;
            IsTachoEmbeddedDevice = _featureMap.IsTachoEmbeddedDevice;
        }

        /// <summary>
        /// The CanLog flag is computed before the legacy camera load, so a Camera selection that
        /// load makes on port 0 does not affect it. The legacy load runs only on devices that have
        /// RS-232 ports but lack separate port configuration.
        /// </summary>
        private void OnConfigurationReadAndLoaded(IConfiguration configuration)
        {
            CanShowCanTagTableDeleteWarning = CheckRs232PortCanLogNotSelected();
            if (_featureMap.Rs232PortsCount > 0 && !_featureMap.HasFeature(FeatureType.Rs232SeparatedPortConfiguration))
            {
                LoadCameraDepricated(configuration);
            }
            if (_featureMap.HasFeature(FeatureType.Tacho))
            {
                ShowTachoDataTransmissionSettingWarningIfNeed(configuration);
            }
        }

        /// <summary>
        /// With RS-232 ports present, the port selections are written back into the legacy CAN log
        /// and camera fields and unused LLS Omnicom settings are turned off. The CanLog flag is
        /// recomputed last, from the selections as they are when saving.
        /// </summary>
        private void OnConfigurationSaving(IConfiguration configuration)
        {
            if (_featureMap.Rs232PortsCount > 0)
            {
                if (_featureMap.HasFeature(FeatureType.CanLogCommand))
                {
                    SaveCanLogDepricated(configuration);
                }
                if (!_featureMap.HasFeature(FeatureType.CameraAutoEnable))
                {
                    SaveCameraDepricated(configuration);
                }
                DisableLlsOmmicom232IfNeed(configuration);
            }
            if (_featureMap.HasFeature(FeatureType.Tacho))
            {
                DisableTachoIfNeed(configuration);
            }
            CanShowCanTagTableDeleteWarning = CheckRs232PortCanLogNotSelected();
        }

        /// <summary>
        /// True only when neither port has CanLog selected.
        /// </summary>
        private bool CheckRs232PortCanLogNotSelected()
        {
            return _rs232PortViewModels.All(vm => vm.SelectedSensorType != Rs232_SensorType.CanLog);
        }

        /// <summary>
        /// The count includes the port that just changed, because it already holds the new type.
        /// Example: port 0 is CanLog and port 1 changes to CanLog, giving a count of 2, so CanTag
        /// warnings are cleared and the duplicate warning is sent as true. If both ports are None,
        /// the count is also 2, but the warning is sent as false because None is excluded.
        /// </summary>
        private void OnRs232SensorTypeChanged(Rs232_SensorType sensorType)
        {
            var identicalSensorTypeViewModelsCount = _rs232PortViewModels
                .Count(rs232PortViewModel => rs232PortViewModel.SelectedSensorType == sensorType);

            ChangeCanTagTableDeleteWarningVisibility(identicalSensorTypeViewModelsCount);

            var identicalSensorTypeViewModelsExistsAndNotEmpty = identicalSensorTypeViewModelsCount > 1 &&
                                                                 sensorType != Rs232_SensorType.None;

            Messenger.Default.Send(identicalSensorTypeViewModelsExistsAndNotEmpty, "Rs232IdentiacalSensorsWarning");
        }

        private void OnTachoEnabledStateChanged()
        {
            // Example: Atol and port 1 tachographs enabled gives a count of 2, so every one of the
            // four view models, including the disabled ones, gets the warning flag set to true.
            bool multipleTachoConfiguredWarningNeedToShow = _tachoSettingsList.Count(tachoViewModel => tachoViewModel.IsTachoEnabled)>1;
            foreach (var tacho in _tachoSettingsList)
            {
                tacho.NeedShowMultipleTachoConfiguredWarning = multipleTachoConfiguredWarningNeedToShow;
            }
        }

        private void OnAnimationSettingsChanged(bool isAnimationEnabled)
        {
            IsAnimationEnabled = isAnimationEnabled;
        }

        /// <summary>
        /// Count 1: while CanShowCanTagTableDeleteWarning is true, meaning the last load or save
        /// had no CanLog port, each port shows the warning only if it now selects CanLog and CAN is
        /// supported. If the flag is null or false, the ports keep their current warning. Count
        /// above 1 hides the warning on every port, and count 0 changes nothing.
        /// </summary>
        private void ChangeCanTagTableDeleteWarningVisibility(int identicalSensorTypeViewModelsCount)
        {
            if (identicalSensorTypeViewModelsCount == 1)
            {
                foreach (var rs232PortViewModel in _rs232PortViewModels)
                {
                    if (CanShowCanTagTableDeleteWarning != null)
                    {
                        if (CanShowCanTagTableDeleteWarning.Value)
                        {
                            rs232PortViewModel.ShowCanTagTableDeleteWarning =
                                (rs232PortViewModel.SelectedSensorType == Rs232_SensorType.CanLog) && CanSupported;
                        }
                    }
                }
            }
            else if (identicalSensorTypeViewModelsCount > 1)
            {
                foreach (var rs232PortViewModel in _rs232PortViewModels)
                {
                    rs232PortViewModel.ShowCanTagTableDeleteWarning = false;
                }
            }
        }

        /// <summary>
        /// Sets the legacy mode to COM when any port selects CanLog and to None otherwise; a
        /// configuration without sensor settings is left unchanged.
        /// </summary>
        private void SaveCanLogDepricated(IConfiguration configuration)
        {
            bool canLogSensorModelIsSelected = _rs232PortViewModels.Any(portViewModel => portViewModel != null &&
                                                                                         portViewModel.SelectedSensorType == Rs232_SensorType.CanLog);

            var sensorSettings = configuration.SensorSettings;
            if (sensorSettings != null)
            {
                sensorSettings.CanLogMode = canLogSensorModelIsSelected ? CanLogMode.COM : CanLogMode.None;
            }

        }

        /// <summary>
        /// Only port 0 is set to Camera, and only when the stored camera is enabled; a disabled
        /// camera leaves the port selection as it was.
        /// </summary>
        private void LoadCameraDepricated(IConfiguration configuration)
        {
            ICameraSettings cameraSettings = CameraSettingsViewModel.GetCameraSettings(configuration);

            bool cameraIsEnabled = cameraSettings != null && cameraSettings.IsCameraEnabled;
            if (cameraIsEnabled)
            {
                Rs232ConfigurationViewModel_0.SelectedSensorType = Rs232_SensorType.Camera;
            }
        }

        /// <summary>
        /// The legacy camera enable flag becomes true when either port selects Camera and false
        /// otherwise.
        /// </summary>
        private void SaveCameraDepricated(IConfiguration configuration)
        {
            bool cameraSensorModelISelected = _rs232PortViewModels.Any(portViewModel => portViewModel != null &&
                portViewModel.SelectedSensorType == Rs232_SensorType.Camera);

            ICameraSettings cameraSettings = CameraSettingsViewModel.GetCameraSettings(configuration);
            if (cameraSettings != null)
            {
                cameraSettings.IsCameraEnabled = cameraSensorModelISelected;
            }
        }

        /// <summary>
        /// When either port selects LLS Omnicom, the stored settings are kept as they are.
        /// Otherwise, if the configuration has LLS Omnicom settings, their ReplacedInputIndex is
        /// set to 255.
        /// </summary>
        private void DisableLlsOmmicom232IfNeed(IConfiguration configuration)
        {
            var llsOmmicomRs232Selected =
                _rs232PortViewModels.Any(
                    rs232SettingsViewModel =>
                        rs232SettingsViewModel.SelectedSensorType == Rs232_SensorType.LlsOmnicom);
            if (llsOmmicomRs232Selected)
            {
                return;
            }

            var llsOmmicomSettings =
                LLS_Omnicom_Rs232_SettingsViewModel.GetLLsOmnicomSettings(configuration);
            if (llsOmmicomSettings != null)
            {
                llsOmmicomSettings.ReplacedInputIndex = 255;
            }
        }

        /// <summary>
        /// Picks the first enabled tachograph in list order, so Shtrih wins over Atol when both are
        /// enabled.
        /// </summary>
        private void DisableTachoIfNeed(IConfiguration configuration)
        {
            var tachoSettings = TachoSettingsViewModel.GetTachoSettings(configuration);
            if (tachoSettings == null)
            {
                return;
            }
            
            var enabledTacho = _tachoSettingsList.FirstOrDefault(
                    (tachoSettingsViewModel) => tachoSettingsViewModel.IsTachoEnabled);

            if (enabledTacho != null)
            {
                // Example: only Shtrih is enabled and the ports hold None and Camera, so the
                // stored type and port type are reset to Unknown. If any port selects
                // Tachograph_VDO, or the first enabled tachograph is not Shtrih, the stored
                // settings stay unchanged.
                if (_rs232PortViewModels.All(
                    rs232PortViewModel => 
                        rs232PortViewModel.SelectedSensorType != Rs232_SensorType.Tachograph_VDO) && enabledTacho.TachoSettingsType == TachoType.Shtrih)
                {
                    tachoSettings.TachoType = (int)TachoType.Unknown;
                    tachoSettings.TachoPortType = (int)TachoPortType.Unknown;
                }
                return;
            }
            // No tachograph is enabled: the type is cleared and card number and odometer
            // transmission are turned off.
            tachoSettings.TachoType = (int)TachoType.Unknown;
            tachoSettings.CardNumberTransmitEnabled = false;
            tachoSettings.OdometerDataTransmitEnabled = false;

            // On devices without RS-232 ports, the port type is set to RS-485.
            if (_featureMap.Rs232PortsCount == 0)
            {
                tachoSettings.TachoPortType = (int)TachoPortType.Rs485;
            }
        }

        /// <summary>
        /// Runs on configuration load. When no tachograph view model is enabled but the loaded
        /// settings still transmit card number or odometer data, it sends
        /// TachoDataTransmissionSettingIsIncorrect with a null payload and then clears both flags
        /// in the loaded configuration.
        /// </summary>
        private void ShowTachoDataTransmissionSettingWarningIfNeed(IConfiguration configuration)
        {
            var anyTachoIsEnabled =
                _tachoSettingsList.Any(
                    (tachoSettingsViewModel) => tachoSettingsViewModel.IsTachoEnabled);

            if (!anyTachoIsEnabled)
            {
                var tachoSettings = TachoSettingsViewModel.GetTachoSettings(configuration);
                if (tachoSettings != null)
                {
                    if (tachoSettings.CardNumberTransmitEnabled || tachoSettings.OdometerDataTransmitEnabled)
                    {
                        Messenger.Default.Send<object>(null, "TachoDataTransmissionSettingIsIncorrect");
                        tachoSettings.CardNumberTransmitEnabled = false;
                        tachoSettings.OdometerDataTransmitEnabled = false;
                    }
                }
            }
        }
        #endregion
    }
}
