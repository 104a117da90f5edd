/*
 * Holds two integer device states, beacon and indoor, and builds action sets that read them from a
 * device, write them back, or add their command text to an external configuration list. The
 * constructor calls ConstructWriteActions, which resets both states to 0 and creates six action
 * sets once. The Prepare overrides then add those same instances to caller-supplied lists, based
 * on feature flags or on differences from another settings group. SetExternalCommand matches an
 * incoming command string against the command text for the current states and stores the parsed
 * value in another configuration. Each override finishes by delegating to the base class.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Features;
using NLog;
using Peldevio.Localization.Properties;
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.BleIndoorNavigation
{
    /// <summary>
    /// Настройки Ble маяка
    /// Внутренние настройки прибора. Не верно определенные значения могут привести к неверной работе прибора.
    /// </summary>
    [ProtoContract]
    class BleIndoorNavigationSettings : ConfigurationSettingsGroupBase, IBleIndoorNavigationSettings
    {
        /// <summary>
        /// Sent by BeaconCommand on write and replaced by the device's integer answer on both read
        /// and write.
        /// </summary>
        public int BeaconState { get; set; }
        public int IndoorState { get; set; }

        private IConfigurationActionSet _indoorReadActionSet;
        private IConfigurationActionSet _beaconReadActionSet;
        private IConfigurationActionSet _indoorWriteActionSet;
        private IConfigurationActionSet _beaconWriteActionSet;

        private IConfigurationActionSet _indoorReadAndWriteConfigActionSet;
        private IConfigurationActionSet _beaconReadAndWriteConfigActionSet;

        public BleIndoorNavigationSettings()
        {
            ConstructWriteActions();
        }

        #region Implementation of IBleIndoorNavigationSettings Members

        /// <summary>
        /// Resets both states to 0 and replaces all six action sets, so any list that already holds
        /// the earlier instances keeps the old ones after a second call.
        /// </summary>
        public void ConstructWriteActions()
        {
            
            BeaconState = 0;
            IndoorState = 0;

            _indoorReadActionSet = CreateReadActionSet(ReadIndoorAsync);
            _beaconReadActionSet = CreateReadActionSet(ReadBeaconAsync);
            _indoorWriteActionSet = CreateWriteActionSet(WriteIndoorAsync);
            _beaconWriteActionSet = CreateWriteActionSet(WriteBeaconAsync);

            // Unlike the four sets below, these two get no SettingsGroupName here.
            _indoorReadAndWriteConfigActionSet = CreateWriteToExternConfigActionSet(PrepareIndoorCommandAsync);
            _beaconReadAndWriteConfigActionSet = CreateWriteToExternConfigActionSet(PrepareBeaconCommandAsync);

            _indoorReadActionSet.SettingsGroupName = Resources.Configuration_SettingsGroup_Indoor_ReadConfigureState;
            _beaconReadActionSet.SettingsGroupName = Resources.Configuration_SettingsGroup_Beacon_ReadConfigureState;
            _indoorWriteActionSet.SettingsGroupName = Resources.Configuration_SettingsGroup_Indoor_WriteConfigureState;
            _beaconWriteActionSet.SettingsGroupName = Resources.Configuration_SettingsGroup_Beacon_WriteConfigureState;

        }
        

        /// <summary>
        /// Generate all config commands
        /// </summary>
        public override void PrepareConfigList(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            // Both export entries are added only when the device has the beacon feature, with
            // indoor always before beacon.
            if (featureMap.HasFeature(FeatureType.BeaconIndoorNavigationFeature))
            {
                actionSetList.Add(_indoorReadAndWriteConfigActionSet);
                actionSetList.Add(_beaconReadAndWriteConfigActionSet);
            }
            base.PrepareConfigList(actionSetList, featureMap);
        }
        #region Write Protocol Settings

        async Task ReadBeaconAsync(ICommandProcessor commandProcessor)
        {
            var cmd = new BeaconCommand();
            // The answer, parsed as an int, becomes the local state.
            BeaconState = await commandProcessor.SendAndReceiveAnswerAsync<int>(cmd);
        }
        async Task ReadIndoorAsync(ICommandProcessor commandProcessor)
        {
            var cmd = new IndoorCommand();
            IndoorState = await commandProcessor.SendAndReceiveAnswerAsync<int>(cmd);
        }
        async Task WriteBeaconAsync(ICommandProcessor commandProcessor)
        {
            var cmd = new BeaconCommand(BeaconState);
            // The stored state is whatever the device answers, not necessarily the value that was
            // sent.
            BeaconState = await commandProcessor.SendAndReceiveAnswerAsync<int>(cmd);
        }
        async Task WriteIndoorAsync(ICommandProcessor commandProcessor)
        {
            var cmd = new IndoorCommand(IndoorState);
            IndoorState = await commandProcessor.SendAndReceiveAnswerAsync<int>(cmd);
        }

        #endregion

        /// <summary>
        /// Runs synchronously despite its name and appends the command text built from the current
        /// IndoorState, so the exported value is the state at the moment the list is prepared.
        /// </summary>
        void PrepareIndoorCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            var cmd = new IndoorCommand(IndoorState);
            ConfigList.Add(cmd.CommandData);
        }
        void PrepareBeaconCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            var cmd = new BeaconCommand(BeaconState);
            ConfigList.Add(cmd.CommandData);
        }

        /// <summary>
        /// generate prepare read settings commands
        /// </summary>
        public override void PrepareRead(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            // Reading depends on PersonalTrackerSeries, a different flag from the one that gates
            // PrepareConfigList.
            if (featureMap.HasFeature(FeatureType.PersonalTrackerSeries))
            {
                actionSetList.Add(_indoorReadActionSet);
                actionSetList.Add(_beaconReadActionSet);
            }
            base.PrepareRead(actionSetList, featureMap);
        }

        /// <summary>
        /// generate prepare write settings commands
        /// </summary>
        public override void PrepareWriteChanges(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, IConfigurationSettingsGroup otherConfigurationSettingsGroup)
        {
            // Only a group of the same type is compared; for any other group nothing is added and
            // the base method is not called. For example, if the other group has BeaconState 1 and
            // this one has 0, only the beacon write set is added.
            if (otherConfigurationSettingsGroup is BleIndoorNavigationSettings)
            {
                var otherSettings = otherConfigurationSettingsGroup as BleIndoorNavigationSettings;
                if ((otherConfigurationSettingsGroup as BleIndoorNavigationSettings).BeaconState != BeaconState)
                {
                    actionSetList.Add(_beaconWriteActionSet);
                }
                if (otherSettings.IndoorState != IndoorState)
                {
                    actionSetList.Add(_indoorWriteActionSet);
                }
                base.PrepareWriteChanges(actionSetList, featureMap, otherConfigurationSettingsGroup);
            }
        }

        /// <summary>
        /// Read Ble Indoor and Beacon Commands and fill value to other configuration section
        /// </summary>
        public override void SetExternalCommand(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, string command, IConfiguration otherConfiguration)
        {
            // The commands are built from the current states only to get their text; splitting on
            // space or comma leaves the command keyword as element 0, which is used as the match
            // prefix.
            var cmd = new IndoorCommand(IndoorState);
            var bcmd = new BeaconCommand(BeaconState);
            var srtcmd = cmd.CommandData.Split(new[] { ' ', ',' });
            var bsrtcmd = bcmd.CommandData.Split(new[] { ' ', ',' });
                        
            // The indoor prefix is tested first, so a command that starts with both keywords is
            // treated as indoor. A command matching neither changes nothing here, but the base
            // method still runs.
            if (command.StartsWith(srtcmd[0]))
            {
                // Text identical to the current state's command is skipped; otherwise the parsed
                // value goes to otherConfiguration, not to this instance.
                if (!Equals(cmd.CommandData, command))
                {                    
                    int value = cmd.ProcessExternalCommand(command);
                    otherConfiguration.BleIndoorNavigationSettings.IndoorState = value;
                }
            }
            else if (command.StartsWith(bsrtcmd[0]))
            {
                if (!Equals(bcmd.CommandData, command))
                {
                    int value = bcmd.ProcessExternalCommand(command);
                    otherConfiguration.BleIndoorNavigationSettings.BeaconState = value;
                }
            }

            base.SetExternalCommand(actionSetList, featureMap, command, otherConfiguration);
        }
        #endregion
    }
}
