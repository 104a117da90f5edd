/*
 * Edits the version-2 track settings: three speed-mode editors plus the base class's speed,
 * distance and acceleration values, with five fixed presets that can set all of them at once.
 * Every edit, whether to this object's properties or to a speed-mode editor, is copied into
 * _vmPreset, which is then compared with each preset. A match turns preset mode on and selects
 * that index; no match turns it off. Choosing a preset writes its values back through the same
 * properties, so the change handlers run again during the switch. Configuration messages copy mode
 * values in and out only when the device has the TrackV2 feature, and user settings carry the
 * expert-mode flag.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using AdmConfigurator.Models;
using System.Linq;
using AdmConfigurator.Models.Application;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Configuration.TrackSettings;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.MVVM;
using GalaSoft.MvvmLight.Messaging;

namespace AdmConfigurator.ViewModels.Track
{
    internal class TrackV2GeneralSettingsViewModel : TrackGeneralSettingsViewModelBase
    {
        /// <summary>
        /// Marks custom values. SwitchPreset ignores this index, so selecting it leaves the current
        /// values in place.
        /// </summary>
        private const int NoPresetIndex = -1;
        private const int PresetSpeedStopDefaultKmh = 4;
        private const int PresetDistanceDefaultMeter = 1000;
        private const int PreseAccelerationDefaultKmhPerSec = 10;
        /// <summary>
        /// The preset applied when EnableUsingPresetsCommand runs.
        /// </summary>
        private const int DefaultPresetIndex = 2;

        private ObservableCollection<TrackV2SpeedModeViewModel> _speedModeViewModels;
        private int _presetIndex;
        private bool _isUsingPresets;
        private bool _isExpertModeEnabled;

        private ICommand _enableUsingPresetsCommand;

        private readonly TrackV2SettingsPreset[] _presets;
        /// <summary>
        /// Mirrors the current editor values in the same shape as a preset, so comparing it with
        /// each preset with Equals shows which one, if any, is in effect.
        /// </summary>
        private readonly TrackV2SettingsPreset _vmPreset;
        private readonly IFeatureMap _featureMap;

        public ObservableCollection<TrackV2SpeedModeViewModel> SpeedModeViewModels
        {
            get
            {
                return _speedModeViewModels;
            }
            set
            {
                if (Equals(value, _speedModeViewModels))
                    return;

                _speedModeViewModels = value;
                RaisePropertyChanged(() => SpeedModeViewModels);
            }
        }

        public int PresetIndex
        {
            get
            {
                return _presetIndex;
            }
            set
            {
                // The early return matters: SwitchPreset's writes call back into
                // SelectCorrespondingPreset, which assigns PresetIndex again, and an unchanged
                // value must not restart the switch.
                if (value == _presetIndex)
                {
                    return;
                }

                _presetIndex = value;

                // The preset's values are applied before the index change is announced.
                SwitchPreset(_presetIndex);

                RaisePropertyChanged(() => PresetIndex);
            }
        }

        public bool IsUsingPresets
        {
            get
            {
                return _isUsingPresets;
            }
            set
            {
                if (value == _isUsingPresets)
                {
                    return;
                }

                _isUsingPresets = value;

                RaisePropertyChanged(() => IsUsingPresets);

                // Turning presets off forces the index to -1 but keeps the current values, since
                // SwitchPreset ignores that index. Turning them on does not pick a preset by
                // itself.
                if (!value)
                {
                    PresetIndex = NoPresetIndex;
                }
            }
        }

        public bool IsExpertModeEnabled
        {
            get
            {
                return _isExpertModeEnabled;
            }
            set
            {
                if (value == _isExpertModeEnabled)
                {
                    return;
                }

                _isExpertModeEnabled = value;
                RaisePropertyChanged(() => IsExpertModeEnabled);
            }
        }

        public ICommand EnableUsingPresetsCommand
        {
            get
            {
                // Created on first access and reused afterwards.
                return _enableUsingPresetsCommand
                       ?? (_enableUsingPresetsCommand =
                           new RelayCommand(o => { EnableUsingPresets(); }));
            }
        }

        public TrackV2GeneralSettingsViewModel(IConfigurationService configurationService, IFeatureMap featureMap)
            : base(configurationService)
        {
            _featureMap = featureMap;

            SpeedModeViewModels = new ObservableCollection<TrackV2SpeedModeViewModel>();
            // Exactly three modes with indexes 0 to 2. ModeIndex later selects the entry in
            // _vmPreset, and loading and saving require at least three entries.
            for (int i = 0; i < 3; i++)
            {
                var item = new TrackV2SpeedModeViewModel(configurationService, i);
                item.PropertyChanged += OnSpeedModeViewModelPropertyChanged;
                SpeedModeViewModels.Add(item);
            }

            _presets = CreatePresets();
            _vmPreset = new TrackV2SettingsPreset();

            // Subscribing to its own notifications means any change raised on this object
            // refreshes _vmPreset and reruns preset matching, including changes to PresetIndex and
            // IsUsingPresets.
            PropertyChanged += OnPropertyChanged;

            Messenger.Default.Register<IConfiguration>(this, "ConfigurationLoading", true, OnConfigurationLoading);
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationSaving", true, OnConfigurationSaving);

            Messenger.Default.Register<IUserApplicationSettings>(this, "UserApplicationSettingsLoading", true, OnUserAppSettingsLoading);
            Messenger.Default.Register<IUserApplicationSettings>(this, "UserApplicationSettingsSaving", true, OnUserAppSettingsSaving);
        }

        public override void CleanUp()
        {
            base.CleanUp();

            PropertyChanged -= OnPropertyChanged;

            if (SpeedModeViewModels != null)
            {
                foreach (var source in SpeedModeViewModels)
                {
                    source.PropertyChanged -= OnSpeedModeViewModelPropertyChanged;
                }
            }
        }

        protected override void OnConfigurationLoading(IConfiguration configuration)
        {
            // Without the TrackV2 feature the whole load is skipped, including the base class's
            // part.
            if (!_featureMap.HasFeature(FeatureType.TrackV2))
            {
                return;
            }

            base.OnConfigurationLoading(configuration);

            var trackSettings = configuration.TrackSettings;
            if (trackSettings == null)
                return;

            var trackV2ModesList = trackSettings.SpeedModeSettingsList;
            // With fewer than three entries the modes are left untouched, and entries after the
            // third are ignored.
            if (trackV2ModesList == null || trackV2ModesList.Count < 3)
                return;

            for (int i = 0; i < SpeedModeViewModels.Count; i++)
            {
                SpeedModeViewModels[i].Angle = trackV2ModesList[i].Angle;
                SpeedModeViewModels[i].Crosstrack = trackV2ModesList[i].Crosstrack;
            }

            // By this point the mode editors' change handlers have updated _vmPreset. Every preset
            // uses speed 4, distance 1000 and acceleration 10, so a loaded speed of 5, for
            // example, matches nothing and turns preset mode off.
            var selectedPresetIndex = _presets.FindIndex(preset => preset.Equals(_vmPreset));
            if (selectedPresetIndex < 0)
            {
                IsUsingPresets = false;
                return;
            }

            IsUsingPresets = true;
            PresetIndex = selectedPresetIndex;
        }

        protected override void OnConfigurationSaving(IConfiguration configuration)
        {
            if (!_featureMap.HasFeature(FeatureType.TrackV2))
            {
                return;
            }

            // Without the TrackV2 feature nothing is saved, not even the base class's values.
            base.OnConfigurationSaving(configuration);

            var trackSettings = configuration.TrackSettings;
            if (trackSettings == null)
                return;

            var trackV2ModesList = trackSettings.SpeedModeSettingsList;
            if (trackV2ModesList == null || trackV2ModesList.Count < 3)
                return;

            // Only the first three list entries are written, after the base class has saved its
            // own values.
            for (int i = 0; i < SpeedModeViewModels.Count; i++)
            {
                trackV2ModesList[i].Angle = SpeedModeViewModels[i].Angle;
                trackV2ModesList[i].Crosstrack = SpeedModeViewModels[i].Crosstrack;
            }
        }

        private void OnUserAppSettingsLoading(IUserApplicationSettings userAppSettings)
        {
            if (userAppSettings == null)
                return;

            // The expert-mode flag lives in user settings, not in the device configuration. Null
            // settings are ignored in both directions.
            IsExpertModeEnabled = userAppSettings.TrackExperModeEnabled;
        }

        private void OnUserAppSettingsSaving(IUserApplicationSettings userAppSettings)
        {
            if (userAppSettings == null)
                return;

            userAppSettings.TrackExperModeEnabled = IsExpertModeEnabled;
        }

        /// <summary>
        /// All five presets share the same speed, distance and acceleration and differ only in
        /// their per-mode settings. Those three values must therefore equal the defaults for any
        /// preset to match.
        /// </summary>
        private TrackV2SettingsPreset[] CreatePresets()
        {
            var result = new TrackV2SettingsPreset[5];

            result[0] = new TrackV2SettingsPreset(
                PresetSpeedStopDefaultKmh,
                PresetDistanceDefaultMeter,
                PreseAccelerationDefaultKmhPerSec,
                new ITrackV2SpeedModeSettings[3]
                {
                    new TrackV2SpeedModeSettings(0, 20, 255),
                    new TrackV2SpeedModeSettings(1, 20, 255),
                    new TrackV2SpeedModeSettings(2, 20, 255)
                });

            result[1] = new TrackV2SettingsPreset(
                PresetSpeedStopDefaultKmh,
                PresetDistanceDefaultMeter,
                PreseAccelerationDefaultKmhPerSec,
                new ITrackV2SpeedModeSettings[3]
                {
                    new TrackV2SpeedModeSettings(0, 20, 10),
                    new TrackV2SpeedModeSettings(1, 20, 10),
                    new TrackV2SpeedModeSettings(2, 20, 10)
                });

            result[2] = new TrackV2SettingsPreset(
                PresetSpeedStopDefaultKmh,
                PresetDistanceDefaultMeter,
                PreseAccelerationDefaultKmhPerSec,
                new ITrackV2SpeedModeSettings[3]
                {
                    new TrackV2SpeedModeSettings(0, 20, 6),
                    new TrackV2SpeedModeSettings(1, 10, 6),
                    new TrackV2SpeedModeSettings(2, 5, 6)
                });

            result[3] = new TrackV2SettingsPreset(
            PresetSpeedStopDefaultKmh,
            PresetDistanceDefaultMeter,
            PreseAccelerationDefaultKmhPerSec,
            new ITrackV2SpeedModeSettings[3]
            {
                new TrackV2SpeedModeSettings(0, 5, 5),
                new TrackV2SpeedModeSettings(1, 10, 3),
                new TrackV2SpeedModeSettings(2, 20, 3)
            });

            result[4] = new TrackV2SettingsPreset(
            PresetSpeedStopDefaultKmh,
            PresetDistanceDefaultMeter,
            PreseAccelerationDefaultKmhPerSec,
            new ITrackV2SpeedModeSettings[3]
            {
                new TrackV2SpeedModeSettings(0, 5, 3),
                new TrackV2SpeedModeSettings(1, 5, 3),
                new TrackV2SpeedModeSettings(2, 5, 3)
            });

            return result;
        }

        private void SwitchPreset(int presetIndex)
        {
            if (_presets == null)
            {
                return;
            }

            // An index of -1 or any out-of-range index leaves all values unchanged.
            if (presetIndex < 0 || presetIndex >= _presets.Length)
            {
                return;
            }

            var preset = _presets[presetIndex];

            // Each assignment can raise a change notification that updates _vmPreset and reruns
            // matching, so until the last mode is written the partial state may match no preset.
            MinimalMoveSpeed = preset.MinSpeed;
            Distance = preset.Distance;
            Acceleration = preset.Acceleration;

            for (int i = 0; i < 3; ++i)
            {
                SpeedModeViewModels[i].Angle = preset.SpeedModeSesttings[i].Angle;
                SpeedModeViewModels[i].Crosstrack = preset.SpeedModeSesttings[i].Crosstrack;
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Copies only the base-class values; mode values arrive through
            // OnSpeedModeViewModelPropertyChanged.
            _vmPreset.Acceleration = Acceleration;
            _vmPreset.MinSpeed = MinimalMoveSpeed;
            _vmPreset.Distance = Distance;

            SelectCorrespondingPreset();
        }

        private void OnSpeedModeViewModelPropertyChanged(object sender,
            PropertyChangedEventArgs e)
        {
            var mode = sender as TrackV2SpeedModeViewModel;
            if (mode == null)
            {
                return;
            }

            // Relies on ModeIndex being 0 to 2, matching the entries of _vmPreset's mode list.
            // Only that mode's entry is updated.
            var modeSettings = _vmPreset.SpeedModeSesttings[mode.ModeIndex];
            modeSettings.Angle = mode.Angle;
            modeSettings.Crosstrack = mode.Crosstrack;

            SelectCorrespondingPreset();
        }

        private void SelectCorrespondingPreset()
        {
            if (_presets == null)
            {
                return;
            }

            // A negative result means no preset equals the current values.
            var selectedPresetIndex = _presets.FindIndex(preset => preset.Equals(_vmPreset));
            if (selectedPresetIndex < 0)
            {
                // Turning preset mode off also resets PresetIndex to -1 through the IsUsingPresets
                // setter.
                IsUsingPresets = false;
                return;
            }

            IsUsingPresets = true;
            PresetIndex = selectedPresetIndex;
        }

        private void EnableUsingPresets()
        {
            // Turns preset mode on, then applies preset 2, whose values SwitchPreset writes
            // through the properties.
            IsUsingPresets = true;
            PresetIndex = DefaultPresetIndex;
        }
    }
}
