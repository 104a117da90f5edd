/*
 * Holds the tracker's deep-static settings (a mode-enter timeout and two module flags) and moves
 * them to and from the device through two action sets built once in the constructor. Each action
 * set bundles a write, a read, a config-text builder and an equality check, so the timeout and the
 * GSM/GPS mode are handled as separate units. PrepareRead and PrepareConfigList queue both sets,
 * and PrepareWriteChanges passes each set to AddActionSetIfHasChanges with another group.
 * SetExternalCommand parses a raw command text into another configuration's copy of these
 * settings.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.DeepStatic;
using AdmConfigurator.Models.Device.Features;

namespace AdmConfigurator.Models.Configuration.BeaconSettings
{
    internal class DeepStaticV1Settings : ConfigurationSettingsGroupBase, IDeepStaticV1Settings
    {
        /// <summary>
        /// Action set for the timeout alone, kept apart from the mode set so each value has its own
        /// command and its own equality check.
        /// </summary>
        private readonly IConfigurationActionSet _deepStaticTimeoutActionSet;
        private readonly IConfigurationActionSet _deepStaticModeActionSet;

        public bool IsGsmModuleEnabled { get; set; }
        public bool IsGpsModuleEnabled { get; set; }
        /// <summary>
        /// A completed timeout read always replaces this value, because the uint answer has no null
        /// case.
        /// </summary>
        public uint DeepStaticModeEnterTimeout { get; set; }
        
        #region Constructors

        /// <summary>
        /// Both action sets are built from this instance's own methods, so they read and write this
        /// object's properties.
        /// </summary>
        public DeepStaticV1Settings()
        {
            SettingsGroupName = ConfigurationSettingGroupNames.TrackerModeSettingsGroupName;

            _deepStaticTimeoutActionSet = this.CreateVerifiableActionSet<IDeepStaticV1Settings>(WriteDeepStaticTimeoutAsync,
                                                                                                ReadDeepStaticTimeoutAsync,
                                                                                                PrepareDeepStaticTimeoutCommandAsync,
                                                                                                CheckDeepStaticTimeoutEquality);

            _deepStaticModeActionSet = this.CreateVerifiableActionSet<IDeepStaticV1Settings>(WriteDeepStaticModeAsync,
                                                                                                ReadDeepStaticModeAsync,
                                                                                                PrepareDeepStaticModeCommandAsync,
                                                                                                CheckDeepStaticModeEquality);
        }

        #endregion
        
        /// <summary>
        /// Queues both sets, timeout first, without consulting the feature map.
        /// </summary>
        public override void PrepareRead(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            actionSetList.Add(_deepStaticTimeoutActionSet);
            actionSetList.Add(_deepStaticModeActionSet);
        }

        /// <summary>
        /// Base preparation runs first, then each set is passed with the other group to
        /// AddActionSetIfHasChanges, timeout before mode.
        /// </summary>
        public override void PrepareWriteChanges(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, IConfigurationSettingsGroup otherConfigurationSettingsGroup)
        {
            base.PrepareWriteChanges(actionSetList, featureMap, otherConfigurationSettingsGroup);
            AddActionSetIfHasChanges(_deepStaticTimeoutActionSet, actionSetList, otherConfigurationSettingsGroup);
            AddActionSetIfHasChanges(_deepStaticModeActionSet, actionSetList, otherConfigurationSettingsGroup);
        }
        #region Private methods

        /// <summary>
        /// Sends the current timeout; the device answer is awaited but not used.
        /// </summary>
        private async Task WriteDeepStaticTimeoutAsync(ICommandProcessor commandProcessor)
        {
            DeepStaticTimeoutCommand command = new DeepStaticTimeoutCommand(DeepStaticModeEnterTimeout);
            await commandProcessor.SendAndReceiveAnswerAsync(command);
        }

        private async Task WriteDeepStaticModeAsync(ICommandProcessor commandProcessor)
        {
            DeepStaticModeCommand command = new DeepStaticModeCommand(IsGsmModuleEnabled, IsGpsModuleEnabled);
            await commandProcessor.SendAndReceiveAnswerAsync(command);
        }

        /// <summary>
        /// Appends the text of the same mode command the write path sends; it runs synchronously
        /// and ignores featureMap.
        /// </summary>
        private void PrepareDeepStaticModeCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            DeepStaticModeCommand deepstaticModeCommand = new DeepStaticModeCommand(IsGsmModuleEnabled, IsGpsModuleEnabled);
            ConfigList.Add(deepstaticModeCommand.CommandData);
        }

        private void PrepareDeepStaticTimeoutCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            DeepStaticTimeoutCommand deepstaticTimeoutCommand = new DeepStaticTimeoutCommand(DeepStaticModeEnterTimeout);
            ConfigList.Add(deepstaticTimeoutCommand.CommandData);
        }

        /// <summary>
        /// Sends the command built without a value and takes the uint answer directly as the new
        /// timeout.
        /// </summary>
        private async Task ReadDeepStaticTimeoutAsync(ICommandProcessor commandProcessor)
        {
            DeepStaticTimeoutCommand command = new DeepStaticTimeoutCommand();
            var timeoutDurarionCommandResult = await commandProcessor.SendAndReceiveAnswerAsync<uint>(command);
            DeepStaticModeEnterTimeout = timeoutDurarionCommandResult;
        }

        private async Task ReadDeepStaticModeAsync(ICommandProcessor commandProcessor)
        {
            DeepStaticModeCommand command = new DeepStaticModeCommand();
            // This call has no type argument, and its answer may be null.
            var deepStaticModeCommandResult = await commandProcessor.SendAndReceiveAnswerAsync(command);

            // A null answer leaves both flags at their previous values; otherwise Item1 sets GSM
            // and Item2 sets GPS, the same order the write command takes them.
            if (deepStaticModeCommandResult != null)
            {
                IsGsmModuleEnabled = deepStaticModeCommandResult.Item1;
                IsGpsModuleEnabled = deepStaticModeCommandResult.Item2;
            }
        }
        
        /// <summary>
        /// Equality delegate for the timeout set, so differences in the module flags do not affect
        /// it.
        /// </summary>
        private bool CheckDeepStaticTimeoutEquality(IDeepStaticV1Settings otherDeepStaticV1Settings)
        {
            return DeepStaticModeEnterTimeout == otherDeepStaticV1Settings.DeepStaticModeEnterTimeout;
        }
        
        private bool CheckDeepStaticModeEquality(IDeepStaticV1Settings otherDeepStaticV1Settings)
        {
            return IsGsmModuleEnabled == otherDeepStaticV1Settings.IsGsmModuleEnabled &&
                   IsGpsModuleEnabled == otherDeepStaticV1Settings.IsGpsModuleEnabled;
        }

        #endregion

        /// <summary>
        /// Unlike PrepareRead, this queues the sets only when the feature map reports
        /// DeepStaticV1Supported, and it does not call the base method.
        /// </summary>
        public override void PrepareConfigList(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            if (featureMap.HasFeature(FeatureType.DeepStaticV1Supported))
            {
                actionSetList.Add(_deepStaticTimeoutActionSet);
                actionSetList.Add(_deepStaticModeActionSet);
            }
        }

        /// <summary>
        /// Parsed values go into otherConfiguration, not this instance. Each command's name is
        /// taken from its current text as the part before the first space or comma, and the
        /// incoming text is matched by that prefix.
        /// </summary>
        public override void SetExternalCommand(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, string command, IConfiguration otherConfiguration)
        {
            DeepStaticTimeoutCommand deepstaticTimeoutCommand = new DeepStaticTimeoutCommand(DeepStaticModeEnterTimeout);
            DeepStaticModeCommand deepstaticModeCommand = new DeepStaticModeCommand(IsGsmModuleEnabled, IsGpsModuleEnabled);
            string[] deepstaticTimeoutArr = deepstaticTimeoutCommand.CommandData.Split(new[] { ' ', ',' });
            string[] deepstaticModeArr = deepstaticModeCommand.CommandData.Split(new[] { ' ', ',' });
            // If the incoming text starts with both prefixes, the timeout branch wins because it
            // is tested first.
            if (command.StartsWith(deepstaticTimeoutArr[0]))
            {
                // Text identical to this object's own command is skipped, leaving
                // otherConfiguration unchanged.
                if (!Equals(deepstaticTimeoutCommand.CommandData, command))
                {
                    var timeoutDurarionCommandResult = deepstaticTimeoutCommand.ProcessExternalCommand(command);
                    otherConfiguration.BeaconSettings.DeepStaticV1Settings.DeepStaticModeEnterTimeout = timeoutDurarionCommandResult;
                };
            }
            else if (command.StartsWith(deepstaticModeArr[0]))
            {
                if (!Equals(deepstaticModeCommand.CommandData, command))
                {
                    var deepStaticModeCommandResult = deepstaticModeCommand.ProcessExternalCommand(command);
                    // Item1 and Item2 map to GSM and GPS in the same order as in
                    // ReadDeepStaticModeAsync.
                    otherConfiguration.BeaconSettings.DeepStaticV1Settings.IsGsmModuleEnabled = deepStaticModeCommandResult.Item1;
                    otherConfiguration.BeaconSettings.DeepStaticV1Settings.IsGpsModuleEnabled = deepStaticModeCommandResult.Item2;
                };
            }
            // Base processing runs whether or not either branch matched.
            base.SetExternalCommand(actionSetList, featureMap, command, otherConfiguration);
        }
    }
}
