/*
 * Holds the APN name, login and password for one SIM slot, identified by its index, and links them
 * to the GPRS command. A single verifiable action set bundles the write, read, config-line and
 * equality delegates for these three values. The SimIndex setter keeps the group name, and that
 * action set's group name, in step with the index. SetExternalCommand parses a matching GPRS
 * command and copies its values into the entry with the same index in another configuration.
 */
using System;
using System.Collections.Generic;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Features;
using Peldevio.Localization;
using ProtoBuf;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device.Commands.SetGprs;

namespace AdmConfigurator.Models.Configuration.CommunicationSettings.SimSettings
{
    [ProtoContract]
    class SimSettings : ConfigurationSettingsGroupBase, ISimSettings, IIndexedConfigurationSettingsGroup
    {
        private IConfigurationActionSet _apnActionSet;

        private int _simIndex;
        public int SimIndex
        {
            get
            {
                return _simIndex;
            }
            // Changing the index recomputes the group name and pushes it to the action set. The
            // null check covers the indexed constructor, which assigns SimIndex before
            // ConstructWriteActions has created the set.
            set
            {
                _simIndex = value;
                SettingsGroupName = ConfigurationSettingGroupNames.CreateSimSettingsGroupName(_simIndex);
                if (_apnActionSet != null)
                {
                    _apnActionSet.SettingsGroupName = SettingsGroupName;
                }
            }
        }
        public string ApnName { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// Not used by any command or comparison in this class.
        /// </summary>
        [Obsolete]
        public bool IsPinUsed { get; set; }
        [Obsolete]
        public string Pin { get; set; }

        public int ElementIndex => SimIndex;

        public SimSettings()
        {
            ConstructWriteActions();
        }

        public SimSettings(int simIndex)
        {
            SimIndex = simIndex;
            ConstructWriteActions();
        }

        private void ConstructWriteActions()
        {
            // The name is set here as well because the parameterless constructor never passes
            // through the SimIndex setter; with the default index 0 it gets the name for SIM 0.
            SettingsGroupName = ConfigurationSettingGroupNames.CreateSimSettingsGroupName(SimIndex);

            _apnActionSet = CreateVerifiableActionSet<ISimSettings>(
                WriteApnAsync,
                ReadApnAsync,
                PrepareSetGprsCommandAsync,
                CheckApnEquality);
        }

        public override void PrepareRead(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            // Only the APN set is added, and base.PrepareRead is not called here.
            actionSetList.Add(_apnActionSet);
        }


        public override void PrepareWriteChanges(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap,
            IConfigurationSettingsGroup otherConfigurationSettingsGroup)
        {
            // The base call runs first, so any sets it adds come before the APN set in the list.
            base.PrepareWriteChanges(actionSetList, featureMap, otherConfigurationSettingsGroup);
            AddActionSetIfHasChanges(_apnActionSet, actionSetList, otherConfigurationSettingsGroup);
        }

        private async Task WriteApnAsync(ICommandProcessor commandProcessor)
        {
            // All three values go to the device in one command, addressed by SimIndex.
            var cmd = new SetGprsCommand(SimIndex, ApnName, Login, Password);

            await commandProcessor.SendAndReceiveAnswerAsync(cmd);
        }

        private async Task ReadApnAsync(ICommandProcessor commandProcessor)
        {
            // A command built with only the index acts as a query; the answer overwrites all three
            // fields, including with whatever empty values it holds.
            var cmd = new SetGprsCommand(SimIndex);
            var answer = await commandProcessor.SendAndReceiveAnswerAsync(cmd);

            ApnName = answer.Apn;
            Login = answer.Login;
            Password = answer.Password;
        }

        private bool CheckApnEquality(ISimSettings otherSimSettings)
        {
            // A difference in any one of the three strings counts as a change; two nulls compare
            // equal.
            return ApnName == otherSimSettings.ApnName &&
                   Login == otherSimSettings.Login &&
                   Password == otherSimSettings.Password;
        }

        public override void PrepareConfigList(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            actionSetList.Add(_apnActionSet);

            base.PrepareConfigList(actionSetList, featureMap);
        }

        private void PrepareSetGprsCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            var cmd = new SetGprsCommand(SimIndex, ApnName, Login, Password);

            ConfigList.Add(cmd.CommandData);
        }

        public override void SetExternalCommand(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, string command, IConfiguration otherConfiguration)
        {
            var cmd = new SetGprsCommand(SimIndex, ApnName, Login, Password);

            var allCommands = cmd.CommandData.Split(' ', ',');
            var mainCommand = allCommands[0];

            // Uses the same head-matching as the SIM priority group: the first space- or
            // comma-separated token of this SIM's own command text must start the incoming
            // command.
            if (command.StartsWith(mainCommand))
            {
                if (!Equals(cmd.CommandData, command))
                {
                    var ans = cmd.ProcessExternalCommand(command);

                    // This indexes otherConfiguration's list by SimIndex, so that list must have
                    // an entry at this position, as PrepareRead builds them in index order.
                    // Otherwise an ArgumentOutOfRangeException is thrown.
                    otherConfiguration.CommunicationSettings.SimSettings[SimIndex].ApnName = ans.Apn;
                    otherConfiguration.CommunicationSettings.SimSettings[SimIndex].Login = ans.Login;
                    otherConfiguration.CommunicationSettings.SimSettings[SimIndex].Password = ans.Password;
                    // SimIndex is assigned last; its setter also refreshes that entry's group name
                    // and action-set name.
                    otherConfiguration.CommunicationSettings.SimSettings[SimIndex].SimIndex = SimIndex;
                }
            }

            base.SetExternalCommand(actionSetList, featureMap, command, otherConfiguration);
        }
    }
}
