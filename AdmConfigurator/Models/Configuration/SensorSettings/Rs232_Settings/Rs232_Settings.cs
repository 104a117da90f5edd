/*
 * Holds the sensor type assigned to one RS232 port and writes it to the device when it changes.
 * Construction sets the type to LLS Omnicom and builds a write-only action set, so there is no
 * read or config-list action here. During write preparation the base runs first, and the set is
 * queued only for devices with separate per-port RS232 configuration.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.Set232;
using AdmConfigurator.Models.Device.Features;

namespace AdmConfigurator.Models.Configuration.SensorSettings.Rs232_Settings
{
    internal class Rs232_Settings : ConfigurationSettingsGroupBase, IRs232_Settings, IIndexedConfigurationSettingsGroup
    {
        #region Sensor type
        private IConfigurationActionSet _rs232SensorTypeActionSet;

        /// <summary>
        /// Exposes the port number as the element index for indexed groups; the parameterless
        /// constructor leaves it at 0.
        /// </summary>
        public int ElementIndex => PortIndex;
        public int PortIndex { get; set; }
        public AdmDevice_Rs232_SensorType SensorType { get; set; }


        public Rs232_Settings()
        {
            SensorType = AdmDevice_Rs232_SensorType.LLS_Omnicom;
            ConstructWriteActions();
        }

        public Rs232_Settings(int portIndex)
        {
            PortIndex = portIndex;
            SensorType = AdmDevice_Rs232_SensorType.LLS_Omnicom;
            ConstructWriteActions();

        }

        private void ConstructWriteActions()
        {
            SettingsGroupName = ConfigurationSettingGroupNames.Rs232SettingGroupName;
			//activations for write
            _rs232SensorTypeActionSet = CreateWriteActionSet(WriteRs232SensorTypeAsync);
        }

   

        public override void PrepareWriteChanges(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, IConfigurationSettingsGroup otherConfigurationSettingsGroup)
        {
            base.PrepareWriteChanges(actionSetList, featureMap, otherConfigurationSettingsGroup);
            if (!featureMap.HasFeature(FeatureType.Rs232SeparatedPortConfiguration))
                return;

            // When the other group is not an IRs232_Settings, including null, the type is always
            // written; otherwise it is written only if it differs, for example LLS_Omnicom against
            // any other type.
            if (otherConfigurationSettingsGroup is IRs232_Settings compareGroup)
            {
                if (SensorType != compareGroup.SensorType)
                    actionSetList.Add(_rs232SensorTypeActionSet);
            }
            else actionSetList.Add(_rs232SensorTypeActionSet);
        }

        private async Task WriteRs232SensorTypeAsync(ICommandProcessor commandProcessor)
        {
            // The port index and type are sent together, and the returned type list is discarded.
            await commandProcessor.SendAndReceiveAnswerAsync<List<AdmDevice_Rs232_SensorType>>(new Set232Command(PortIndex, SensorType));
        }

        #endregion

    }
}
