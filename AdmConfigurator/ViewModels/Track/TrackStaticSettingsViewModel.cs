/*
 * Translates a device's static settings into an editable mode choice and back. An identification
 * update picks a StaticModeStrategy from the feature map and points AvailableStaticModes at the
 * matching list. Configuration loading and saving messages then dispatch on that stored strategy
 * to a Load or Save method that converts between IStaticSettings fields and the bound properties.
 * In the device fields, 255 marks a source as off, and V1 acceleration mode is encoded as
 * injection input 15 with active state true. Nothing is loaded or saved unless the device reports
 * StaticSourceV2Supported, and identification must come first to set the strategy.
 */
using System;
using System.Collections.ObjectModel;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Configuration.TrackSettings;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Device.Features;
using GalaSoft.MvvmLight.Messaging;

namespace AdmConfigurator.ViewModels.Track
{
    internal class TrackStaticSettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// SetParameterDefaultValues fills in these defaults when the matching mode is picked while
        /// its threshold is still zero; the acceleration default is also shown when V1 settings
        /// load in injection mode.
        /// </summary>
        private const int SpeedThresholdDefault = 3;
        private const int MaxAccelerationThresholdDefault = 13;

        /// <summary>
        /// These two form the V1 acceleration marker. Settings whose injection input index is 15
        /// and whose active state is true are read as acceleration mode by
        /// CheckIsAccelerationModeActiveV1, and the V1 and injection-only save paths write this
        /// pair.
        /// </summary>
        private const int AccelerationInjectionInputIndex = 15;
        private const bool AccelerationActiveStaticInputState = true;
        /// <summary>
        /// Written to the device whenever accelerometer mode is saved in the V2 layouts; values
        /// read from the device for these fields are not written back.
        /// </summary>
        private const int AccelerationStaticEntryTimeSecDefaultValue = 30;
        private const int AccelerationStaticExitAccThresholdDefaultValue = 6;
        private const int AccelerationStaticExitTimeDefaultValue = 1;

        private StaticMode _selectedStaticMode;

        /// <summary>
        /// The five mode lists are built once in the constructor. AvailableStaticModes is pointed
        /// at one of them, so the view sees a different collection instance rather than a changed
        /// one.
        /// </summary>
        private readonly ObservableCollection<StaticMode> _injectionOnlyStaticModes;

        private readonly ObservableCollection<StaticMode> _injectionAndAccelerationStaticModes;

        private readonly ObservableCollection<StaticMode> _injectionAndAccelerationStaticV2Modes;

        private readonly ObservableCollection<StaticMode> _injectionAndSpeedStaticModes;
        
        private readonly ObservableCollection<StaticMode> _accelerometerV2OnlyModes;

        private readonly IFeatureMap _featureMap;

        private ObservableCollection<StaticMode> _availableStaticModes;

        private int _injectionInputIndex;

        /// <summary>
        /// Stays None until an identification update with StaticSourceV2Supported sets it; while it
        /// is None, loading and saving leave everything unchanged.
        /// </summary>
        private StaticModeStrategy _staticModeStrategy;

        private int _speedThreshold;

        private int _maxAccelerationThreshold;

        private PortValue _activeStaticInputState;

        private bool _canChangeInputInjectionIndex;

        private int _analogInputMaxCount;

        private bool _isAnalogInputSaticEnabled;

        /// <summary>
        /// Filled only by the V2-style loaders, which read the entry time to decide whether
        /// acceleration is enabled (255 means off); nothing else in this class reads these three
        /// fields.
        /// </summary>
        private int _accelerationStaticEntryTimeSec;

        private int _accelerationStaticExitAccThreshold;

        private int _accelerationStaticExitTime;

        [NotifyConfigurationChanged]
        public StaticMode SelectedStaticMode
        {
            get { return _selectedStaticMode; }
            set
            {
                if (value == _selectedStaticMode)
                    return;

                _selectedStaticMode = value;
                RaisePropertyChanged(() => SelectedStaticMode);
                // Runs after the notification, so a newly chosen Speed or Accelerometer mode gets
                // its default threshold if the current one is zero. It does not run when the same
                // mode is assigned again, because the equality check returns first.
                SetParameterDefaultValues(SelectedStaticMode);
            }
        }

        public ObservableCollection<StaticMode> AvailableStaticModes
        {
            get { return _availableStaticModes; }
            set
            {
                if (Equals(value, _availableStaticModes)) return;
                _availableStaticModes = value;
                RaisePropertyChanged(() => AvailableStaticModes);
            }
        }

        [NotifyConfigurationChanged]
        public int InjectionInputIndex
        {
            get { return _injectionInputIndex; }
            set
            {
                if (value == _injectionInputIndex)
                    return;

                _injectionInputIndex = value;
                RaisePropertyChanged(() => InjectionInputIndex);
            }
        }

        [NotifyConfigurationChanged]
        public int SpeedThreshold
        {
            get { return _speedThreshold; }
            set
            {
                if (value == _speedThreshold)
                    return;

                _speedThreshold = value;
                RaisePropertyChanged(() => SpeedThreshold);
            }
        }

        [NotifyConfigurationChanged]
        public int MaxAccelerationThreshold
        {
            get { return _maxAccelerationThreshold; }
            set
            {
                if (value == _maxAccelerationThreshold)
                    return;

                _maxAccelerationThreshold = value;
                RaisePropertyChanged(() => MaxAccelerationThreshold);
            }
        }

        [NotifyConfigurationChanged]
        public PortValue ActiveStaticInputState
        {
            get { return _activeStaticInputState; }
            set
            {
                if (value == _activeStaticInputState)
                    return;

                _activeStaticInputState = value;
                RaisePropertyChanged(() => ActiveStaticInputState);
            }
        }

        public bool CanChangeInputInjectionIndex
        {
            get { return _canChangeInputInjectionIndex; }
            set
            {
                if (value == _canChangeInputInjectionIndex)
                    return;

                _canChangeInputInjectionIndex = value;
                RaisePropertyChanged(() => CanChangeInputInjectionIndex);
            }
        }

        public int AnalogInputMaxCount
        {
            get { return _analogInputMaxCount; }
            set
            {
                if (value == _analogInputMaxCount)
                    return;

                // Updated before the count is stored: a count of zero turns the analog-input
                // static option off, and any other count turns it on.
                IsAnalogInputSaticEnabled = value != 0;

                _analogInputMaxCount = value;
                RaisePropertyChanged(() => AnalogInputMaxCount);
            }
        }

        public bool IsAnalogInputSaticEnabled
        {
            get { return _isAnalogInputSaticEnabled; }
            set
            {
                if (value == _isAnalogInputSaticEnabled)
                    return;

                _isAnalogInputSaticEnabled = value;
                RaisePropertyChanged(() => IsAnalogInputSaticEnabled);
            }
        }

        public TrackStaticSettingsViewModel(IConfigurationService configurationService,
            IFeatureMap featureMap)
            : base(configurationService)
        {
            _featureMap = featureMap;
            _injectionOnlyStaticModes = new ObservableCollection<StaticMode>()
            {
                StaticMode.Disabled,
                StaticMode.Injection
            };

            _accelerometerV2OnlyModes = new ObservableCollection<StaticMode>()
            {
                StaticMode.Disabled,
                StaticMode.Accelerometer
            };

            _injectionAndAccelerationStaticModes = new ObservableCollection<StaticMode>()
            {
                StaticMode.Injection,
                StaticMode.Accelerometer
            };

            _injectionAndSpeedStaticModes = new ObservableCollection<StaticMode>()
            {
                StaticMode.Disabled,
                StaticMode.Injection,
                StaticMode.Speed
            };

            _injectionAndAccelerationStaticV2Modes = new ObservableCollection<StaticMode>()
            {
                StaticMode.Disabled,
                StaticMode.Injection,
                StaticMode.Accelerometer
            };

            _staticModeStrategy = StaticModeStrategy.None;
            // Until identification arrives, the view offers only Disabled and Injection.
            AvailableStaticModes = _injectionOnlyStaticModes;

            Messenger.Default.Register<DeviceIdentificationData>(this,
                "DeviceIdentificationUpdated",
                o => OnDeviceIdentificationIsUpdated());

            // With receiveDerivedMessagesToo true, messages sent as a type that derives from or
            // implements IConfiguration also reach these handlers.
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationLoading", true,
                OnConfigurationLoading);

            Messenger.Default.Register<IConfiguration>(this, "ConfigurationSaving", true,
                OnConfigurationSaving);
        }

        private void OnDeviceIdentificationIsUpdated()
        {
            // Without the V2 static source feature nothing changes here. The strategy keeps its
            // previous value (None on a fresh instance), the mode list stays as it was, and the
            // analog input count and index editability are not updated.
            if (!_featureMap.HasFeature(FeatureType.StaticSourceV2Supported))
                return;

            // Stored so that the later load and save handlers use the same strategy as the list
            // shown here.
            _staticModeStrategy = GetStaticModeStrategy(_featureMap);

            switch (_staticModeStrategy)
            {
                case StaticModeStrategy.InjectionOnly:
                    AvailableStaticModes = _injectionOnlyStaticModes;
                    break;
                case StaticModeStrategy.AccelerometerV2Only:
                    AvailableStaticModes = _accelerometerV2OnlyModes;
                    break;
                case StaticModeStrategy.InjectionAndAccelerometerV1:
                    AvailableStaticModes = _injectionAndAccelerationStaticModes;
                    break;
                case StaticModeStrategy.InjectionAndAccelerometerV2:
                    AvailableStaticModes = _injectionAndAccelerationStaticV2Modes;
                    break;
                case StaticModeStrategy.InjectionAndSpeed:
                    AvailableStaticModes = _injectionAndSpeedStaticModes;
                    break;
                // None, returned for personal tracker series devices without the V2 series
                // feature, keeps whatever list is currently assigned.
                case StaticModeStrategy.None:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // A single analog input leaves the index fixed. For example, a count of 1 gives
            // AnalogInputMaxCount 1, IsAnalogInputSaticEnabled true and
            // CanChangeInputInjectionIndex false, while a count of 4 lets the user pick the index.
            AnalogInputMaxCount = _featureMap.AnalogInputsCount;
            CanChangeInputInjectionIndex = _featureMap.AnalogInputsCount > 1;
        }

        private void OnConfigurationLoading(IConfiguration configuration)
        {
            // A null configuration or missing track settings ends the load without changes.
            IStaticSettings staticSettings = GetStaticSettings(configuration);

            if (staticSettings == null)
                return;

            // Rechecked here because an identification update for a device without the feature
            // returns early, which would otherwise leave the previous device's strategy in place.
            if (!_featureMap.HasFeature(FeatureType.StaticSourceV2Supported))
                return;

            // Dispatches on the strategy from the last identification; each loader sets the index,
            // thresholds and SelectedStaticMode from the device fields.
            switch (_staticModeStrategy)
            {
                case StaticModeStrategy.InjectionOnly:
                    LoadInjectionOnlySettings(staticSettings);
                    break;
                case StaticModeStrategy.AccelerometerV2Only:
                    LoadAccelerometerV2OnlySettings(staticSettings);
                    break;
                case StaticModeStrategy.InjectionAndAccelerometerV1:
                    LoadInjectionAndAccelerationSettingsV1(staticSettings);
                    break;
                case StaticModeStrategy.InjectionAndAccelerometerV2:
                    LoadInjectionAndAccelerationSettingsV2(staticSettings);
                    break;
                case StaticModeStrategy.InjectionAndSpeed:
                    LoadInjectionAndSpeedSettings(staticSettings);
                    break;
                case StaticModeStrategy.None:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(
                        string.Format("Неизвестная стратегия при загрузке настроек статики: {0}", _staticModeStrategy));
            }
        }

        private void OnConfigurationSaving(IConfiguration configuration)
        {
            // Mirrors the load path: each saver writes the bound values into the same
            // IStaticSettings object and changes only the fields its layout uses.
            IStaticSettings staticSettings = GetStaticSettings(configuration);

            if (staticSettings == null)
                return;

            if (!_featureMap.HasFeature(FeatureType.StaticSourceV2Supported))
                return;

            switch (_staticModeStrategy)
            {
                case StaticModeStrategy.InjectionOnly:
                    SaveInjectionOnlySettings(staticSettings);
                    break;
                case StaticModeStrategy.AccelerometerV2Only:
                    SaveAccelerometerV2OnlySettings(staticSettings);
                    break;
                case StaticModeStrategy.InjectionAndAccelerometerV1:
                    SaveInjectionAndAccelerationSettingsV1(staticSettings);
                    break;
                case StaticModeStrategy.InjectionAndAccelerometerV2:
                    SaveInjectionAndAccelerationSettingsV2(staticSettings);
                    break;
                case StaticModeStrategy.InjectionAndSpeed:
                    SaveInjectionAndSpeedSettings(staticSettings);
                    break;
                case StaticModeStrategy.None:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(
                        string.Format("Неизвестная стратегия при сохранении настроек статики: {0}", _staticModeStrategy));
            }
        }

        private IStaticSettings GetStaticSettings(IConfiguration configuration)
        {
            if (configuration == null)
                return null;

            ITrackSettings trackSettings = configuration.TrackSettings;

            if (trackSettings == null)
                return null;

            return trackSettings.StaticSettings;
        }

        /// <summary>
        /// Order decides the result when a device has several features. The V2 personal tracker
        /// wins over the plain series, speed static wins over both acceleration variants, and V1
        /// acceleration wins over V2. For example, a map with SpeedStatic and AccelerationStaticV1
        /// yields InjectionAndSpeed, and a map with none of these features yields InjectionOnly.
        /// </summary>
        private StaticModeStrategy GetStaticModeStrategy(IFeatureMap featureMap)
        {
            if (featureMap.HasFeature(FeatureType.PersonalTrackerV2Series))
                return StaticModeStrategy.AccelerometerV2Only;
            if (featureMap.HasFeature(FeatureType.PersonalTrackerSeries))
                return StaticModeStrategy.None;
            if (featureMap.HasFeature(FeatureType.SpeedStatic))
                return StaticModeStrategy.InjectionAndSpeed;
            if (featureMap.HasFeature(FeatureType.AccelerationStaticV1))
                return StaticModeStrategy.InjectionAndAccelerometerV1;
            if (featureMap.HasFeature(FeatureType.AccelerationStaticV2))
                return StaticModeStrategy.InjectionAndAccelerometerV2;

            return StaticModeStrategy.InjectionOnly;
        }


        private void LoadInjectionOnlySettings(IStaticSettings staticSettings)
        {
            // Injection-only devices have no acceleration mode, yet SaveInjectionOnlySettings
            // writes the V1 acceleration marker for Disabled. Reading that marker back shows
            // Disabled with index 0, so the round trip stays stable.
            if (CheckIsAccelerationModeActiveV1(staticSettings))
            {
                InjectionInputIndex = 0;
                SelectedStaticMode = StaticMode.Disabled;
            }
            else
            {
                InjectionInputIndex = staticSettings.InjectionInputIndex;
                SelectedStaticMode = StaticMode.Injection;
            }

            // Loaded in both branches, so in the Disabled case the marker's true state shows as
            // LogicalOne.
            ActiveStaticInputState = ConvertToPortValueFromBool(staticSettings.ActiveStaticInputState);
        }

        private void SaveInjectionOnlySettings(IStaticSettings staticSettings)
        {
            // Any other selected mode writes nothing and leaves the device fields as loaded.
            if (SelectedStaticMode == StaticMode.Disabled)
            {
                staticSettings.InjectionInputIndex = AccelerationInjectionInputIndex;
                staticSettings.ActiveStaticInputState = AccelerationActiveStaticInputState;
            }
            else if (SelectedStaticMode == StaticMode.Injection)
            {
                staticSettings.InjectionInputIndex = InjectionInputIndex;
                staticSettings.ActiveStaticInputState = ConvertToBoolFromPortValue(ActiveStaticInputState);
            }
        }

        private void LoadAccelerometerV2OnlySettings(IStaticSettings staticSettings)
        {
            _accelerationStaticEntryTimeSec = staticSettings.StaticEnterTimeSec;
            _accelerationStaticExitAccThreshold = staticSettings.StaticExitAccThreshold;
            _accelerationStaticExitTime = staticSettings.StaticExitAccTime;

            // Only the entry time decides the mode here, with 255 meaning off; an entry time of
            // 30, for example, loads as Accelerometer.
            if (_accelerationStaticEntryTimeSec == 255)
                SelectedStaticMode = StaticMode.Disabled;
            else
                SelectedStaticMode = StaticMode.Accelerometer;
        }

        private void SaveAccelerometerV2OnlySettings(IStaticSettings staticSettings)
        {
            switch (SelectedStaticMode)
            {
                // Disabled writes 255 to the entry time and the injection index only; the exit
                // threshold, exit time and active state keep their loaded values.
                case StaticMode.Disabled:
                    staticSettings.StaticEnterTimeSec = 255;
                    staticSettings.InjectionInputIndex = 255;
                    break;
                case StaticMode.Accelerometer:
                    // Accelerometer writes the constant defaults 30, 6 and 1 and an inactive input
                    // state, and disables injection with 255.
                    staticSettings.StaticEnterTimeSec = AccelerationStaticEntryTimeSecDefaultValue;
                    staticSettings.StaticExitAccThreshold = AccelerationStaticExitAccThresholdDefaultValue;
                    staticSettings.StaticExitAccTime = AccelerationStaticExitTimeDefaultValue;
                    staticSettings.ActiveStaticInputState = ConvertToBoolFromPortValue(PortValue.LogicalZero);
                    staticSettings.InjectionInputIndex = 255;
                    break;
                // Injection and Speed are not in the AccelerometerV2Only list. Selecting either
                // throws here, and the exception propagates to the sender of the saving message.
                default:
                    throw new NotSupportedException(
                        string.Format("Неподдерживаемый тип режима статики при сохранении конфигурации статики ADM007: {0}",
                            SelectedStaticMode));
            }
        }

        private void LoadInjectionAndAccelerationSettingsV1(IStaticSettings staticSettings)
        {
            // The V1 marker selects Accelerometer and takes the device threshold. Otherwise the
            // device threshold is replaced by the default 13, because the injection save writes
            // 255 there.
            if (CheckIsAccelerationModeActiveV1(staticSettings))
            {
                // SelectedStaticMode is set before the threshold, so any default its setter fills
                // in is overwritten by the assignments that follow.
                SelectedStaticMode = StaticMode.Accelerometer;
                InjectionInputIndex = 0;
                MaxAccelerationThreshold = staticSettings.MaxAccelerationThreshold;
            }
            else
            {
                SelectedStaticMode = StaticMode.Injection;
                InjectionInputIndex = staticSettings.InjectionInputIndex;
                MaxAccelerationThreshold = MaxAccelerationThresholdDefault;
            }

            ActiveStaticInputState = ConvertToPortValueFromBool(staticSettings.ActiveStaticInputState);
        }

        private void SaveInjectionAndAccelerationSettingsV1(IStaticSettings staticSettings)
        {
            // Disabled is not in the V1 list; if it were selected, nothing would be written.
            if (SelectedStaticMode == StaticMode.Accelerometer)
            {
                staticSettings.InjectionInputIndex = AccelerationInjectionInputIndex;
                staticSettings.ActiveStaticInputState = true;
                staticSettings.MaxAccelerationThreshold = MaxAccelerationThreshold;
            }
            else if (SelectedStaticMode == StaticMode.Injection)
            {
                staticSettings.InjectionInputIndex = InjectionInputIndex;
                staticSettings.ActiveStaticInputState = ConvertToBoolFromPortValue(ActiveStaticInputState);
                // 255 in the acceleration threshold accompanies injection mode;
                // LoadInjectionAndAccelerationSettingsV1 does not read the threshold back in that
                // case.
                staticSettings.MaxAccelerationThreshold = 255;
            }
        }

        private void LoadInjectionAndAccelerationSettingsV2(IStaticSettings staticSettings)
        {
            InjectionInputIndex = staticSettings.InjectionInputIndex;
            ActiveStaticInputState = ConvertToPortValueFromBool(staticSettings.ActiveStaticInputState);

            // An injection index of 255 means injection is off; the bound index is then reset to 0
            // so the editor shows a valid input.
            var isInjectionEnabled = (InjectionInputIndex != 255);
            if (!isInjectionEnabled)
            {
                InjectionInputIndex = 0;
            }

            _accelerationStaticEntryTimeSec = staticSettings.StaticEnterTimeSec;
            _accelerationStaticExitAccThreshold = staticSettings.StaticExitAccThreshold;
            _accelerationStaticExitTime = staticSettings.StaticExitAccTime;

            var isAccelerationEnabled = (_accelerationStaticEntryTimeSec != 255);

            // Injection takes precedence. Index 2 with entry time 30 loads as Injection, index 255
            // with entry time 30 loads as Accelerometer, and both at 255 load as Disabled.
            if (isInjectionEnabled)
                SelectedStaticMode = StaticMode.Injection;
            else if (isAccelerationEnabled)
                SelectedStaticMode = StaticMode.Accelerometer;
            else
                SelectedStaticMode = StaticMode.Disabled;
        }

        private void SaveInjectionAndAccelerationSettingsV2(IStaticSettings staticSettings)
        {
            switch (SelectedStaticMode)
            {
                case StaticMode.Disabled:
                    staticSettings.StaticEnterTimeSec = 255;
                    staticSettings.InjectionInputIndex = 255;
                    break;
                case StaticMode.Injection:
                    staticSettings.InjectionInputIndex = InjectionInputIndex;
                    staticSettings.ActiveStaticInputState = ConvertToBoolFromPortValue(ActiveStaticInputState);
                    // Entry time 255 switches acceleration off, so only injection is active on the
                    // device.
                    staticSettings.StaticEnterTimeSec = 255;
                    break;
                case StaticMode.Accelerometer:
                    staticSettings.StaticEnterTimeSec = AccelerationStaticEntryTimeSecDefaultValue;
                    staticSettings.StaticExitAccThreshold = AccelerationStaticExitAccThresholdDefaultValue;
                    staticSettings.StaticExitAccTime = AccelerationStaticExitTimeDefaultValue;
                    staticSettings.ActiveStaticInputState = ConvertToBoolFromPortValue(PortValue.LogicalZero);
                    // Index 255 switches injection off; without it, the loader would see injection
                    // first and never show Accelerometer.
                    staticSettings.InjectionInputIndex = 255;
                    break;
                default:
                    throw new NotSupportedException(
                        string.Format("Неподдерживаемый тип режима статики при сохранении конфигурации статики ADM007: {0}",
                            SelectedStaticMode));
            }
        }

        private void LoadInjectionAndSpeedSettings(IStaticSettings staticSettings)
        {
            InjectionInputIndex = staticSettings.InjectionInputIndex;
            ActiveStaticInputState = ConvertToPortValueFromBool(staticSettings.ActiveStaticInputState);

            var isInjectionEnabled = (InjectionInputIndex != 255);
            if (!isInjectionEnabled)
                InjectionInputIndex = 0;

            // A speed threshold of 255 means speed is off and shows as 0. For example, index 255
            // with threshold 255 loads as Disabled with threshold 0, and picking Speed afterwards
            // fills in the default 3 through SetParameterDefaultValues.
            SpeedThreshold = staticSettings.SpeedStaticThreshold;

            var isSpeedEnabled = (SpeedThreshold != 255);
            if (!isSpeedEnabled)
                SpeedThreshold = 0;

            // Injection again wins over speed when the device has both enabled.
            if (isInjectionEnabled)
                SelectedStaticMode = StaticMode.Injection;
            else if (isSpeedEnabled)
                SelectedStaticMode = StaticMode.Speed;
            else
                SelectedStaticMode = StaticMode.Disabled;
        }

        private void SaveInjectionAndSpeedSettings(IStaticSettings staticSettings)
        {
            switch (SelectedStaticMode)
            {
                case StaticMode.Disabled:
                    staticSettings.SpeedStaticThreshold = 255;
                    staticSettings.InjectionInputIndex = 255;
                    break;
                case StaticMode.Injection:
                    staticSettings.InjectionInputIndex = InjectionInputIndex;
                    staticSettings.ActiveStaticInputState = ConvertToBoolFromPortValue(ActiveStaticInputState);
                    // Each enabled branch writes 255 to the other source, so the next load picks
                    // the same mode.
                    staticSettings.SpeedStaticThreshold = 255;
                    break;
                case StaticMode.Speed:
                    staticSettings.SpeedStaticThreshold = SpeedThreshold;
                    // Speed mode stores the threshold unchanged; a value of 255 would load back as
                    // speed off.
                    staticSettings.ActiveStaticInputState = ConvertToBoolFromPortValue(PortValue.LogicalZero);
                    staticSettings.InjectionInputIndex = 255;
                    break;
                default:
                    throw new NotSupportedException(
                        string.Format("Неподдерживаемый тип режима статики при сохранении конфигурации статики ADM007: {0}",
                            SelectedStaticMode));
            }
        }

        private bool CheckIsAccelerationModeActiveV1(IStaticSettings staticSettings)
        {
            // Both fields must match; index 15 with an inactive state counts as an ordinary
            // injection input.
            return ((staticSettings.InjectionInputIndex == AccelerationInjectionInputIndex) &&
                    (staticSettings.ActiveStaticInputState == AccelerationActiveStaticInputState));
        }

        private PortValue ConvertToPortValueFromBool(bool value)
        {
            return value ? PortValue.LogicalOne : PortValue.LogicalZero;
        }

        private bool ConvertToBoolFromPortValue(PortValue value)
        {
            // Convert.ToBoolean on an enum uses its underlying value, so zero gives false and any
            // other value gives true. The round trip with ConvertToPortValueFromBool depends on
            // LogicalZero being the zero value.
            return Convert.ToBoolean(value);
        }

        private void SetParameterDefaultValues(StaticMode selectedStaticMode)
        {
            // Zero is treated as unset, and a nonzero user value is kept; the other modes need no
            // default.
            switch (selectedStaticMode)
            {
                case StaticMode.Speed:
                    if (SpeedThreshold == 0)
                        SpeedThreshold = SpeedThresholdDefault;
                    break;
                case StaticMode.Accelerometer:
                    if (MaxAccelerationThreshold == 0)
                        MaxAccelerationThreshold = MaxAccelerationThresholdDefault;
                    break;
            }
        }

        /// <summary>
        /// Chosen by GetStaticModeStrategy from the feature map and stored in _staticModeStrategy;
        /// it selects both the offered mode list and the matching load and save pair.
        /// </summary>
        private enum StaticModeStrategy
        {
            None,
            InjectionOnly,
            InjectionAndAccelerometerV1,
            InjectionAndAccelerometerV2,
            InjectionAndSpeed,
            AccelerometerV2Only
        }
    }
}
