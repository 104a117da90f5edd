/*
 * Tracks how many 1-Wire temperature sensors the device reports as configured, with one action set
 * to read that count and one to clear every configured sensor. On read, the count query is always
 * queued. On write, the clear is queued only when this group's count is 0 and differs from the
 * other group's count, so clearing is the only change written. Both the read and the clear store
 * the device's numeric reply as the new count.
 */
using System;
using System.Collections.Generic;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands;
using Peldevio.Localization.Properties;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device.Commands.OneWire;
using AdmConfigurator.Models.Device.Features;

namespace AdmConfigurator.Models.Configuration.SensorSettings.OneWire
{
    internal class OwTempSensorConfiguration : ConfigurationSettingsGroupBase, IOwTempSensorConfiguration
    {
        private IConfigurationActionSet _startAutoconfActionSet;
        private IConfigurationActionSet _clearAllSensorsActionSet;
        private IConfigurationActionSet _readConfiguredSensorsCountActionSet;
        
        /// <summary>
        /// This is set from device replies and compared with another group's count to decide
        /// whether a clear is needed.
        /// </summary>
        public Int32 OwTempSensorsConfiguredCount { get; set; }

        public OwTempSensorConfiguration()
            : base()
        {
            this.ConstructWriteActions();
            this.SettingsGroupName = Resources.Configuration_SettingsGroup_OneWire_CommonSettingsName;
        }

        private void ConstructWriteActions()
        {
            // The read and clear action sets are built with read-only and write-only factories,
            // each with its own localized group name.
            this._readConfiguredSensorsCountActionSet = this.CreateReadActionSet(ReadConfiguredSensorsCountAsync);
            this._readConfiguredSensorsCountActionSet.SettingsGroupName = Resources.Configuration_SettingsGroup_OneWire_ReadConfiguredSensorsCount;

            this._clearAllSensorsActionSet = this.CreateWriteActionSet(ClearAllConfiguredSensorsAsync);
            this._clearAllSensorsActionSet.SettingsGroupName = Resources.Configuration_SettingsGroup_OneWire_DeleteAllSensors;
        }

        private async Task StartAutoconfigAsync(ICommandProcessor commandProcessor)
        {
            // OwconfigCommand appears in three forms in this file: no argument for the count read,
            // false for the clear, and true here. The reply here is awaited but discarded.
            var command = new OwconfigCommand(true);
             await commandProcessor.SendAndReceiveAnswerAsync<Int32>(command);
        }

      

        private async Task ReadConfiguredSensorsCountAsync(ICommandProcessor commandProcessor)
        {
            var readTempSensorConfiguredCommand = new OwconfigCommand();
            var configuredSensorCount = await commandProcessor
                .SendAndReceiveAnswerAsync<Int32>(readTempSensorConfiguredCommand);
            this.OwTempSensorsConfiguredCount = configuredSensorCount;
        }

        private async Task ClearAllConfiguredSensorsAsync(ICommandProcessor commandProcessor)
        {
            var clearSensorConfigCommand = new OwconfigCommand(false);
            var clearedSensorCount = await commandProcessor
                .SendAndReceiveAnswerAsync<Int32>(clearSensorConfigCommand);
            // After a clear, the stored count takes the device's reply, so later comparisons use
            // the number the device reported.
            this.OwTempSensorsConfiguredCount = clearedSensorCount;
        }


        /// <summary>
        /// Only the configured counts are compared, and this is the sole test used when preparing
        /// writes.
        /// </summary>
        protected Boolean CheckOwSensorsCountEquality(IOwTempSensorConfiguration other)
        {
            return this.OwTempSensorsConfiguredCount == other.OwTempSensorsConfiguredCount;
        }

        public override void PrepareRead(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            actionSetList.Add(this._readConfiguredSensorsCountActionSet);
            base.PrepareRead(actionSetList, featureMap);
        }

        public override void PrepareWriteChanges(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, IConfigurationSettingsGroup otherConfigurationSettingsGroup)
        {
            var other = otherConfigurationSettingsGroup as IOwTempSensorConfiguration;
            // For example, if this count is 0 and the other is 3, the clear is queued; if this is
            // 2 and the other is 3, nothing is queued.
            if(this.CheckOwSensorsCountEquality(other)==false && this.OwTempSensorsConfiguredCount == 0)
            {
                actionSetList.Add(this._clearAllSensorsActionSet);
            }

            base.PrepareWriteChanges(actionSetList, featureMap, otherConfigurationSettingsGroup);
        }

        
    }
}
