/*
 * Keeps one integer iButton state and ties it to a single action set that reads the state from the
 * device, writes it back, and turns it into a text command for an external configuration list. The
 * Prepare overrides decide when that action set is queued. On read it is always queued. On write
 * it is queued only when another group of the same concrete class holds a different state. For a
 * config list it is queued only when the feature map reports OneWire. SetExternalCommand parses a
 * matching text command into another configuration's IO settings, not into this group.
 */
using System;
using System.Collections.Generic;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands;
using System.Threading.Tasks;
using Peldevio.Localization.Properties;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.Models.Device.Commands.OneWire;
using AdmConfigurator.Models.Configuration.SensorSettings.OneWire;

namespace AdmConfigurator.Models.Configuration.SensorSettings.OneWire
{
    internal class OwIbuttonConfiguration : ConfigurationSettingsGroupBase, IOwIbuttonConfiguration
    {
        private IConfigurationActionSet _readIbuttonStateActionSet;
        private IConfigurationActionSet _writeIbuttonStateActionSet;
        private IConfigurationActionSet _prepareIbuttonStateActionSet; 
        private IConfigurationActionSet _owIbuttonSettingsActionSet; 

        /// <summary>
        /// Holds the value that is read from the device, compared between groups and cast to
        /// iButtonState for writing.
        /// </summary>
        public Int32 OwIbuttonConfigurationState { get; set; }

        public OwIbuttonConfiguration()
            : base()
        {
                this.ConstructWriteActions();
                this.SettingsGroupName = Resources.Configuration_Write_SettingsGroup_iButton_CommonSettingsName;
        }

        public void ConstructWriteActions()
        {
            // The state is reset to 0 each time this runs, and the action set field is rebuilt, so
            // calling it again discards any state that was read before.
            OwIbuttonConfigurationState = 0;
            // One action set carries all four delegates, so reading, writing, config-list export
            // and equality checks all act on the same state property.
            _owIbuttonSettingsActionSet = this.CreateVerifiableActionSet<IOwIbuttonConfiguration>(
                                writeAction: WriteIbuttonStateAsync,
                                 readAction: ReadIbuttonStateAsync,
                                 writeToExternConfigAction: PrepareIbuttonCommandAsync,
                                 checkDataEquality: CheckIbuttonSettingsEquality);
           _owIbuttonSettingsActionSet.SettingsGroupName = Resources.Configuration_Write_SettingsGroup_iButton_CommonSettingsName;
        }

        private async Task ReadIbuttonStateAsync(ICommandProcessor commandProcessor)
        {
            var command = new iButtonCommand();
             // The command built without a state is the read form, and the integer the device
             // answers with becomes the stored state.
             var answer = await commandProcessor.SendAndReceiveAnswerAsync<Int32>(command);
             this.OwIbuttonConfigurationState = answer;
             
        }

        private async Task WriteIbuttonStateAsync(ICommandProcessor commandProcessor)
        {
            // Casting to iButtonState does not check the value, so an integer outside the enum's
            // defined members is still sent.
            var command = new iButtonCommand((iButtonState)this.OwIbuttonConfigurationState);
            var answer = await commandProcessor.SendAndReceiveAnswerAsync<Int32>(command);

            // The device's reply overwrites the requested value, so after a write the state holds
            // what the device returned.
            this.OwIbuttonConfigurationState = answer;
        }

        public override void PrepareRead(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            actionSetList.Add(this._owIbuttonSettingsActionSet);
            base.PrepareRead(actionSetList, featureMap);
        }

        private Boolean CheckIbuttonSettingsEquality(IOwIbuttonConfiguration otherIbuttonSettings)
        {
            return this.OwIbuttonConfigurationState == otherIbuttonSettings.OwIbuttonConfigurationState;
        }

        public override void PrepareWriteChanges(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, IConfigurationSettingsGroup otherConfigurationSettingsGroup)
        {
            // The test is on the concrete class, so another IOwIbuttonConfiguration implementation
            // never causes the action set to be queued here.
            if(otherConfigurationSettingsGroup is OwIbuttonConfiguration)
            {
                var otherIbuttonSettings = otherConfigurationSettingsGroup as IOwIbuttonConfiguration;
                // For example, if this state is 1 and the other is 0, the action set is queued; if
                // both are 1, nothing is added.
                if (this.OwIbuttonConfigurationState != otherIbuttonSettings.OwIbuttonConfigurationState)
                {
                    actionSetList.Add(this._owIbuttonSettingsActionSet);
                }
            }
            base.PrepareWriteChanges(actionSetList, featureMap, otherConfigurationSettingsGroup);
        }

        private void PrepareIbuttonCommandAsync(List<String> ConfigList, IFeatureMap featureMap)
        {
            var command = new iButtonCommand((iButtonState)this.OwIbuttonConfigurationState);
            // Only the command text built from the current state is appended, and the feature map
            // is not consulted.
            ConfigList.Add(command.CommandData);
        }

        public override void PrepareConfigList(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            // Unlike the other overrides, this one does not pass the list on to the base class.
            if (featureMap.HasFeature(FeatureType.OneWire) == true)
            {
                actionSetList.Add(this._owIbuttonSettingsActionSet);
            }
        }

        public override void SetExternalCommand(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, string command, IConfiguration otherConfiguration)
        {
            var currentCommand = new iButtonCommand();
            // The template command's text is split on spaces and commas, and its first token
            // serves as the prefix that identifies an iButton command.
            var commandParts = currentCommand.CommandData.Split(new char[] { ' ', ',' });
            // A command identical to the template text is skipped, so only commands that differ
            // from it, for example by carrying a value, are parsed.
            if (command.StartsWith(commandParts[0]) == true && !Object.Equals(currentCommand.CommandData, command))
            {
                int state = currentCommand.ProcessExternalCommand(command);
                // The parsed value goes into the other configuration's IoSettings.IbuttonState,
                // and this group's own state stays as it is.
                otherConfiguration.IoSettings.IbuttonState = state;

            }
            base.SetExternalCommand(actionSetList, featureMap, command, otherConfiguration);
        }
    }
}
