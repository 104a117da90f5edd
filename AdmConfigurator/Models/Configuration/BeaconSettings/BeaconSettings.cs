/*
 * Holds a device's beacon-mode settings group: activity and sleep timings, the sleep behaviour of
 * the GSM and GPS modules, the coordinate source, USB power and the button power-off prohibition.
 * The constructor bundles each of four device commands into a verifiable action set that pairs a
 * write, a read, a config-text builder and an equality check. PrepareRead, PrepareConfigList and
 * PrepareWriteChanges add those sets to a caller's list according to device features, and the
 * delegates later run against an ICommandProcessor. Reads copy device answers into the properties,
 * while writes and config lines build commands from the current property values.
 * SetExternalCommand parses one text command into another configuration's beacon settings.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Device.Commands.BeaconMode;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.ViewModels.Device;
using System.Threading.Tasks;
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.BeaconSettings
{
    [ProtoContract]
    class BeaconSettings : ConfigurationSettingsGroupBase, IBeaconSettings
    {
        /// <summary>
        /// Timing defaults that InitializeDuringReading applies to AutoTrackerSeries devices; a
        /// later beacon-time read that returns settings replaces them.
        /// </summary>
        public const uint MinActivityTimeAutoTrackerDefault = 300;
        public const uint MaxActivityTimeAutoTrackerDefault = 600;
        public const uint SuccessSleepTimeAutoTrackerDefault = 3600;
        public const uint ErrorSleepTimeAutoTrackerDefault = 1200;

        /// <summary>
        /// Created once in the constructor and reused, so each PrepareRead or PrepareConfigList
        /// call appends these same instances rather than new ones.
        /// </summary>
        private readonly IConfigurationActionSet _beaconTimeActionSet;
        private readonly IConfigurationActionSet _beaconModeActionSet;
        private readonly IConfigurationActionSet _usbPowerEnabledActionSet;
        private readonly IConfigurationActionSet _buttonPowerOffProhibitActionSet;

        public uint MinActivityTime { get; set; }
        public uint MaxActivityTime { get; set; }
        public CoordinateSource CoordinateSource { get; set; }
        public uint SuccessSleepTime { get; set; }
        public uint ErrorSleepTime { get; set; }

        public bool GsmModuleEnabledInSleep { get; set; }
        public GpsModuleMode GpsModuleModeInSleep { get; set; }

        [FeatureRequirement(FeatureType.DeepStaticV1Supported)]
        public IDeepStaticV1Settings DeepStaticV1Settings { get; set; }

        [FeatureRequirement(FeatureType.DeepStaticV2Supported)]
        public IDeepStaticV2Settings DeepStaticV2Settings { get; set; }

        public bool IsUsbPowerEnabled { get; set; }
        public bool IsButtonPowerOffProhibited { get; set; }

        public BeaconSettings()
        {
            // The only explicit property default; the timing values start at zero and
            // CoordinateSource at its enum default unless InitializeDuringReading or a read
            // changes them.
            GpsModuleModeInSleep = GpsModuleMode.Disabled;

            // Both nested settings objects exist from construction, whatever features the device
            // reports.
            DeepStaticV1Settings = new DeepStaticV1Settings();
            DeepStaticV2Settings = new DeepStaticV2Settings();

            SettingsGroupName = ConfigurationSettingGroupNames.BeaconModeSettingsGroupName;

            // Delegate order per set is write, read, config-text, equality; the type argument
            // matches the IBeaconSettings parameter of the Check methods.
            _beaconTimeActionSet = CreateVerifiableActionSet<IBeaconSettings>(WriteBeaconTimeAsync, ReadBeaconTimeAsync, PrepareBeaconTimeCommandAsync, CheckBeaconTimeEquality);
            _beaconModeActionSet = CreateVerifiableActionSet<IBeaconSettings>(WriteBeaconModeAsync, ReadBeaconModeAsync, PrepareBeaconModeCommandAsync, CheckBeaconModeEquality);
            _usbPowerEnabledActionSet = CreateVerifiableActionSet<IBeaconSettings>(WriteUsbPowerEnabledAsync, ReadUsbPowerEnabledAsync, PrepareUsbPowerCommandAsync, CheckUsbPowerEnabledEquality);
            _buttonPowerOffProhibitActionSet = CreateVerifiableActionSet<IBeaconSettings>(WriteButtonPowerOffProhibitAsync, ReadButtonPowerOffProhibitAsync, PrepareButtonPowerOffCommandAsync, CheckButtonPowerOffProhibitEquality);
        }

        /// <summary>
        /// For AutoTrackerSeries devices, seeds the four timings (300, 600, 3600, 1200) before the
        /// base logic runs; other devices keep their current values.
        /// </summary>
        public override void InitializeDuringReading(IFeatureMap featureMap)
        {
            if (featureMap.HasFeature(FeatureType.AutoTrackerSeries))
            {
                MinActivityTime = MinActivityTimeAutoTrackerDefault;
                MaxActivityTime = MaxActivityTimeAutoTrackerDefault;
                SuccessSleepTime = SuccessSleepTimeAutoTrackerDefault;
                ErrorSleepTime = ErrorSleepTimeAutoTrackerDefault;
            }

            base.InitializeDuringReading(featureMap);
        }

        /// <summary>
        /// The four commands are built from this instance's values only to get their text, which
        /// serves two purposes: the leading keyword identifies which command the incoming string
        /// is, and the full text shows whether the string changes anything. Results are written
        /// into otherConfiguration.BeaconSettings, never into this instance.
        /// </summary>
        public override void SetExternalCommand(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, string command, IConfiguration otherConfiguration)
        {
            var beaconTimeCommand = new BeaconTimeCommand(MinActivityTime, MaxActivityTime, SuccessSleepTime, ErrorSleepTime);
            var beaconModeCommand = new BeaconModeCommand(GsmModuleEnabledInSleep, GpsModuleModeInSleep, CoordinateSource);
            var usbPowerEnabledCommand = new UsbPowerEnableCommand(IsUsbPowerEnabled);
            var buttonPowerOffProhibitCommand =
                new ButtonPowerOffProhibitCommand(IsButtonPowerOffProhibited);

            // Splitting on space and comma makes element 0 the leading keyword; for a command text
            // such as "KEY 1,2" the words are "KEY", "1", "2", and "KEY" becomes the prefix to
            // match.
            var beaconTimeCommandWords = beaconTimeCommand.CommandData.Split(' ', ',');
            var beaconModeCommandWords = beaconModeCommand.CommandData.Split(' ', ',');
            var usbPowerEnabledWords = usbPowerEnabledCommand.CommandData.Split(' ', ',');
            var buttonPowerOffWords = buttonPowerOffProhibitCommand.CommandData.Split(' ', ',');

            // Branches are checked in the order time, mode, USB, button, and only the first prefix
            // match is handled, so a string matching several prefixes goes to the earliest one.
            if (command.StartsWith(beaconTimeCommandWords[0]))
            {
                // An incoming string identical to the text this instance would send carries no
                // difference, so parsing is skipped and the other configuration is left as is.
                if (!Equals(beaconTimeCommand.CommandData, command))
                {
                    // ProcessExternalCommand parses the incoming text into the four timing values,
                    // which are then copied field by field.
                    var beaconTimeSettings = beaconTimeCommand.ProcessExternalCommand(command);
                    otherConfiguration.BeaconSettings.MinActivityTime =
                        beaconTimeSettings.MinActivityTime;
                    otherConfiguration.BeaconSettings.MaxActivityTime =
                        beaconTimeSettings.MaxActivityTime;
                    otherConfiguration.BeaconSettings.SuccessSleepTime =
                        beaconTimeSettings.SuccessSleepTime;
                    otherConfiguration.BeaconSettings.ErrorSleepTime =
                        beaconTimeSettings.ErrorSleepTime;
                }
            }
            else if (command.StartsWith(beaconModeCommandWords[0]))
            {
                if (!Equals(beaconModeCommand.CommandData, command))
                {
                    var beaconModeSettings = beaconModeCommand.ProcessExternalCommand(command);
                    otherConfiguration.BeaconSettings.GsmModuleEnabledInSleep =
                        beaconModeSettings.GsmModuleEnabledInSleep;
                    otherConfiguration.BeaconSettings.GpsModuleModeInSleep =
                        beaconModeSettings.GpsModuleModeInSleep;
                    otherConfiguration.BeaconSettings.CoordinateSource =
                        beaconModeSettings.CoordinateSource;
                }
            }
            else if (command.StartsWith(usbPowerEnabledWords[0]))
            {
                if (!Equals(usbPowerEnabledCommand.CommandData, command))
                {
                    // Both power commands parse straight to a bool rather than to a settings
                    // object.
                    otherConfiguration.BeaconSettings.IsUsbPowerEnabled =
                        usbPowerEnabledCommand.ProcessExternalCommand(command);
                }
            }
            else if (command.StartsWith(buttonPowerOffWords[0]))
            {
                if (!Equals(buttonPowerOffProhibitCommand.CommandData, command))
                {
                    otherConfiguration.BeaconSettings.IsButtonPowerOffProhibited =
                        buttonPowerOffProhibitCommand.ProcessExternalCommand(command);
                }
            }

            // Reached whether or not any branch matched, so the base group can handle commands
            // this group does not recognise.
            base.SetExternalCommand(actionSetList, featureMap, command, otherConfiguration);
        }

        /// <summary>
        /// Beacon time is read on every device; mode is read only on PersonalTrackerSeries, and the
        /// two power settings only when PowerManagement is also present. These sets are queued
        /// ahead of those added by the base call.
        /// </summary>
        public override void PrepareRead(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            actionSetList.Add(_beaconTimeActionSet);
            if (featureMap.HasFeature(FeatureType.PersonalTrackerSeries))
            {
                actionSetList.Add(_beaconModeActionSet);
                if (featureMap.HasFeature(FeatureType.PowerManagement))
                {
                    actionSetList.Add(_usbPowerEnabledActionSet);
                    actionSetList.Add(_buttonPowerOffProhibitActionSet);
                }
            }

            base.PrepareRead(actionSetList, featureMap);
        }

        /// <summary>
        /// The base sets are queued first here, the reverse of PrepareRead; the feature gates match
        /// PrepareRead, and AddActionSetIfHasChanges decides for each set whether it joins the
        /// list.
        /// </summary>
        public override void PrepareWriteChanges(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, IConfigurationSettingsGroup otherConfigurationSettingsGroup)
        {
            base.PrepareWriteChanges(actionSetList, featureMap, otherConfigurationSettingsGroup);

            AddActionSetIfHasChanges(_beaconTimeActionSet, actionSetList, otherConfigurationSettingsGroup);
            if (featureMap.HasFeature(FeatureType.PersonalTrackerSeries))
            {
                AddActionSetIfHasChanges(_beaconModeActionSet, actionSetList, otherConfigurationSettingsGroup);
                if (featureMap.HasFeature(FeatureType.PowerManagement))
                {
                    AddActionSetIfHasChanges(_usbPowerEnabledActionSet, actionSetList, otherConfigurationSettingsGroup);
                    AddActionSetIfHasChanges(_buttonPowerOffProhibitActionSet, actionSetList, otherConfigurationSettingsGroup);
                }
            }
        }

        /// <summary>
        /// Sends the current timing values; the typed answer is awaited so a failure surfaces to
        /// the caller, but its content is discarded.
        /// </summary>
        async private Task WriteBeaconTimeAsync(ICommandProcessor commandProcessor)
        {
            var beaconTimeCommand = new BeaconTimeCommand(MinActivityTime, MaxActivityTime, SuccessSleepTime, ErrorSleepTime);
            await commandProcessor.SendAndReceiveAnswerAsync<BeaconTimeSettings>(beaconTimeCommand);
        }

        /// <summary>
        /// Sends the GSM and GPS sleep behaviour together with the coordinate source as a single
        /// command.
        /// </summary>
        async private Task WriteBeaconModeAsync(ICommandProcessor commandProcessor)
        {
            var beaconModeCommand = new BeaconModeCommand(GsmModuleEnabledInSleep, GpsModuleModeInSleep, CoordinateSource);
            await commandProcessor.SendAndReceiveAnswerAsync<BeaconModeSettings>(beaconModeCommand);
        }

        /// <summary>
        /// As with the other writes, the bool answer is awaited and then ignored.
        /// </summary>
        async private Task WriteUsbPowerEnabledAsync(ICommandProcessor commandProcessor)
        {
            var usbPowerEnabledCommand = new UsbPowerEnableCommand(IsUsbPowerEnabled);
            await commandProcessor.SendAndReceiveAnswerAsync<bool>(usbPowerEnabledCommand);
        }

        async private Task WriteButtonPowerOffProhibitAsync(ICommandProcessor commandProcessor)
        {
            var buttonPowerOffProhibitCommand = new ButtonPowerOffProhibitCommand(IsButtonPowerOffProhibited);
            await commandProcessor.SendAndReceiveAnswerAsync<bool>(buttonPowerOffProhibitCommand);
        }

        /// <summary>
        /// Uses the same feature gating as PrepareRead, so the config list and the read list cover
        /// the same commands.
        /// </summary>
        public override void PrepareConfigList(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            actionSetList.Add(_beaconTimeActionSet);
            if (featureMap.HasFeature(FeatureType.PersonalTrackerSeries))
            {
                actionSetList.Add(_beaconModeActionSet);
                if (featureMap.HasFeature(FeatureType.PowerManagement))
                {
                    actionSetList.Add(_usbPowerEnabledActionSet);
                    actionSetList.Add(_buttonPowerOffProhibitActionSet);
                }
            }

            base.PrepareConfigList(actionSetList, featureMap);
        }

        /// <summary>
        /// Runs synchronously despite its name; it appends the command text built from the current
        /// values, and featureMap is not used.
        /// </summary>
        private void PrepareBeaconTimeCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            var beaconTimeCommand = new BeaconTimeCommand(MinActivityTime, MaxActivityTime, SuccessSleepTime, ErrorSleepTime);
            ConfigList.Add(beaconTimeCommand.CommandData);
        }

        private void PrepareBeaconModeCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            var beaconModeCommand = new BeaconModeCommand(GsmModuleEnabledInSleep, GpsModuleModeInSleep, CoordinateSource);
            ConfigList.Add(beaconModeCommand.CommandData);
        }

        /// <summary>
        /// Adds the text of the USB power command carrying IsUsbPowerEnabled.
        /// </summary>
        private void PrepareUsbPowerCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            var usbPowerEnabledCommand = new UsbPowerEnableCommand(IsUsbPowerEnabled);
            ConfigList.Add(usbPowerEnabledCommand.CommandData);
        }

        private void PrepareButtonPowerOffCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            var buttonPowerOffProhibitCommand = new ButtonPowerOffProhibitCommand(IsButtonPowerOffProhibited);
            ConfigList.Add(buttonPowerOffProhibitCommand.CommandData);
        }

        /// <summary>
        /// The parameterless constructor builds the query form of the command; a null answer leaves
        /// the current values, including any AutoTracker defaults, untouched.
        /// </summary>
        async private Task ReadBeaconTimeAsync(ICommandProcessor commandProcessor)
        {
            var beaconTimeCommand = new BeaconTimeCommand();
            var beaconTimeSettings = await commandProcessor.SendAndReceiveAnswerAsync<BeaconTimeSettings>(beaconTimeCommand);
            if (beaconTimeSettings != null)
            {
                MinActivityTime = beaconTimeSettings.MinActivityTime;
                MaxActivityTime = beaconTimeSettings.MaxActivityTime;
                SuccessSleepTime = beaconTimeSettings.SuccessSleepTime;
                ErrorSleepTime = beaconTimeSettings.ErrorSleepTime;
            }
        }

        /// <summary>
        /// Same pattern as the time read: the three mode fields are overwritten only when an answer
        /// object comes back.
        /// </summary>
        async private Task ReadBeaconModeAsync(ICommandProcessor commandProcessor)
        {
            var beaconModeCommand = new BeaconModeCommand();
            var beaconModeSettings = await commandProcessor.SendAndReceiveAnswerAsync<BeaconModeSettings>(beaconModeCommand);
            if (beaconModeSettings != null)
            {
                GsmModuleEnabledInSleep = beaconModeSettings.GsmModuleEnabledInSleep;
                GpsModuleModeInSleep = beaconModeSettings.GpsModuleModeInSleep;
                CoordinateSource = beaconModeSettings.CoordinateSource;
            }
        }

        /// <summary>
        /// The bool answer is assigned directly, with no null check like the one guarding the
        /// settings-object reads.
        /// </summary>
        async private Task ReadUsbPowerEnabledAsync(ICommandProcessor commandProcessor)
        {
            var usbPowerEnableCommand = new UsbPowerEnableCommand();
            var usbPowerEnabled = await commandProcessor.SendAndReceiveAnswerAsync<bool>(usbPowerEnableCommand);
            IsUsbPowerEnabled = usbPowerEnabled;
        }

        async private Task ReadButtonPowerOffProhibitAsync(ICommandProcessor commandProcessor)
        {
            var buttonPowerOffProhibitCommand = new ButtonPowerOffProhibitCommand();
            var isButtonPowerOffProhibited = await commandProcessor.SendAndReceiveAnswerAsync<bool>(buttonPowerOffProhibitCommand);
            IsButtonPowerOffProhibited = isButtonPowerOffProhibited;
        }

        /// <summary>
        /// All four timings are compared, so a change in any one of them makes the whole
        /// beacon-time command count as changed.
        /// </summary>
        private bool CheckBeaconTimeEquality(IBeaconSettings otherBeaconSettings)
        {
            return MinActivityTime == otherBeaconSettings.MinActivityTime 
                && MaxActivityTime == otherBeaconSettings.MaxActivityTime 
                && SuccessSleepTime == otherBeaconSettings.SuccessSleepTime 
                && ErrorSleepTime == otherBeaconSettings.ErrorSleepTime;
        }

        /// <summary>
        /// Compares the GSM flag, GPS mode and coordinate source, the three values that travel
        /// together in the mode command.
        /// </summary>
        private bool CheckBeaconModeEquality(IBeaconSettings otherBeaconSettings)
        {
            return GsmModuleEnabledInSleep == otherBeaconSettings.GsmModuleEnabledInSleep
                && GpsModuleModeInSleep == otherBeaconSettings.GpsModuleModeInSleep
                && CoordinateSource == otherBeaconSettings.CoordinateSource;
        }

        private bool CheckUsbPowerEnabledEquality(IBeaconSettings otherConfigurationMember)
        {
            return IsUsbPowerEnabled == otherConfigurationMember.IsUsbPowerEnabled;
        }

        private bool CheckButtonPowerOffProhibitEquality(IBeaconSettings otherConfigurationMember)
        {
            return IsButtonPowerOffProhibited ==
                   otherConfigurationMember.IsButtonPowerOffProhibited;
        }
    }
}
