/*
 * Holds the ADM20 V2 reader settings (address, reader mode, output mode and signal state,
 * serial-number ID mode) and turns them into action sets that drive a device through an
 * ICommandProcessor. The constructor builds every set once. Each writable sub-group gets four
 * callbacks: a write delegate, a read delegate, a delegate that appends the command text to a
 * config list, and an equality check against another IAdm20V2Settings. PrepareRead,
 * PrepareWriteChanges and PrepareConfigList add these sets to caller-owned lists.
 * SetExternalCommand matches a raw command string against the prefixes of commands built from the
 * current values, then copies the parsed answer into another configuration.
 */
using System;
using System.Collections.Generic;
using Peldevio.Localization.Properties;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.ADM20V2;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Features;

namespace AdmConfigurator.Models.Configuration.SensorSettings.Adm20V2
{
    using System.Threading.Tasks;
    using Resources = Peldevio.Localization.Properties.Resources;

    /// <summary>
    /// Every callback reads the mutable properties when it runs, not when the set is built. A write
    /// or prepare step therefore sends whatever values the properties hold at that moment.
    /// </summary>
    internal class Adm20V2Settings : ConfigurationSettingsGroupBase, IAdm20V2Settings
    {
        //Action sets
        private IConfigurationActionSet _enableReaderActionSet;
        private IConfigurationActionSet _disableReaderActionSet;
        private IConfigurationActionSet _setOutputModeActionSet;
        private IConfigurationActionSet _setIdModeActionSet;
        /// <summary>
        /// These read-only sets, one per sub-group, are what PrepareRead queues; they only fill
        /// properties from device answers.
        /// </summary>
        private IConfigurationActionSet _readReaderActionSet;
        private IConfigurationActionSet _readOutModeActionSet;
        private IConfigurationActionSet _readIdModeActionSet;

        #region Interface impl

        /// <summary>
        /// Filled from the answer's Rs485Address on read. The constructor starts it at 255, the
        /// same fixed value the disable write and its prepare callback send in place of Address.
        /// </summary>
        public byte Address { get; set; }
        public bool UseSnMode { get; set; }

        public Adm20OutMode OutputMode { get; set; }

        public ActivityState OutputSignalState { get; set; }

        public Adm20ReaderMode ReaderMode { get; set; }

        #endregion //Interface impl


        #region Ctor
        /// <summary>
        /// Defaults are assigned before the action sets are built. Because the callbacks read
        /// properties lazily, later property changes still reach the device without rebuilding the
        /// sets.
        /// </summary>
        public Adm20V2Settings()
        {
            ReaderMode = Adm20ReaderMode.None;
            Address = 255;
            OutputMode = Adm20OutMode.FromCards;
            OutputSignalState = ActivityState.InActive;
            UseSnMode = false;
            ConstructWriteActions();
        }
        #endregion //Ctor


        #region Action sets
        private void ConstructWriteActions()
        {
            // The group name set here covers the whole group; each action set below then gets its
            // own sub-group name.
            SettingsGroupName = Resources.Configuration_SettingsGroup_Adm20Reader;

            // Both reader sets share the same read and equality callbacks, so they read back and
            // compare Address and ReaderMode the same way. Only the address they write and prepare
            // differs: Address for this set, the fixed 255 for the disable set.
            _enableReaderActionSet = CreateVerifiableActionSet<IAdm20V2Settings>(WriteEnableReaderAsync,
                                                                                ReadAdm20ReaderAsync,
                                                                                PrepareAdm20CommandCommandAsync,
                                                                                CheckAdm20ReaderV2Equality);
            _enableReaderActionSet.SettingsGroupName = Resources.Configuration_SettingsGroup_Adm20Settings;

            _disableReaderActionSet = CreateVerifiableActionSet<IAdm20V2Settings>(WriteDisableReaderAsync,
                                                                                ReadAdm20ReaderAsync,
                                                                                PrepareAdm20Command2CommandAsync,
                                                                                CheckAdm20ReaderV2Equality);
            _disableReaderActionSet.SettingsGroupName = Resources.Configuration_SettingsGroup_Adm20Settings;

            _setOutputModeActionSet = CreateVerifiableActionSet<IAdm20V2Settings>(WriteOutputModeAsync,
                                                                                  ReadAdm20OutputModeAsync,
                                                                                  PrepareAdm20OutV2CommandAsync,
                                                                                  CheckAdm20OutV2Equality);
            _setOutputModeActionSet.SettingsGroupName = Resources.Configuration_SettingsGroup_Adm20OutSettings;

            _setIdModeActionSet = CreateVerifiableActionSet<IAdm20V2Settings>(WriteIdModeAsync,
                                                                              ReadIdModeAsync,
                                                                              PrepareAdm20IdModeV2CommandAsync,
                                                                              CheckAdm20IdModeV2Equality);
            _setIdModeActionSet.SettingsGroupName = Resources.Configuration_SettingsGroup_Adm20IdModeSettings;

            // The read sets reuse the same read callbacks as the verifiable sets, so reading and
            // verification parse answers identically.
            _readReaderActionSet = CreateReadActionSet(ReadAdm20ReaderAsync);
            _readReaderActionSet.SettingsGroupName = Resources.Configuration_SettingsGroup_Adm20Settings;

            _readOutModeActionSet = CreateReadActionSet(ReadAdm20OutputModeAsync);
            _readOutModeActionSet.SettingsGroupName = Resources.Configuration_SettingsGroup_Adm20OutSettings;

            _readIdModeActionSet = CreateReadActionSet(ReadIdModeAsync);
            _readIdModeActionSet.SettingsGroupName = Resources.Configuration_SettingsGroup_Adm20IdModeSettings;
        }
        #endregion //Action sets


        #region Reader
        private async Task WriteEnableReaderAsync(ICommandProcessor commandProcessor)
        {
            // Sends the current address and mode and awaits the answer only for completion; the
            // answer's contents are discarded.
            var command = new Adm20V2Command(Address, ReaderMode);
            await commandProcessor.SendAndReceiveAnswerAsync<Adm20V2Answer>(command);
        }

        private async Task WriteDisableReaderAsync(ICommandProcessor commandProcessor)
        {
            // Same command as the enable write, but with the fixed address 255 instead of Address;
            // ReaderMode is still the current value.
            var command = new Adm20V2Command(255, ReaderMode);
            await commandProcessor.SendAndReceiveAnswerAsync<Adm20V2Answer>(command);
        }

        private async Task ReadAdm20ReaderAsync(ICommandProcessor commandProcessor)
        {
            // The parameterless command serves as the query. The answer overwrites Address and
            // ReaderMode, so reading replaces any unsaved local edits to these two properties.
            var command = new Adm20V2Command();
            Adm20V2Answer answer =
                    await commandProcessor.SendAndReceiveAnswerAsync<Adm20V2Answer>(command);

            Address = answer.Rs485Address;
            ReaderMode = answer.Adm20ReaderMode;
        }

        /// <summary>
        /// Compares only the two fields the reader command carries. Output and ID mode differences
        /// do not affect this check, since they have their own sets.
        /// </summary>
        protected bool CheckAdm20ReaderV2Equality(IAdm20V2Settings other)
        {
            return Address == other.Address && ReaderMode == other.ReaderMode;
        }

        #endregion


        #region Output Mode
        private async Task WriteOutputModeAsync(ICommandProcessor commandProcessor)
        {
            // Carries both output fields in one command, so changing either one rewrites both.
            var command = new Adm20OutV2Command(OutputMode, OutputSignalState);
            await commandProcessor.SendAndReceiveAnswerAsync<Adm20OutV2Answer>(command);
        }

        private async Task ReadAdm20OutputModeAsync(ICommandProcessor commandProcessor)
        {
            // The query answer replaces both OutputMode and OutputSignalState on this instance.
            var command = new Adm20OutV2Command();
            Adm20OutV2Answer answer =
                    await commandProcessor.SendAndReceiveAnswerAsync<Adm20OutV2Answer>(command);

            OutputMode = answer.Adm20OutMode;
            OutputSignalState = answer.SignalState;
        }

        protected bool CheckAdm20OutV2Equality(IAdm20V2Settings other)
        {
            return OutputMode == other.OutputMode && OutputSignalState == other.OutputSignalState;
        }
        #endregion


        #region ID Mode

        private async Task WriteIdModeAsync(ICommandProcessor commandProcessor)
        {
            // The ID mode is the single flag UseSnMode; the answer is awaited only for completion.
            var command = new Adm20IdModeV2Command(UseSnMode);
            await commandProcessor.SendAndReceiveAnswerAsync<Adm20IdModeV2Answer>(command);
        }

        private async Task ReadIdModeAsync(ICommandProcessor commandProcessor)
        {
            var command = new Adm20IdModeV2Command();
            Adm20IdModeV2Answer answer = await commandProcessor.SendAndReceiveAnswerAsync<Adm20IdModeV2Answer>(command);
            // Overwrites UseSnMode with the device's value, discarding any local edit.
            UseSnMode = answer.UseSnMode;
        }

        protected bool CheckAdm20IdModeV2Equality(IAdm20V2Settings other)
        {
            return UseSnMode == other.UseSnMode;
        }
        #endregion


        #region Config handling (ReadWrite)
        /// <summary>
        /// Queues the reader, output and ID-mode reads in that order, then lets the base class
        /// append its own entries after them.
        /// </summary>
        public override void PrepareRead(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            actionSetList.Add(_readReaderActionSet);
            actionSetList.Add(_readOutModeActionSet);
            actionSetList.Add(_readIdModeActionSet);

            base.PrepareRead(actionSetList, featureMap);
        }

        public override void PrepareWriteChanges(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap,
            IConfigurationSettingsGroup otherConfigurationSettingsGroup)
        {
            // The other group must implement IAdm20V2Settings. Otherwise the `as` cast yields null
            // and the comparison on the next line throws a NullReferenceException.
            var otherConfig = otherConfigurationSettingsGroup as IAdm20V2Settings;

            // Each sub-group is pre-filtered on its own fields before AddActionSetIfHasChanges is
            // called with the other group. For example, if only OutputSignalState differs, only
            // the output set is queued; the reader and ID-mode sets are not.
            var readerStateChanging = (ReaderMode != otherConfig.ReaderMode) || (otherConfig.Address != Address);
            if (readerStateChanging)
            {
                AddActionSetIfHasChanges(_enableReaderActionSet, actionSetList,
                    otherConfigurationSettingsGroup);
            }
            if (OutputMode != otherConfig.OutputMode || OutputSignalState != otherConfig.OutputSignalState)
            {
                AddActionSetIfHasChanges(_setOutputModeActionSet, actionSetList,
                    otherConfigurationSettingsGroup);
            }
            if (UseSnMode != otherConfig.UseSnMode)
            {
                AddActionSetIfHasChanges(_setIdModeActionSet, actionSetList,
                    otherConfigurationSettingsGroup);
            }

            base.PrepareWriteChanges(actionSetList, featureMap, otherConfigurationSettingsGroup);
        }

        /// <summary>
        /// The full config list gets the three writable sets only when the feature map reports
        /// Adm20V2. The base call still runs either way.
        /// </summary>
        public override void PrepareConfigList(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            if (featureMap.HasFeature(FeatureType.Adm20V2))
            {
                actionSetList.Add(_enableReaderActionSet);
                actionSetList.Add(_setOutputModeActionSet);
                actionSetList.Add(_setIdModeActionSet);
            }
            base.PrepareConfigList(actionSetList, featureMap);
        }
        #endregion
        /// <summary>
        /// Builds the same command the enable write sends and appends its CommandData text instead
        /// of sending it; featureMap is not used.
        /// </summary>
        private void PrepareAdm20CommandCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            var command = new Adm20V2Command(Address, ReaderMode);
            ConfigList.Add(command.CommandData);
        }

        private void PrepareAdm20Command2CommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            // Mirrors the disable write, with the fixed address 255 and the current ReaderMode.
            var command = new Adm20V2Command(255, ReaderMode);
            ConfigList.Add(command.CommandData);
        }

        private void PrepareAdm20OutV2CommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            var command = new Adm20OutV2Command(OutputMode, OutputSignalState);
            ConfigList.Add(command.CommandData);
        }

        private void PrepareAdm20IdModeV2CommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            var command = new Adm20IdModeV2Command(UseSnMode);
            ConfigList.Add(command.CommandData);
        }


        public override void SetExternalCommand(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, string command, IConfiguration otherConfiguration)
        {
            // Without the Adm20V2 feature the method returns before the base call, so base
            // handling of the command is skipped too.
            if (!featureMap.HasFeature(FeatureType.Adm20V2))
            {
                return;
            }

            var admReaderCommand = new Adm20V2Command(Address, ReaderMode);
            var admReaderCommand2 = new Adm20V2Command(255, ReaderMode);
            var admOutCommand = new Adm20OutV2Command(OutputMode, OutputSignalState);
            var admIdModeCommand = new Adm20IdModeV2Command(UseSnMode);
            // Splitting on spaces and commas leaves the command name as the first token. Only that
            // token is used below to recognise which kind of command the external string is.
            var startAdmReaderCommand = admReaderCommand.CommandData.Split(' ', ',');
            var startAdmReaderCommand2 = admReaderCommand2.CommandData.Split(' ', ',');
            var startAdmOutCommand = admOutCommand.CommandData.Split(' ', ',');
            var startAdmIdModeCommand = admIdModeCommand.CommandData.Split(' ', ',');

            // These are plain prefix tests, so one string can match more than one command kind.
            // The branch order below resolves such overlaps.
            var isAdmReaderCommand = command.StartsWith(startAdmReaderCommand[0]);
            var isAdmReaderCommand2 = command.StartsWith(startAdmReaderCommand2[0]);
            var isAdmOutCommand = command.StartsWith(startAdmOutCommand[0]);
            var isAdmIdModeCommand = command.StartsWith(startAdmIdModeCommand[0]);

            // The reader branch is taken only when neither the output nor the ID-mode prefix also
            // matches. Between those two, the output branch is tested first and so wins when both
            // match.
            if (isAdmReaderCommand && !isAdmOutCommand && !isAdmIdModeCommand)
            {
                // An external string identical to the command built from current values means
                // nothing differs, so parsing is skipped.
                if (!admReaderCommand.CommandData.Equals(command))
                {
                    var answer = admReaderCommand.ProcessExternalCommand(command);
                    // The parsed values go into the other configuration's nested ADM20 reader
                    // settings, not into this instance.
                    otherConfiguration.SensorSettings.Rs485_Settings.Adm20V2Configuration.Adm20V2Reader.ReaderMode = answer.Adm20ReaderMode;
                    otherConfiguration.SensorSettings.Rs485_Settings.Adm20V2Configuration.Adm20V2Reader.Address = answer.Rs485Address;
                }
            }
            else if (isAdmReaderCommand2 && !isAdmOutCommand && !isAdmIdModeCommand)
            {
                if (!admReaderCommand2.CommandData.Equals(command))
                {
                    // This branch copies only ReaderMode. The other configuration keeps its
                    // address, because this command always carries the fixed 255.
                    var answer = admReaderCommand2.ProcessExternalCommand(command);
                    otherConfiguration.SensorSettings.Rs485_Settings.Adm20V2Configuration.Adm20V2Reader.ReaderMode = answer.Adm20ReaderMode;
                }
            }
            else if (isAdmOutCommand)
            {
                if (!admOutCommand.CommandData.Equals(command))
                {
                    var answer = admOutCommand.ProcessExternalCommand(command);
                    // Both output fields come from the one parsed answer, so they stay consistent
                    // with each other.
                    otherConfiguration.SensorSettings.Rs485_Settings.Adm20V2Configuration.Adm20V2Reader.OutputMode = answer.Adm20OutMode;
                    otherConfiguration.SensorSettings.Rs485_Settings.Adm20V2Configuration.Adm20V2Reader.OutputSignalState = answer.SignalState;
                }
            }
            else if (isAdmIdModeCommand)
            {
                if (!admIdModeCommand.CommandData.Equals(command))
                {
                    var answer = admIdModeCommand.ProcessExternalCommand(command);
                    // Only the ID-mode flag is taken from the parsed answer.
                    otherConfiguration.SensorSettings.Rs485_Settings.Adm20V2Configuration.Adm20V2Reader.UseSnMode = answer.UseSnMode;
                }
            }
            // Reached whenever the feature is present, whether or not a branch matched, so the
            // base class sees every command.
            base.SetExternalCommand(actionSetList, featureMap, command, otherConfiguration);
        }
    }
}
