/*
 * Holds the device's SIM priority and a list of per-SIM settings, and links the priority to device
 * commands. The constructor bundles the write, read, config-line and equality delegates into one
 * action set. The Prepare methods add that same instance to caller-supplied lists, depending on
 * the feature map. SetExternalCommand parses a command line whose head matches the SIM priority
 * command and stores the parsed value in another configuration.
 */
using System;
using System.Collections.Generic;
using AdmConfigurator.Models.Configuration.CommunicationSettings.SimSettings;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Features;
using ProtoBuf;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device.Commands.SetGprs;
using AdmConfigurator.Models;

namespace AdmConfigurator.Models.Configuration.CommunicationSettings
{
    [ProtoContract]
    class CommunicationSettings : ConfigurationSettingsGroupBase, ICommunicationSettings
    {
        private readonly IConfigurationActionSet _simPriorityActionSet;

        public SimPriority SimPriority { get; set; }
        public List<ISimSettings> SimSettings { get; set; }
        public bool IsSimSettingsEmpty
        {
            // Reports empty for a null list as well as for a list with no entries.
            get => SimSettings == null || SimSettings.Count == 0;
            // Only assigning true has an effect, which is to clear the list; assigning false
            // neither adds entries nor undoes a clear.
            set
            {
                if (value)
                {
                    SimSettings?.Clear();
                }
            }
        }

        public CommunicationSettings()
        {
            SimPriority = SimPriority.None;
            SimSettings = new List<ISimSettings>();

            SettingsGroupName = ConfigurationSettingGroupNames.CommunicationSettingsGroupName;

            _simPriorityActionSet = CreateVerifiableActionSet<ICommunicationSettings>(
                WriteSimPriorityAsync,
                ReadSimPriorityAsync,
                PrepareSimPriorityCommandAsync,
                CheckSimPriorityEquality);
        }

        /// <summary>
        /// The list is rebuilt from scratch, discarding any previous entries, with one entry per
        /// index from 0 to SimMaxCount - 1. For example, SimMaxCount 2 gives SIM indices 0 and 1,
        /// and SIM priority is then read too. SimMaxCount 1 or 0 skips the priority read.
        /// </summary>
        public override void PrepareRead(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            SimSettings.Clear();
            for (int i = 0; i < featureMap.SimMaxCount; i++)
            {
                SimSettings.Add(new SimSettings.SimSettings(i));
            }

            if (featureMap.SimMaxCount > 1)
            {
                actionSetList.Add(_simPriorityActionSet);
            }

            base.PrepareRead(actionSetList, featureMap);
        }

        public override void PrepareWriteChanges(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, IConfigurationSettingsGroup otherConfigurationSettingsGroup)
        {
            // Same SIM-count gate as PrepareRead, so a single-SIM device never receives a priority
            // write.
            if (featureMap.SimMaxCount > 1)
            {
                AddActionSetIfHasChanges(_simPriorityActionSet, actionSetList, otherConfigurationSettingsGroup);
            }

            base.PrepareWriteChanges(actionSetList, featureMap, otherConfigurationSettingsGroup);
        }

        public override void PrepareConfigList(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            // This list is gated on the SecondSimSupport feature rather than on SimMaxCount, so
            // the two checks need not agree.
            if (featureMap.HasFeature(FeatureType.SecondSimSupport))
            {
                actionSetList.Add(_simPriorityActionSet);
            }

            base.PrepareConfigList(actionSetList, featureMap);
        }

        /// <summary>
        /// Appends the command text for the current SimPriority value; nothing is sent to the
        /// device here.
        /// </summary>
        private void PrepareSimPriorityCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            var cmd = new SimPriorityCommand(SimPriority);

            ConfigList.Add(cmd.CommandData);
        }

        public override void SetExternalCommand(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, string command, IConfiguration otherConfiguration)
        {
            var cmd = new SimPriorityCommand(SimPriority);

            // The first token of the command text, split at spaces and commas, is its head. For
            // text of the form "NAME a,b" the head is "NAME", and any incoming command that starts
            // with it is treated as a SIM priority command.
            var allCommands = cmd.CommandData.Split(' ', ',');
            var mainCommand = allCommands[0];

            if (command.StartsWith(mainCommand))
            {
                // Text identical to this object's own command is ignored, so otherConfiguration is
                // only changed when the value differs.
                if (!Equals(cmd.CommandData, command))
                {
                    otherConfiguration.CommunicationSettings.SimPriority = cmd.ProcessExternalCommand(command);
                }
            }

            // The base call runs whether or not the command matched.
            base.SetExternalCommand(actionSetList, featureMap, command, otherConfiguration);
        }

        private async Task WriteSimPriorityAsync(ICommandProcessor commandProcessor)
        {
            var cmd = new SimPriorityCommand(SimPriority);

            await commandProcessor.SendAndReceiveAnswerAsync(cmd);
        }

        private async Task ReadSimPriorityAsync(ICommandProcessor commandProcessor)
        {
            // A command built without a value is sent as a query, and the answer is stored
            // directly as SimPriority.
            var cmd = new SimPriorityCommand();
            var answer = await commandProcessor.SendAndReceiveAnswerAsync(cmd);

            SimPriority = answer;
        }

        /// <summary>
        /// Only SimPriority is compared; per-SIM entries are checked by their own groups.
        /// </summary>
        private bool CheckSimPriorityEquality(ICommunicationSettings otherCommunicationSettings)
        {
            return SimPriority == otherCommunicationSettings.SimPriority;
        }
    }
}
