/*
 * Copies the headset's auto-answer and outgoing-call settings between the loaded configuration and
 * four bindable properties. The stored form uses 0 to mean "off", while this class splits each
 * setting into an on/off flag and a separate value. The constructor sets defaults first and then
 * subscribes to the configuration loading and saving messages. Loading reads the headset settings
 * into the properties, and saving writes them back; both skip the work when the configuration, its
 * sensor settings or the headset settings are missing. A command sends a navigation message that
 * carries no payload.
 */
using System.Windows.Input;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.SensorSettings.Headset;
using AdmConfigurator.Models.Configuration.Service;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

namespace AdmConfigurator.ViewModels.Sensors.Headset
{
    internal class HeadsetGeneralSettingsViewModel : ViewModelBase
    {
        private bool _areOutgoingCallsEnabled;
        private int _dialTimeLimitSeconds;
        private bool _isAutoAnswerEnabled;
        private int _autoAnswerRingThreshold;
        private ICommand _navigateToAlarmNumberConfigurationCommand;

        /// <summary>
        /// These bounds are only exposed as properties; the setters below never clamp to them.
        /// </summary>
        public int MinAutoAnswerRingThreshold => 1;

        public int MaxAutoAnswerRingThreshold => 10;

        public int MinDialTimeLimitSeconds => 1;

        /// <summary>
        /// 255, the largest value a byte can hold.
        /// </summary>
        public int MaxDialTimeLimitSeconds => byte.MaxValue;

        [NotifyConfigurationChanged]
        public bool AreOutgoingCallsEnabled
        {
            get { return _areOutgoingCallsEnabled; }
            set
            {
                // Returning early on an equal value means no change notification is raised when a
                // binding writes back the same value.
                if (value == _areOutgoingCallsEnabled) return;
                _areOutgoingCallsEnabled = value;
                RaisePropertyChanged("AreOutgoingCallsEnabled");
            }
        }

        [NotifyConfigurationChanged]
        public int DialTimeLimitSeconds
        {
            get { return _dialTimeLimitSeconds; }
            set
            {
                if (value == _dialTimeLimitSeconds) return;
                _dialTimeLimitSeconds = value;
                RaisePropertyChanged("DialTimeLimitSeconds");
            }
        }

        [NotifyConfigurationChanged]
        public bool IsAutoAnswerEnabled
        {
            get { return _isAutoAnswerEnabled; }
            set
            {
                if (value == _isAutoAnswerEnabled) return;
                _isAutoAnswerEnabled = value;
                RaisePropertyChanged("IsAutoAnswerEnabled");
            }
        }

        [NotifyConfigurationChanged]
        public int AutoAnswerRingThreshold
        {
            get { return _autoAnswerRingThreshold; }
            set
            {
                if (value == _autoAnswerRingThreshold) return;
                _autoAnswerRingThreshold = value;
                RaisePropertyChanged("AutoAnswerRingThreshold");
            }
        }

        public ICommand NavigateToAlarmNumberConfigurationCommand
        {
            // The command is created on first access and then cached, so every binding gets the
            // same instance.
            get { return _navigateToAlarmNumberConfigurationCommand ?? (_navigateToAlarmNumberConfigurationCommand = new RelayCommand(NavigateToAlarmNumberConfiguration)); }
        }

        /// <summary>
        /// These fallbacks fill a value when its feature loads as disabled, so turning it back on
        /// shows a usable number rather than 0.
        /// </summary>
        private int DefaultAutoAnswerRingThreshold = 2;
        private int DefaultOutgoingCallTimeLimitSeconds = 120;

        public HeadsetGeneralSettingsViewModel(IConfigurationService configurationService): base (configurationService)
        {
            // This is the state before any configuration arrives: both features off and both
            // values at their defaults.
            IsAutoAnswerEnabled = false;
            AutoAnswerRingThreshold = DefaultAutoAnswerRingThreshold;
            AreOutgoingCallsEnabled = false;
            DialTimeLimitSeconds = DefaultOutgoingCallTimeLimitSeconds;

            // The true argument also delivers messages whose payload type derives from
            // IConfiguration.
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationLoading", true, OnConfigurationLoading);
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationSaving", true, OnConfigurationSaving);
        }

        private void OnConfigurationLoading(IConfiguration configuration)
        {
            var headsetSettings = GetHeadsetSettings(configuration);
            if (headsetSettings == null) return;
            // A stored threshold of 3 gives enabled with threshold 3; a stored 0 gives disabled
            // with threshold 2.
            IsAutoAnswerEnabled = headsetSettings.AutoAnswerRingThreshold > 0;
            AutoAnswerRingThreshold = IsAutoAnswerEnabled ? headsetSettings.AutoAnswerRingThreshold : DefaultAutoAnswerRingThreshold;
            AreOutgoingCallsEnabled = headsetSettings.DialTimeLimitSeconds > 0;
            // A stored limit of 0 gives disabled with 120 seconds; a stored 90 gives enabled with
            // 90.
            DialTimeLimitSeconds  = AreOutgoingCallsEnabled ? headsetSettings.DialTimeLimitSeconds : DefaultOutgoingCallTimeLimitSeconds;
        }

        private void OnConfigurationSaving(IConfiguration configuration)
        {
            var headsetSettings = GetHeadsetSettings(configuration);
            if (headsetSettings == null)
                return;
            // This reverses the loading rule: a disabled feature is written as 0 and its hidden
            // value is dropped, so outgoing calls off with a 90-second limit saves 0.
            headsetSettings.DialTimeLimitSeconds = AreOutgoingCallsEnabled ? DialTimeLimitSeconds : 0;
            headsetSettings.AutoAnswerRingThreshold = IsAutoAnswerEnabled ? AutoAnswerRingThreshold : 0;
        }

        private IHeadsetSettings GetHeadsetSettings(IConfiguration configuration)
        {
            // A null configuration and a null SensorSettings both end in null here, and
            // HeadsetSettings may itself be null, which both callers check.
            var sensors = configuration?.SensorSettings;
            if (sensors == null)
                return null;
            return sensors.HeadsetSettings;
        }

        private void NavigateToAlarmNumberConfiguration()
        {
            // The message carries a null payload; only the token identifies it to receivers.
            Messenger.Default.Send<object>(null, "NavigateToAlarmNumbersConfiguration");
        }
    }
}
