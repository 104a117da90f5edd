/*
 * Groups the track configuration screen. It builds four child view models for the V1 and V2
 * general settings, the static settings and the period settings, all sharing one configuration
 * service, and exposes them as bindable properties. SupportsTrackV2 starts false and is recomputed
 * from the feature map each time a "DeviceIsPreparedForWork" message arrives. Bindings that choose
 * between the V1 and V2 general settings therefore reflect the connected device only after that
 * message.
 */
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device.Features;
using GalaSoft.MvvmLight.Messaging;

namespace AdmConfigurator.ViewModels.Track
{
    internal class TrackConfigurationViewModel : ViewModelBase
    {
        private TrackV1GeneralSettingsViewModel _trackV1GeneralSettingsViewModel;

        private TrackStaticSettingsViewModel _trackStaticSettingsViewModel;

        private TrackPeriodSettingsViewModel _trackPeriodSettingsViewModel;

        private TrackV2GeneralSettingsViewModel _trackV2GeneralSettingsViewModel;

        /// <summary>
        /// False until OnDevicePrepared runs; nothing else in this class assigns it.
        /// </summary>
        private bool _supportsTrackV2;

        /// <summary>
        /// Kept only to answer the TrackV2 feature query when the device is prepared; the same map
        /// is also handed to three of the children.
        /// </summary>
        private readonly IFeatureMap _featureMap;

        public TrackV1GeneralSettingsViewModel TrackV1GeneralSettingsViewModel
        {
            get { return _trackV1GeneralSettingsViewModel; }
            set
            {
                // Skips the change notification when the value equals the current one, so
                // assigning the same child again raises no PropertyChanged.
                if (Equals(value, _trackV1GeneralSettingsViewModel))
                    return;

                _trackV1GeneralSettingsViewModel = value;
                RaisePropertyChanged(() => TrackV1GeneralSettingsViewModel);
            }
        }

        public TrackStaticSettingsViewModel TrackStaticSettingsViewModel
        {
            get { return _trackStaticSettingsViewModel; }
            set
            {
                if (Equals(value, _trackStaticSettingsViewModel))
                    return;

                _trackStaticSettingsViewModel = value;
                RaisePropertyChanged(() => TrackStaticSettingsViewModel);
            }
        }

        public TrackPeriodSettingsViewModel TrackPeriodSettingsViewModel
        {
            get { return _trackPeriodSettingsViewModel; }
            set
            {
                if (Equals(value, _trackPeriodSettingsViewModel))
                    return;

                _trackPeriodSettingsViewModel = value;
                RaisePropertyChanged(() => TrackPeriodSettingsViewModel);
            }
        }

        public TrackV2GeneralSettingsViewModel TrackV2GeneralSettingsViewModel
        {
            get { return _trackV2GeneralSettingsViewModel; }
            set
            {
                if (Equals(value, _trackV2GeneralSettingsViewModel))
                    return;

                _trackV2GeneralSettingsViewModel = value;
                RaisePropertyChanged(() => TrackV2GeneralSettingsViewModel);
            }
        }

        public bool SupportsTrackV2
        {
            get { return _supportsTrackV2; }
            set
            {
                if (value == _supportsTrackV2)
                    return;

                _supportsTrackV2 = value;
                RaisePropertyChanged(() => SupportsTrackV2);
            }
        }

        public TrackConfigurationViewModel(IConfigurationService configurationService,
            IFeatureMap featureMap)
            : base(configurationService)
        {
            _featureMap = featureMap;

            // All four children get the same configuration service; only the period settings child
            // is created without the feature map.
            TrackStaticSettingsViewModel = new TrackStaticSettingsViewModel(configurationService,
                featureMap);
            TrackPeriodSettingsViewModel = new TrackPeriodSettingsViewModel(configurationService);
            TrackV1GeneralSettingsViewModel = new TrackV1GeneralSettingsViewModel(configurationService, featureMap);
            TrackV2GeneralSettingsViewModel = new TrackV2GeneralSettingsViewModel(configurationService, featureMap);

            // Registered for object with receiveDerivedMessagesToo set to true, so any message
            // sent with this token reaches the handler whatever its type; the payload itself is
            // ignored.
            Messenger.Default.Register<object>(this, "DeviceIsPreparedForWork", true, o => OnDevicePrepared());
        }

        private void OnDevicePrepared()
        {
            // Queried afresh on every prepared notification, so preparing a different device
            // updates the flag; the setter raises PropertyChanged only when the result differs.
            SupportsTrackV2 = _featureMap.HasFeature(FeatureType.TrackV2);
        }
    }
}
