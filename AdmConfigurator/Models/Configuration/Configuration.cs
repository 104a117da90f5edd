/*
 * Acts as the device's root settings group. It holds the top-level scalar settings (name,
 * functioning mode, SOS button polarity and enable state, tracker coordinate source, GNSS
 * always-locate and battery save) next to the nested settings groups and the list of server
 * settings. The constructor binds each scalar setting to one verifiable action set made of write,
 * read, config-text and equality delegates. PrepareRead, PrepareConfigList and PrepareWriteChanges
 * add those sets to the caller's list, each gated by the feature map, and also call the base
 * implementation. SetExternalCommand maps a text command onto another configuration. The sort
 * hooks reorder the server list around write preparation.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AdmConfigurator.Models.Application.Service;
using AdmConfigurator.Models.Configuration.AuthorizationSettings;
using AdmConfigurator.Models.Configuration.BeaconSettings;
using AdmConfigurator.Models.Configuration.CommunicationSettings;
using AdmConfigurator.Models.Configuration.EventSettings;
using AdmConfigurator.Models.Configuration.IoSettings;
using AdmConfigurator.Models.Configuration.SensorSettings;
using AdmConfigurator.Models.Configuration.ServerSettings;
using AdmConfigurator.Models.Configuration.TrackSettings;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.Models.Configuration.BleIndoorNavigation;

#endregion

namespace AdmConfigurator.Models.Configuration
{
    /// <summary>
    /// The scalar properties each have a matching action set built in the constructor. The
    /// interface-typed properties hold nested settings groups.
    /// </summary>
    [ProtoBuf.ProtoContract]
    internal class Configuration : ConfigurationSettingsGroupBase, IConfiguration
    {
        #region Constants

        /// <summary>
        /// The constructor assigns this version, so a freshly built instance reports 0 until
        /// Version is set explicitly.
        /// </summary>
        public const uint Version_0 = 0;
        /// <summary>
        /// Computed once by the static constructor from the build configuration version, packed
        /// into one decimal number.
        /// </summary>
        public static readonly uint Version_Actual;

        #endregion

        #region public Properties

        public uint Version { get; set; }

        /// <summary>
        /// Null after construction. ReadNameAsync fills it from the device, and CheckNameEquality
        /// compares it with string ==, so null and an empty string count as different.
        /// </summary>
        public string Name { get; set; }

        public ICommunicationSettings CommunicationSettings { get; set; }

        /// <summary>
        /// SortBeforePrepareWrite and SortAfterPrepareWrite act only when handed this exact list
        /// instance. Replacing the list object between the two hooks would skip the sort.
        /// </summary>
        [ConfigurationSortBeforeAndAfterPrepareWrite]
        public List<IServerSettings> ServerSettingsList { get; set; }
        
        public ITrackSettings TrackSettings { get; set; }

        /// <summary>
        /// The feature named here is the same one that gates EventSettings-independent scalar
        /// action sets elsewhere. For the scalar properties below, PrepareRead, PrepareWriteChanges
        /// and PrepareConfigList repeat the matching feature check by hand.
        /// </summary>
        [FeatureRequirement(FeatureType.EventConfiguration)]
        public IEventSettings EventSettings { get; set; }

        [FeatureRequirement(FeatureType.BeaconMode)]
        public IBeaconSettings BeaconSettings { get; set; }
        
        /// <summary>
        /// Has no FeatureRequirement attribute. Its action set is gated instead by
        /// DeviceModeConfiguration, and InitializeDuringReading may preset it from the device
        /// series.
        /// </summary>
        public DeviceFunctioningMode DeviceFunctioningMode { get; set; }

        [FeatureRequirement(FeatureType.PersonalTrackerSeries)]
        public SosButtonPolarity SosButtonPolarity { get; set; }

        [FeatureRequirement(FeatureType.TrackerPeripherySupport)]
        public ISensorSettings SensorSettings { get; set; }
        
        [FeatureRequirement(FeatureType.AutoTrackerSeries)]
        public IIoSettings IoSettings { get; set; }

        public IAuthorizationSettings AuthorizationSettings { get; set; }

        [FeatureRequirement(FeatureType.SosButtonDisable)]
        public bool SosButtonEnableState { get; set; }

        [FeatureRequirement(FeatureType.TrackerModeCoordinateSource)]
        public CoordinateSource TrackerModeCoordinateSource { get; set; }

        [FeatureRequirement(FeatureType.GnssAlwaysLocateMode)]
        public bool IsGnssAlwaysLocateModeEnabled { get; set; }

        [FeatureRequirement(FeatureType.BeaconIndoorNavigationFeature)]
        public IBleIndoorNavigationSettings BleIndoorNavigationSettings { get; set; }

        [FeatureRequirement(FeatureType.BatterySave)]
        public bool IsBatterySaveEnabled { get; set; }

        #endregion

        #region Other Properties

        /// <summary>
        /// The getter treats a null list as empty. The setter acts only on true, clearing an
        /// existing list. False is ignored, and a null list stays null.
        /// </summary>
        public bool IsServerSettingsListEmpty
        {
            get { return (ServerSettingsList == null) || (ServerSettingsList.Count == 0); }
            set
            {
                if (value)
                {
                    ServerSettingsList?.Clear();
                }
            }
        }

        #endregion

        #region Comparers

        /// <summary>
        /// Orders servers by ascending ServerIndex and puts null entries after non-null ones. For
        /// example, indices 2, 0, 1 sort to 0, 1, 2.
        /// </summary>
        internal class ServerSettingIndexComparer : IComparer<IServerSettings>
        {
            public virtual int Compare(IServerSettings x, IServerSettings y)
            {
                if (x == null && y == null)
                {
                    return 0;
                }

                // A non-null x against a null y sorts x first.
                if (x != null && y == null)
                {
                    return -1;
                }

                // Both-null was handled above, so here y is non-null and the null x goes after it.
                if (x == null)
                {
                    return 1;
                }

                if (x.ServerIndex < y.ServerIndex)
                {
                    return -1;
                }

                if (x.ServerIndex > y.ServerIndex)
                {
                    return 1;
                }

                return 0;
            }
        }

        /// <summary>
        /// Puts servers with a non-blank host address before blank ones and falls back to index
        /// order otherwise. For example, index 0 blank, index 1 "a" and index 2 "b" sort to 1, 2,
        /// 0.
        /// </summary>
        internal class ServerSettingAddressComparer : ServerSettingIndexComparer
        {
            public override int Compare(IServerSettings x, IServerSettings y)
            {
                // A null entry yields a null address, which counts as blank, so null entries land
                // after servers that have addresses.
                var xAddress = x?.HostSettings.Address;
                var yAddress = y?.HostSettings.Address;

                if (!String.IsNullOrWhiteSpace(xAddress) && String.IsNullOrWhiteSpace(yAddress))
                {
                    return -1;
                }

                if (String.IsNullOrWhiteSpace(xAddress) && !String.IsNullOrWhiteSpace(yAddress))
                {
                    return 1;
                }

                // Both addresses are set or both are blank, so ServerIndex breaks the tie.
                // List.Sort is not stable, so this tie-break keeps the order deterministic.
                return base.Compare(x, y);
            }
        }

        #endregion

        #region Static Constructor

        /// <summary>
        /// Packs major, minor and build as major*1000000 + minor*1000 + build. For example, version
        /// 2.15.7 gives 2015007. Minor and build each need to stay below 1000 for their digits not
        /// to overlap.
        /// </summary>
        static Configuration()
        {
            var version = ApplicationService.BuildConfigurationVersion(false);
            Version_Actual = (uint) (version.Major*1000000 + version.Minor*1000 + version.Build);
        }

        #endregion

        #region Constructor

        public Configuration()
        {
            Version = Version_0;
            Name = null;

            // Every nested group gets a fresh default instance, so none of these properties is
            // null right after construction.
            CommunicationSettings = new CommunicationSettings.CommunicationSettings();
            TrackSettings = new TrackSettings.TrackSettings();
            ServerSettingsList = new List<IServerSettings>();
            EventSettings = new EventSettings.EventSettings();
            BeaconSettings = new BeaconSettings.BeaconSettings();
            SensorSettings = new SensorSettings.SensorSettings();
            IoSettings = new IoSettings.IoSettings();
            AuthorizationSettings = new AuthorizationSettings.AuthorizationSettings();
            BleIndoorNavigationSettings = new BleIndoorNavigationSettings();

            SettingsGroupName = ConfigurationSettingGroupNames.DeviceSettingsGroupName;

            // Each set pairs a write, a read, a config-text builder and an equality check against
            // another IConfiguration. The sets are built once and the same instances are added to
            // every action list.
            _nameActionSet = CreateVerifiableActionSet<IConfiguration>(WriteNameAsync, ReadNameAsync,
                PrepareNameCommandAsync, CheckNameEquality);
            _deviceModeActionSet = CreateVerifiableActionSet<IConfiguration>(WriteDeviceModeAsync,
                ReadDeviceModeAsync, PrepareDeviceModeCommandAsync, CheckDeviceModeEquality);
            _sosButtonPolarityActionSet = CreateVerifiableActionSet<IConfiguration>(WriteSosButtonPolarityAsync,
                ReadSosButtonPolarityAsync, PrepareSosButtonPolarityCommandAsync, CheckSosButtonPolarityEquality);
            _sosButtonEnableStateActionSet = CreateVerifiableActionSet<IConfiguration>(WriteSosButtonEnableStateAsync,
                ReadSosButtonEnableStateAsync, PrepareSosButtonEnableStateCommandAsync,
                CheckSosButtonEnabledStateEquality);
            _trackerModeCoordinateSourceActionSet = CreateVerifiableActionSet<IConfiguration>(
                WriteTrackerModeCoordinateSourceAsync, ReadTrackerModeCoordinateSourceAsync,
                PrepareTrackerModeCoordinateSourceCommandAsync, CheckTrackerModeCoordinateSourceEquality);
            _gnssAlwaysLocateActionSet = CreateVerifiableActionSet<IConfiguration>(WriteGnssAlwaysLocateAsync,
                ReadGnssAlwaysLocateAsync, PrepareGnssAlwaysLocateCommandAsync, CheckGnssAlwaysLocateEquality);
            _batterySaveActionSet = CreateVerifiableActionSet<IConfiguration>(WriteBatterySaveAsync,
                ReadBatterySaveAsync, PrepareBatterySaveCommandAsync, CheckBatterySaveEquality);

            // The comparers are cached because the sort hooks run on every write preparation.
            _serverSettingAddressComparer = new ServerSettingAddressComparer();
            _serverSettingIndexComparer = new ServerSettingIndexComparer();
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// The server list is rebuilt to featureMap.ServerMaxCount fresh entries before the base
        /// call, so earlier entries are discarded. The base runs before the own sets are added, so
        /// its entries come first in actionSetList. The name set is always added, and the others
        /// only when their feature is present.
        /// </summary>
        public override void PrepareRead(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            InitializeServerSettings(featureMap);

            base.PrepareRead(actionSetList, featureMap);

            actionSetList.Add(_nameActionSet);

            // These feature checks must match those in PrepareWriteChanges and PrepareConfigList.
            // A new scalar setting needs an entry in all three plus a set in the constructor.
            if (featureMap.HasFeature(FeatureType.PersonalTrackerSeries))
            {
                actionSetList.Add(_sosButtonPolarityActionSet);
            }

            if (featureMap.HasFeature(FeatureType.DeviceModeConfiguration))
            {
                actionSetList.Add(_deviceModeActionSet);
            }

            if (featureMap.HasFeature(FeatureType.SosButtonDisable))
            {
                actionSetList.Add(_sosButtonEnableStateActionSet);
            }

            if (featureMap.HasFeature(FeatureType.TrackerModeCoordinateSource))
            {
                actionSetList.Add(_trackerModeCoordinateSourceActionSet);
            }

            if (featureMap.HasFeature(FeatureType.GnssAlwaysLocateMode))
            {
                actionSetList.Add(_gnssAlwaysLocateActionSet);
            }

            if (featureMap.HasFeature(FeatureType.BatterySave))
            {
                actionSetList.Add(_batterySaveActionSet);
            }
        }

        /// <summary>
        /// Each own set is offered to AddActionSetIfHasChanges together with the other group, under
        /// the same feature gates as PrepareRead. Unlike PrepareRead and PrepareConfigList, the
        /// base call comes last here, so these sets precede the base's entries.
        /// </summary>
        public override void PrepareWriteChanges(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap,
            IConfigurationSettingsGroup otherConfigurationSettingsGroup)
        {
            AddActionSetIfHasChanges(_nameActionSet, actionSetList, otherConfigurationSettingsGroup);

            if (featureMap.HasFeature(FeatureType.PersonalTrackerSeries))
            {
                AddActionSetIfHasChanges(_sosButtonPolarityActionSet, actionSetList, otherConfigurationSettingsGroup);
            }

            if (featureMap.HasFeature(FeatureType.DeviceModeConfiguration))
            {
                AddActionSetIfHasChanges(_deviceModeActionSet, actionSetList, otherConfigurationSettingsGroup);
            }

            if (featureMap.HasFeature(FeatureType.SosButtonDisable))
            {
                AddActionSetIfHasChanges(_sosButtonEnableStateActionSet, actionSetList, otherConfigurationSettingsGroup);
            }

            if (featureMap.HasFeature(FeatureType.TrackerModeCoordinateSource))
            {
                AddActionSetIfHasChanges(_trackerModeCoordinateSourceActionSet, actionSetList,
                    otherConfigurationSettingsGroup);
            }

            if (featureMap.HasFeature(FeatureType.GnssAlwaysLocateMode))
            {
                AddActionSetIfHasChanges(_gnssAlwaysLocateActionSet, actionSetList, otherConfigurationSettingsGroup);
            }

            if (featureMap.HasFeature(FeatureType.BatterySave))
            {
                AddActionSetIfHasChanges(_batterySaveActionSet, actionSetList, otherConfigurationSettingsGroup);
            }

            base.PrepareWriteChanges(actionSetList, featureMap, otherConfigurationSettingsGroup);
        }

        /// <summary>
        /// AutoTrackerSeries wins over FunctioningModeHybrid when both are present. With neither
        /// feature, the current mode is left untouched.
        /// </summary>
        public override void InitializeDuringReading(IFeatureMap featureMap)
        {
            if (featureMap.HasFeature(FeatureType.AutoTrackerSeries))
            {
                DeviceFunctioningMode = DeviceFunctioningMode.Tracker;
            }
            else if (featureMap.HasFeature(FeatureType.FunctioningModeHybrid))
            {
                DeviceFunctioningMode = DeviceFunctioningMode.Hybrid;
            }
        }

        /// <summary>
        /// Clears the list and adds one new entry per index. For example, ServerMaxCount 3 gives
        /// entries with indices 0, 1 and 2, and a count of 0 leaves the list empty.
        /// </summary>
        private void InitializeServerSettings(IFeatureMap featureMap)
        {
            ServerSettingsList.Clear();
            for(Int32 i = 0; i < featureMap.ServerMaxCount; i++)
            {
                ServerSettingsList.Add(new ServerSettings.ServerSettings(i));
            }
        }

        /// <summary>
        /// Resizes the list loaded from file to the device configuration's count, when both lists
        /// exist and their counts differ.
        /// </summary>
        public override void InitializeAfterLoadingFromFile(IFeatureMap featureMap, IConfiguration deviceConfiguration)
        {
            if (deviceConfiguration != null && ServerSettingsList != null)
            {
                var otherServerSettingsList = deviceConfiguration.ServerSettingsList;
                if (otherServerSettingsList != null && otherServerSettingsList.Count != ServerSettingsList.Count)
                {
                    // The file has more servers than the device, so the surplus tail is removed.
                    // For example, 5 file entries against 3 device entries drops entries 3 and 4.
                    if (otherServerSettingsList.Count < ServerSettingsList.Count)
                    {
                        ServerSettingsList.RemoveRange(otherServerSettingsList.Count, ServerSettingsList.Count - otherServerSettingsList.Count);
                    }
                    else
                    {
                        // The device has more servers than the file, so the device's trailing
                        // entries are appended. For example, 2 against 4 appends device entries 2
                        // and 3. GetRange copies references, so those entries are shared with
                        // deviceConfiguration.
                        var additionalServerSettingsList = otherServerSettingsList.GetRange(ServerSettingsList.Count, otherServerSettingsList.Count - ServerSettingsList.Count);
                        ServerSettingsList.AddRange(additionalServerSettingsList);
                    }
                }
            }

            // Runs before the base call, so the base sees the corrected mode and timings.
            FixIncorrectAutoTrackerBeaconModeSettingDefaults(featureMap);

            base.InitializeAfterLoadingFromFile(featureMap, deviceConfiguration);
        }

        /// <summary>
        /// By C# precedence this returns when BeaconSettings is null or when neither
        /// AutoTrackerSeries nor FunctioningModeHybrid is present.
        /// </summary>
        private void FixIncorrectAutoTrackerBeaconModeSettingDefaults(IFeatureMap featureMap)
        {
            if (BeaconSettings == null || !featureMap.HasFeature(FeatureType.AutoTrackerSeries) && !featureMap.HasFeature(FeatureType.FunctioningModeHybrid))
            {
                return;
            }

            // Only the combination of Beacon mode with all four timings at 0 is rewritten. Any
            // nonzero timing leaves both the mode and the timings as loaded.
            if (DeviceFunctioningMode == DeviceFunctioningMode.Beacon && BeaconSettings.MinActivityTime == 0 &&
                BeaconSettings.MaxActivityTime == 0 && BeaconSettings.SuccessSleepTime == 0 &&
                BeaconSettings.ErrorSleepTime == 0)
            {
                // The mode switches to Tracker, and each timing takes its auto-tracker default
                // from BeaconSettings.
                DeviceFunctioningMode = DeviceFunctioningMode.Tracker;
                BeaconSettings.MinActivityTime = Models.Configuration.BeaconSettings.BeaconSettings.MinActivityTimeAutoTrackerDefault;
                BeaconSettings.MaxActivityTime = Models.Configuration.BeaconSettings.BeaconSettings.MaxActivityTimeAutoTrackerDefault;
                BeaconSettings.SuccessSleepTime = Models.Configuration.BeaconSettings.BeaconSettings.SuccessSleepTimeAutoTrackerDefault;
                BeaconSettings.ErrorSleepTime = Models.Configuration.BeaconSettings.BeaconSettings.ErrorSleepTimeAutoTrackerDefault;
            }
        }

        #endregion

        #region Device Actions

        /// <summary>
        /// Each read method follows the same pattern. It sends the command built without a value,
        /// awaits the typed answer and stores it in the property. A failing send propagates out of
        /// the await and leaves the property unchanged.
        /// </summary>
        private async Task ReadNameAsync(ICommandProcessor commandProcessor)
        {
            var nameCommand = new NameCommand();
            var nameResult = await commandProcessor.SendAndReceiveAnswerAsync<string>(nameCommand);
            Name = nameResult;
        }

        private async Task ReadDeviceModeAsync(ICommandProcessor commandProcessor)
        {
            DeviceModeCommand deviceModeCommand = new DeviceModeCommand();
            DeviceFunctioningMode deviceMode =
                await commandProcessor.SendAndReceiveAnswerAsync<DeviceFunctioningMode>(deviceModeCommand);
            DeviceFunctioningMode = deviceMode;
        }

        private async Task ReadSosButtonPolarityAsync(ICommandProcessor commandProcessor)
        {
            var command = new SosButtonPolarityCommand();
            var result = await commandProcessor.SendAndReceiveAnswerAsync<SosButtonPolarity>(command);
            SosButtonPolarity = result;
        }

        private async Task ReadSosButtonEnableStateAsync(ICommandProcessor commandProcessor)
        {
            var command = new SosButtonEnabledStateCommand();
            var result = await commandProcessor.SendAndReceiveAnswerAsync<bool>(command);
            SosButtonEnableState = result;
        }

        private async Task ReadTrackerModeCoordinateSourceAsync(ICommandProcessor commandProcessor)
        {
            var command = new TrackerModeCoordinateSourceCommand();
            var result = await commandProcessor.SendAndReceiveAnswerAsync<CoordinateSource>(command);
            TrackerModeCoordinateSource = result;
        }

        private async Task ReadGnssAlwaysLocateAsync(ICommandProcessor commandProcessor)
        {
            var command = new GnssAlwaysLocateModeCommand();
            var result = await commandProcessor.SendAndReceiveAnswerAsync<bool>(command);
            IsGnssAlwaysLocateModeEnabled = result;
        }

        private async Task ReadBatterySaveAsync(ICommandProcessor commandProcessor)
        {
            var command = new BatterySaveCommand();
            var result = await commandProcessor.SendAndReceiveAnswerAsync<bool>(command);
            IsBatterySaveEnabled = result;
        }

        /// <summary>
        /// Each write method follows the same pattern. It builds the command from the current
        /// property value and sends it, and the typed answer is awaited but discarded.
        /// </summary>
        private async Task WriteSosButtonPolarityAsync(ICommandProcessor commandProcessor)
        {
            var command = new SosButtonPolarityCommand(SosButtonPolarity);
            await commandProcessor.SendAndReceiveAnswerAsync<SosButtonPolarity>(command);
        }

        private async Task WriteNameAsync(ICommandProcessor commandProcessor)
        {
            var command = new NameCommand(Name);
            await commandProcessor.SendAndReceiveAnswerAsync<string>(command);
        }

        /// <summary>
        /// Command objects are built from this object's current values. The first token of each
        /// command text, split on space or comma, serves as the key. The first key that the
        /// incoming command starts with selects the setting, so the order of the else-if chain
        /// matters.
        /// </summary>
        public override void SetExternalCommand(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap,
            string command, IConfiguration otherConfiguration)
        {
            NameCommand nameCommand = new NameCommand(Name);
            DeviceModeCommand deviceModeCommand = new DeviceModeCommand(DeviceFunctioningMode);
            SosButtonPolarityCommand sosButtonPolarityCommand = new SosButtonPolarityCommand(SosButtonPolarity);
            TrackerModeCoordinateSourceCommand trackerModeCoordinateSourceCommand =
                new TrackerModeCoordinateSourceCommand(TrackerModeCoordinateSource);
            GnssAlwaysLocateModeCommand gnssAlwaysLocateModeCommand =
                new GnssAlwaysLocateModeCommand(IsGnssAlwaysLocateModeEnabled);
            SosButtonEnabledStateCommand sosButtonEnabledStateCommand =
                new SosButtonEnabledStateCommand(SosButtonEnableState);
            BatterySaveCommand batterySaveCommand = new BatterySaveCommand(IsBatterySaveEnabled);

            // Splitting on both separators makes the key the bare command word, whether the value
            // follows a space or a comma.
            var nameCommandList = nameCommand.CommandData.Split(new[] { ' ', ',' });
            var deviceModeCommandList = deviceModeCommand.CommandData.Split(new[] { ' ', ',' });
            var sosButtonPolarityCommandList = sosButtonPolarityCommand.CommandData.Split(new[] { ' ', ',' });
            var trackerModeCoordinateSourceCommandList =
                trackerModeCoordinateSourceCommand.CommandData.Split(new[] { ' ', ',' });
            var gnssAlwaysLocateModeCommandList = gnssAlwaysLocateModeCommand.CommandData.Split(new[] { ' ', ',' });
            var sosButtonEnableStateCommandList = sosButtonEnabledStateCommand.CommandData.Split(new[] { ' ', ',' });
            var batterySaveCommandList = batterySaveCommand.CommandData.Split(new[] { ' ', ',' });

            if (command.StartsWith(nameCommandList[0]))
            {
                // A command identical to this object's own text changes nothing. Otherwise the
                // parsed value goes into otherConfiguration, not into this instance.
                if (!Equals(nameCommand.CommandData, command))
                {
                    // The text is split once at the first space, and the remainder is wrapped in
                    // single quotes before parsing. For example, "<keyword> my car" becomes
                    // "<keyword> 'my car'". A command with no space after the keyword is skipped.
                    string[] commandHelpStrings = command.Split(new[] { ' ' }, 2);
                    if (commandHelpStrings.Length > 1)
                    {
                        string id = String.Format("{0} '{1}'", commandHelpStrings[0], commandHelpStrings[1]);
                        var updatedName = nameCommand.ProcessExternalCommand(id);
                        otherConfiguration.Name = updatedName;
                    }
                }
            }
            else if (command.StartsWith(deviceModeCommandList[0]))
            {
                if (!Equals(deviceModeCommand.CommandData, command))
                {
                    DeviceFunctioningMode updatedDeviceFunctioningMode = deviceModeCommand.ProcessExternalCommand(command);
                    otherConfiguration.DeviceFunctioningMode = updatedDeviceFunctioningMode;
                }
            }
            else if (command.StartsWith(sosButtonPolarityCommandList[0]))
            {
                if (!Equals(sosButtonPolarityCommand.CommandData, command))
                {
                    SosButtonPolarity updatedSosButtonPolarity = sosButtonPolarityCommand.ProcessExternalCommand(command);
                    otherConfiguration.SosButtonPolarity = updatedSosButtonPolarity;
                }
            }
            else if (command.StartsWith(trackerModeCoordinateSourceCommandList[0]))
            {
                if (!Equals(trackerModeCoordinateSourceCommand.CommandData, command))
                {
                    CoordinateSource updatedTrackerModeCoordinateSource =
                        trackerModeCoordinateSourceCommand.ProcessExternalCommand(command);
                    otherConfiguration.TrackerModeCoordinateSource = updatedTrackerModeCoordinateSource;
                }
            }
            else if (command.StartsWith(gnssAlwaysLocateModeCommandList[0]))
            {
                if (!Equals(gnssAlwaysLocateModeCommand.CommandData, command))
                {
                    bool updatedGnssAlwaysLocate = gnssAlwaysLocateModeCommand.ProcessExternalCommand(command);
                    otherConfiguration.IsGnssAlwaysLocateModeEnabled = updatedGnssAlwaysLocate;
                }
            }
            else if (command.StartsWith(sosButtonEnableStateCommandList[0]))
            {
                if (!Equals(sosButtonEnabledStateCommand.CommandData, command))
                {
                    bool updatedSosButtonEnableState = sosButtonEnabledStateCommand.ProcessExternalCommand(command);
                    otherConfiguration.SosButtonEnableState = updatedSosButtonEnableState;
                }
            }
            else if (command.StartsWith(batterySaveCommandList[0]))
            {
                if (!Equals(batterySaveCommand.CommandData, command))
                {
                    bool updatedBatterySaveState = batterySaveCommand.ProcessExternalCommand(command);
                    otherConfiguration.IsBatterySaveEnabled = updatedBatterySaveState;
                }
            }

            // The base call runs whether or not any of the branches above matched.
            base.SetExternalCommand(actionSetList, featureMap, command, otherConfiguration);
        }

        /// <summary>
        /// The Prepare methods run synchronously. Each appends this setting's command text to
        /// ConfigList and does not use featureMap.
        /// </summary>
        private void PrepareNameCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            NameCommand nameCommand = new NameCommand(Name);
            ConfigList.Add(nameCommand.CommandData);
        }

        private void PrepareDeviceModeCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            DeviceModeCommand deviceModeCommand = new DeviceModeCommand(DeviceFunctioningMode);
            ConfigList.Add(deviceModeCommand.CommandData);
        }

        private void PrepareSosButtonPolarityCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            SosButtonPolarityCommand sosButtonPolarityCommand = new SosButtonPolarityCommand(SosButtonPolarity);
            ConfigList.Add(sosButtonPolarityCommand.CommandData);
        }

        private void PrepareTrackerModeCoordinateSourceCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            TrackerModeCoordinateSourceCommand trackerModeCoordinateSourceCommand =
                new TrackerModeCoordinateSourceCommand(TrackerModeCoordinateSource);
            ConfigList.Add(trackerModeCoordinateSourceCommand.CommandData);
        }

        private void PrepareGnssAlwaysLocateCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            GnssAlwaysLocateModeCommand gnssAlwaysLocateModeCommand =
                new GnssAlwaysLocateModeCommand(IsGnssAlwaysLocateModeEnabled);
            ConfigList.Add(gnssAlwaysLocateModeCommand.CommandData);
        }

        private void PrepareSosButtonEnableStateCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            SosButtonEnabledStateCommand sosButtonEnabledStateCommand =
                new SosButtonEnabledStateCommand(SosButtonEnableState);
            ConfigList.Add(sosButtonEnabledStateCommand.CommandData);
        }

        private void PrepareBatterySaveCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            BatterySaveCommand batterySaveCommand =
                new BatterySaveCommand(IsBatterySaveEnabled);
            ConfigList.Add(batterySaveCommand.CommandData);
        }

        /// <summary>
        /// Uses the same feature gates as PrepareRead but leaves the server list as it is. The base
        /// entries come first.
        /// </summary>
        public override void PrepareConfigList(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            base.PrepareConfigList(actionSetList, featureMap);

            actionSetList.Add(_nameActionSet);

            if (featureMap.HasFeature(FeatureType.PersonalTrackerSeries))
            {
                actionSetList.Add(_sosButtonPolarityActionSet);
            }

            if (featureMap.HasFeature(FeatureType.DeviceModeConfiguration))
            {
                actionSetList.Add(_deviceModeActionSet);
            }

            if (featureMap.HasFeature(FeatureType.SosButtonDisable))
            {
                actionSetList.Add(_sosButtonEnableStateActionSet);
            }

            if (featureMap.HasFeature(FeatureType.TrackerModeCoordinateSource))
            {
                actionSetList.Add(_trackerModeCoordinateSourceActionSet);
            }

            if (featureMap.HasFeature(FeatureType.GnssAlwaysLocateMode))
            {
                actionSetList.Add(_gnssAlwaysLocateActionSet);
            }

            if (featureMap.HasFeature(FeatureType.BatterySave))
            {
                actionSetList.Add(_batterySaveActionSet);
            }
        }

        /// <summary>
        /// Sends the current functioning mode; the typed answer is discarded.
        /// </summary>
        private async Task WriteDeviceModeAsync(ICommandProcessor commandProcessor)
        {
            DeviceModeCommand deviceModeCommand = new DeviceModeCommand(DeviceFunctioningMode);
            await commandProcessor.SendAndReceiveAnswerAsync<DeviceFunctioningMode>(deviceModeCommand);
        }

        private async Task WriteSosButtonEnableStateAsync(ICommandProcessor commandProcessor)
        {
            var command = new SosButtonEnabledStateCommand(SosButtonEnableState);
            await commandProcessor.SendAndReceiveAnswerAsync<bool>(command);
        }

        private async Task WriteTrackerModeCoordinateSourceAsync(ICommandProcessor commandProcessor)
        {
            var command = new TrackerModeCoordinateSourceCommand(TrackerModeCoordinateSource);
            await commandProcessor.SendAndReceiveAnswerAsync<CoordinateSource>(command);
        }

        private async Task WriteGnssAlwaysLocateAsync(ICommandProcessor commandProcessor)
        {
            var command = new GnssAlwaysLocateModeCommand(IsGnssAlwaysLocateModeEnabled);
            await commandProcessor.SendAndReceiveAnswerAsync<bool>(command);
        }

        private async Task WriteBatterySaveAsync(ICommandProcessor commandProcessor)
        {
            var command = new BatterySaveCommand(IsBatterySaveEnabled);
            await commandProcessor.SendAndReceiveAnswerAsync<bool>(command);
        }

        #endregion

        #region Comparer Methods

        /// <summary>
        /// These checks are the equality delegates of the action sets, and each compares one
        /// property with the other configuration.
        /// </summary>
        private bool CheckNameEquality(IConfiguration otherConfiguration)
        {
            return Name == otherConfiguration.Name;
        }

        private bool CheckDeviceModeEquality(IConfiguration otherConfiguration)
        {
            return DeviceFunctioningMode == otherConfiguration.DeviceFunctioningMode;
        }

        private bool CheckSosButtonPolarityEquality(IConfiguration otherConfiguration)
        {
            return SosButtonPolarity == otherConfiguration.SosButtonPolarity;
        }

        private bool CheckSosButtonEnabledStateEquality(IConfiguration otherConfiguration)
        {
            return SosButtonEnableState == otherConfiguration.SosButtonEnableState;
        }

        private bool CheckTrackerModeCoordinateSourceEquality(IConfiguration otherConfiguration)
        {
            return TrackerModeCoordinateSource == otherConfiguration.TrackerModeCoordinateSource;
        }

        private bool CheckGnssAlwaysLocateEquality(IConfiguration otherConfiguration)
        {
            return IsGnssAlwaysLocateModeEnabled == otherConfiguration.IsGnssAlwaysLocateModeEnabled;
        }

        private bool CheckBatterySaveEquality(IConfiguration otherConfiguration)
        {
            return IsBatterySaveEnabled == otherConfiguration.IsBatterySaveEnabled;
        }

        #endregion

        #region Sorting methods

        /// <summary>
        /// Before a write is prepared, servers with an address move to the front, as
        /// ServerSettingAddressComparer describes. Any other list passed in is ignored.
        /// </summary>
        protected override void SortBeforePrepareWrite(IList configurationSettingsGroupList)
        {
            if (ReferenceEquals(configurationSettingsGroupList, ServerSettingsList))
            {
                ServerSettingsList.Sort(_serverSettingAddressComparer);
            }
        }

        /// <summary>
        /// After preparation the list is restored to ascending ServerIndex. For example, a
        /// pre-write order of 1, 2, 0 returns to 0, 1, 2.
        /// </summary>
        protected override void SortAfterPrepareWrite(IList configurationSettingsGroupList)
        {
            if (ReferenceEquals(configurationSettingsGroupList, ServerSettingsList))
            {
                ServerSettingsList.Sort(_serverSettingIndexComparer);
            }
        }

        #endregion

        #region Declarations

        /// <summary>
        /// One readonly set per scalar setting. The same instance is reused for every read, write
        /// and config list.
        /// </summary>
        private readonly IConfigurationActionSet _nameActionSet;
        private readonly IConfigurationActionSet _deviceModeActionSet;
        private readonly IConfigurationActionSet _sosButtonPolarityActionSet;
        private readonly IConfigurationActionSet _sosButtonEnableStateActionSet;
        private readonly IConfigurationActionSet _trackerModeCoordinateSourceActionSet;
        private readonly IConfigurationActionSet _gnssAlwaysLocateActionSet;
        private readonly IConfigurationActionSet _batterySaveActionSet;

        /// <summary>
        /// Used by SortBeforePrepareWrite and SortAfterPrepareWrite respectively.
        /// </summary>
        private readonly ServerSettingAddressComparer _serverSettingAddressComparer;
        private readonly ServerSettingIndexComparer _serverSettingIndexComparer;


        #endregion
    }
}
