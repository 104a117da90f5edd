/*
 * Holds the CAN bus settings (bus speed, storage information and the tag table) and turns them
 * into device command sequences for reading, writing and exporting a configuration. Each operation
 * is an action set built once in the constructor. The Prepare methods append these sets to a list
 * the caller supplies, and the speed set is added only when the feature map reports
 * CanBusSpeedConfiguration. A tag-table write first compares against another settings group. If
 * they differ, it queues a clear, then the base class's writes, then a read-back check. Two tables
 * count as equal when they differ only in tags flagged IsEmpty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device.Commands.CanBus;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Features;

namespace AdmConfigurator.Models.Configuration.SensorSettings.CanBus
{
    class CanBusSettings : ConfigurationSettingsGroupBase, ICanBusSettings
    {
        /// <summary>
        /// Reused by PrepareRead, PrepareWriteChanges and PrepareConfigList. It writes, reads,
        /// exports a config line for and compares CanBusSpeed.
        /// </summary>
        private readonly IConfigurationActionSet _canBusSpeedActionSet;
        private readonly IConfigurationActionSet _clearCanTagTableActionSet;
        /// <summary>
        /// Has no write or config-list step, so it only reads the table back and compares it. It
        /// serves both as the read step and as the check after a write.
        /// </summary>
        private readonly IConfigurationActionSet _verifyCanTagTableActionSet;

        public CanBusSpeed CanBusSpeed { get; set; }
        public CanStorageInformation CanStorageInformation { get; set; }

        public List<CanTag> CanTagTable { get; set; }

        /// <summary>
        /// The getter treats a null list as empty but, unlike CheckIsCanTagTableEmpty, does not
        /// look at IsEmpty tags. Setting true clears the list in place, and does nothing when it is
        /// null. Setting false has no effect.
        /// </summary>
        public bool IsCanTagTableEmpty
        {
            get { return this.CanTagTable == null || CanTagTable.Count == 0; }
            set
            {
                if (value)
                {
                    this.CanTagTable?.Clear();
                }
            }
        }
        public CanBusSettings()
        {
            this.SettingsGroupName = ConfigurationSettingGroupNames.CanBusSettingsGroupName;
            this._canBusSpeedActionSet = this.CreateVerifiableActionSet<ICanBusSettings>(WriteCanBusSpeedAsync, ReadCanBusSpeedAsync, PrepareCanBusSpeedCommandAsync, CheckCanBusSpeedEquality);
            this._clearCanTagTableActionSet = this.CreateWriteActionSet(this.ClearCanTagTable);
            this._verifyCanTagTableActionSet = this.CreateVerifiableActionSet<ICanBusSettings>(null, ReadCanTagTableAsync, null, CheckCanTagTableEquality);
        }

        public override void PrepareRead(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            base.PrepareRead(actionSetList, featureMap);
            // The speed is read only on devices with the feature, while the tag table is always
            // read.
            if (featureMap.HasFeature(FeatureType.CanBusSpeedConfiguration))
            {
                actionSetList.Add(_canBusSpeedActionSet);
            }
            actionSetList.Add(this._verifyCanTagTableActionSet);
        }

        public override void PrepareWriteChanges(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, IConfigurationSettingsGroup otherConfigurationSettingsGroup)
        {
            if (featureMap.HasFeature(FeatureType.CanBusSpeedConfiguration))
            {
                AddActionSetIfHasChanges(_canBusSpeedActionSet, actionSetList, otherConfigurationSettingsGroup);
            }
            // Equal tables leave nothing to write, and the early return also skips
            // base.PrepareWriteChanges and the verification.
            if (this._verifyCanTagTableActionSet.CheckDataEquality(otherConfigurationSettingsGroup))
            {
                return;
            }
            // The clear is queued before the base class's actions, so the device table is emptied
            // before anything the base adds runs.
            actionSetList.Add(_clearCanTagTableActionSet);
            if (CanTagTable != null)
            {
                // Puts the table in index order before the base class queues its actions. For
                // example, indices 3, 1, 2 become 1, 2, 3.
                this.CanTagTable = CanTagTable.OrderBy(tag => tag.Index).ToList();
            }
            base.PrepareWriteChanges(actionSetList, featureMap, otherConfigurationSettingsGroup);
            actionSetList.Add(this._verifyCanTagTableActionSet);
        }

        private async Task WriteCanBusSpeedAsync(ICommandProcessor commandProcessor)
        {
            var canBusSpeedCommand = new CanBusSpeedCommand(CanBusSpeed);
            await commandProcessor.SendAndReceiveAnswerAsync<CanBusSpeed>(canBusSpeedCommand);
        }

        private async Task ClearCanTagTable(ICommandProcessor commandProcessor)
        {
            CanNullCommand canCleanCommand = new CanNullCommand();
            await commandProcessor.SendAndReceiveAnswerAsync<CanStorageInformation>(canCleanCommand);
        }

        private async Task ReadCanBusSpeedAsync(ICommandProcessor commandProcessor)
        {
            var btCommand = new CanBusSpeedCommand();
            CanBusSpeed = await commandProcessor.SendAndReceiveAnswerAsync<CanBusSpeed>(btCommand);
        }

        private async Task ReadCanTagTableAsync(ICommandProcessor commandProcessor)
        {
            CanMemoryCommand canMemoryCommand = new CanMemoryCommand();
            // Storage information is read first because its MaxTagCount sizes the read-all
            // request. If it comes back null, CanTagTable keeps its previous value.
            CanStorageInformation = await commandProcessor.SendAndReceiveAnswerAsync<CanStorageInformation>(canMemoryCommand);
            if (CanStorageInformation != null)
            {
                CanReadAllCommand canReadAllCommand = new CanReadAllCommand(CanStorageInformation.MaxTagCount);
                CanTagTable = await commandProcessor.SendAndReceiveAnswerAsync<List<CanTag>>(canReadAllCommand);
            }
        }

        private bool CheckCanBusSpeedEquality(ICanBusSettings otherCanBusSettings)
        {
            return this.CanBusSpeed == otherCanBusSettings.CanBusSpeed;
        }

        private bool CheckCanTagTableEquality(ICanBusSettings otherCanBusSettings)
        {
            // Empty here means null, no tags, or only IsEmpty tags. Both empty means equal,
            // exactly one empty means unequal, and otherwise the tags are compared as sets.
            var isCanTagTableEmpty = this.CheckIsCanTagTableEmpty(this);
            var otherIsCanTagTableEmpty = this.CheckIsCanTagTableEmpty(otherCanBusSettings);
            if (isCanTagTableEmpty && otherIsCanTagTableEmpty)
            {
                return true;
            }
            if (isCanTagTableEmpty ^ otherIsCanTagTableEmpty)
            {
                return false;
            }
            return this.CheckIsCanTagTableEqual(otherCanBusSettings.CanTagTable);
        }

        private bool CheckIsCanTagTableEmpty(ICanBusSettings canBusSettings)
        {
            if (canBusSettings != null && canBusSettings.CanTagTable != null &&
                 canBusSettings.CanTagTable.Count != 0)
            {
                return canBusSettings.CanTagTable.All(tag => tag.IsEmpty);
            }
            return true;
        }

        private bool CheckIsCanTagTableEqual(List<CanTag> otherCanTagTable)
        {
            // Builds the symmetric difference with Except in both directions, which uses the tags'
            // own equality and drops duplicates. For example, A = {t1, t2} and B = {t1, e} with e
            // empty give diff = {t2, e}, and the non-empty t2 makes the result false.
            var diff = this.CanTagTable.Except(otherCanTagTable).Concat(otherCanTagTable.Except(this.CanTagTable)).ToArray();
            if (diff.Length != 0)
            {
                return diff.All(tag => tag.IsEmpty);
            }
            return true;
        }

        public override void PrepareConfigList(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            if (featureMap.HasFeature(FeatureType.CanBusSpeedConfiguration))
            {
                actionSetList.Add(_canBusSpeedActionSet);
            }
            base.PrepareConfigList(actionSetList, featureMap);
        }

        private void PrepareCanBusSpeedCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            CanBusSpeedCommand command = new CanBusSpeedCommand(CanBusSpeed);
            // Adds the command text for the current speed to the exported configuration lines.
            ConfigList.Add(command.CommandData);
        }

        public override void SetExternalCommand(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, string command, IConfiguration otherConfiguration)
        {
            CanBusSpeedCommand canCurrentCommand = new CanBusSpeedCommand(CanBusSpeed);
            // The first token of the current speed command, split on spaces or commas, is the
            // prefix that identifies an external speed command.
            String[] cmdArray = canCurrentCommand.CommandData.Split(new char[] { ' ', ',' });
            // A matching command that differs from the current one is parsed and written to the
            // other configuration's speed. Every command is then still passed to the base class.
            if (command.StartsWith(cmdArray[0])
                    && (!canCurrentCommand.CommandData.Equals(command)))
            {
                otherConfiguration.SensorSettings.CanBusSettings.CanBusSpeed = canCurrentCommand.ProcessExternalCommand(command);
            }
            base.SetExternalCommand(actionSetList, featureMap, command, otherConfiguration);
        }
    }
}
