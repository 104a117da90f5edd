/*
 * Tracks the address settings of the FuelUnited sensors and reads them from the device.
 * PrepareRead first rebuilds the sensor list from the feature map and then queues the read action
 * set made in the constructor. When that set runs, ReadFuelUnitedAsync sends one address command
 * and writes each answer into the sensor with the matching index. PrepareRead must run before the
 * set executes, or the list stays empty and every answer is dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.Fuel;
using AdmConfigurator.Models.Device.Features;

namespace AdmConfigurator.Models.Configuration.SensorSettings.FuelUnited
{
    internal class FuelUnitedConfiguration : ConfigurationSettingsGroupBase, IFuelUnitedConfiguration
    {
        private readonly IConfigurationActionSet _readFuelUnitedConfigActionSet;

        public List<IFuelUnitedSensorSettings> FuelUnitedSensors { get; set; }

        public bool IsFuelUnitedSensorsEmpty
        {
            get
            {
                return (FuelUnitedSensors == null || FuelUnitedSensors.Count == 0);
            }
            set
            {
                // Assigning true clears the list, while assigning false changes nothing.
                if (value)
                {
                    FuelUnitedSensors?.Clear();
                }
            }
        }

        public FuelUnitedConfiguration()
        {
            FuelUnitedSensors = new List<IFuelUnitedSensorSettings>();
            SettingsGroupName = ConfigurationSettingGroupNames.FuelUnitedConfigurationGroupName;
            // The action set is built once here, and the same instance is added on every
            // PrepareRead call.
            _readFuelUnitedConfigActionSet = CreateReadActionSet(ReadFuelUnitedAsync);
        }

        public override void PrepareRead(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            InitializeFuelUnitedSensorConfiguration(featureMap);
            actionSetList.Add(_readFuelUnitedConfigActionSet);
        }

        private void InitializeFuelUnitedSensorConfiguration(IFeatureMap featureMap)
        {
            // Clearing first keeps repeated PrepareRead calls from stacking duplicates; a count of
            // 3 yields sensors with indices 0, 1 and 2.
            FuelUnitedSensors.Clear();
            for (int i = 0; i < featureMap.FuelUnitedSensorCount; i++)
            {
                FuelUnitedSensors.Add(new FuelUnitedSensorSettings(i, AddressType.None));
            }
        }

        /// <summary>
        /// Reads all Addresses for FuelUnited sensors from device
        /// </summary>
        public async Task ReadFuelUnitedAsync(ICommandProcessor commandProcessor)
        {
            // Full Fuel United address read (all sensors of all confgurations)
            var readCommand = new FuelUnitedAddressCommand();
            var fuelUnitedAddressResults = await commandProcessor.SendAndReceiveAnswerAsync(readCommand);

            // Overwrite the loaded configuration settings
            foreach (var answerAddressTuple in fuelUnitedAddressResults)
            {
                // An answer whose Item1 matches no sensor index finds null and is skipped.
                FuelUnitedSensors.Find(
                    (settings => settings.Index == answerAddressTuple.Item1))?.SetAddress(answerAddressTuple.Item2,
                        answerAddressTuple.Item3);
            }
        }
    }
}
