/*
 * Holds the version-2 deep-static settings, a mode and an enter timeout carried together in one
 * command, and moves them through a single action set built in the constructor from this class's
 * write, read, config-text and equality methods. PrepareRead always queues that set.
 * PrepareConfigList queues it only when the feature map reports DeepStaticV2Supported.
 * PrepareWriteChanges passes it with another group to AddActionSetIfHasChanges. SetExternalCommand
 * parses a matching raw command into another configuration's version-2 settings.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.DeepStatic;
using AdmConfigurator.Models.Device.Features;

namespace AdmConfigurator.Models.Configuration.BeaconSettings
{
    internal class DeepStaticV2Settings : ConfigurationSettingsGroupBase, IDeepStaticV2Settings
    {
        /// <summary>
        /// One set covers both values, so the mode and the timeout are always written, read and
        /// compared together.
        /// </summary>
        private readonly IConfigurationActionSet _deepStaticV2ActionSet;

        #region Properties

        public uint DeepStaticModeEnterTimeout { get; set; }
        public DeepStaticV2Mode DeepStaticV2Mode { get; set; }

        #endregion

        #region Constructors

        public DeepStaticV2Settings()
        {
            SettingsGroupName = ConfigurationSettingGroupNames.TrackerModeSettingsGroupName;

            _deepStaticV2ActionSet = this.CreateVerifiableActionSet<IDeepStaticV2Settings>(WriteDeepStaticV2Async,
                                                                                         ReadDeepStaticV2Async,
                                                                                         PrepareBeaconTimeCommandAsync,
                                                                                         CheckDeepStaticV2Equality);
        }

        #endregion

        /// <summary>
        /// Unlike PrepareRead, the set is queued only when the feature is reported; base
        /// preparation runs in either case.
        /// </summary>
        public override void PrepareConfigList(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            if (featureMap.HasFeature(FeatureType.DeepStaticV2Supported))
            {
                actionSetList.Add(_deepStaticV2ActionSet);
            }

            base.PrepareConfigList(actionSetList, featureMap);
        }

        #region Private methods

        /// <summary>
        /// Appends the text of the same command the write path sends; it runs synchronously and
        /// ignores featureMap.
        /// </summary>
        private void PrepareBeaconTimeCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            DeepStaticV2Command command = new DeepStaticV2Command(DeepStaticV2Mode, DeepStaticModeEnterTimeout);
            ConfigList.Add(command.CommandData);
        }

        #endregion

        public override void PrepareRead(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            actionSetList.Add(_deepStaticV2ActionSet);
        }

        /// <summary>
        /// Base preparation runs before the single set is passed on with the other group.
        /// </summary>
        public override void PrepareWriteChanges(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, IConfigurationSettingsGroup otherConfigurationSettingsGroup)
        {
            base.PrepareWriteChanges(actionSetList, featureMap, otherConfigurationSettingsGroup);
            AddActionSetIfHasChanges(_deepStaticV2ActionSet, actionSetList, otherConfigurationSettingsGroup);
        }

        /// <summary>
        /// Sends mode and timeout in one command; the answer is awaited but not used.
        /// </summary>
        private async Task WriteDeepStaticV2Async(ICommandProcessor commandProcessor)
        {
            DeepStaticV2Command command = new DeepStaticV2Command(DeepStaticV2Mode, DeepStaticModeEnterTimeout);
            await commandProcessor.SendAndReceiveAnswerAsync(command);
        }

        /// <summary>
        /// A null answer keeps the current mode and timeout; otherwise both are replaced, the
        /// timeout from the answer's minutes field.
        /// </summary>
        private async Task ReadDeepStaticV2Async(ICommandProcessor commandProcessor)
        {
            DeepStaticV2Command command = new DeepStaticV2Command();
            var commandResult = await commandProcessor.SendAndReceiveAnswerAsync(command);

            if (commandResult != null)
            {
                DeepStaticV2Mode = commandResult.DeepStaticV2Mode;
                DeepStaticModeEnterTimeout = commandResult.DeepStaticV2TimeoutMinutes;
            }
        }

        /// <summary>
        /// Equality delegate for the set: the timeout and the mode must both match.
        /// </summary>
        private bool CheckDeepStaticV2Equality(IDeepStaticV2Settings otherDeepStaticV1Settings)
        {
            return DeepStaticModeEnterTimeout == otherDeepStaticV1Settings.DeepStaticModeEnterTimeout
                && DeepStaticV2Mode == otherDeepStaticV1Settings.DeepStaticV2Mode;
        }

        /// <summary>
        /// Parsed values go into otherConfiguration, not this instance; the command name is the
        /// current command's text before the first space or comma.
        /// </summary>
        public override void SetExternalCommand(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, string command, IConfiguration otherConfiguration)
        {
            DeepStaticV2Command deepStaticV2Command = new DeepStaticV2Command(DeepStaticV2Mode, DeepStaticModeEnterTimeout);
            string[] deepStaticV2Data = deepStaticV2Command.CommandData.Split(new[] { ' ', ',' });

            // Text identical to the current command is skipped, and base processing runs whether
            // or not this branch is taken.
            if (command.StartsWith(deepStaticV2Data[0]) && !Equals(deepStaticV2Command.CommandData, command))
            {
                var deepStaticV2Answer = deepStaticV2Command.ProcessExternalCommand(command);
                otherConfiguration.BeaconSettings.DeepStaticV2Settings.DeepStaticV2Mode = deepStaticV2Answer.DeepStaticV2Mode;
                otherConfiguration.BeaconSettings.DeepStaticV2Settings.DeepStaticModeEnterTimeout = deepStaticV2Answer.DeepStaticV2TimeoutMinutes;
            }
            base.SetExternalCommand(actionSetList, featureMap, command, otherConfiguration);
        }
    }
}
