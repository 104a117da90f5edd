/*
 * Tracks Bluetooth addresses for two lists of sensor slots, ADM sensors and fuel sensors, with
 * slot counts taken from the feature map. PrepareRead rebuilds the lists and queues read action
 * sets. The ADM read is always queued, while the fuel read is queued only when the fuel feature is
 * present and the united fuel sensor feature is absent. Each read sends a command and copies the
 * address from every reply pair onto the slot whose Index equals the pair's first item.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.BluetoothPeriphery.BleSensorAdm3x;
using AdmConfigurator.Models.Configuration.SensorSettings.BLE.ADM31;
using AdmConfigurator.Models.Device.Bluetooth.BLE;

namespace AdmConfigurator.Models.Configuration.SensorSettings.BLE
{
	internal class BleSensorConfiguration : ConfigurationSettingsGroupBase, IBleSensorConfiguration
	{
		private readonly IConfigurationActionSet _readBleAdmSensorConfigActionSet;
		private readonly IConfigurationActionSet _readBleFuelSensorConfigActionSet;

		public List<IBleSensorSettings> AdmSensors { get; set; }

		[FeatureRequirement(FeatureType.BleFuelSensor)]
		public List<IBleSensorSettings> FuelSensors { get; set; }

		/// <summary>
		/// A null list counts as empty. Setting true clears the existing list, and setting false
		/// does nothing.
		/// </summary>
		public bool IsAdmSensorsEmpty
		{
			get => AdmSensors == null || AdmSensors.Count == 0;
			set
			{
				if (value)
				{
					AdmSensors?.Clear();
				}
			}
		}


		[FeatureRequirement(FeatureType.BleFuelSensor)]
		public bool IsFuelSensorsEmpty
		{
			get => FuelSensors == null || FuelSensors.Count == 0;
			set
			{
				if (value) 
				{ 
					FuelSensors?.Clear();
				}
			}
		}

		public BleSensorConfiguration()
		{
			AdmSensors = new List<IBleSensorSettings>();
			// The fuel list is created even when the device lacks the fuel feature, so the getters
			// and Clear calls find a list rather than null after construction.
			FuelSensors = new List<IBleSensorSettings>();
			SettingsGroupName = ConfigurationSettingGroupNames.BleSensorConfigurationGroupName;

			_readBleAdmSensorConfigActionSet = CreateReadActionSet(ReadBleAdmSensorConfigAsync);
			_readBleFuelSensorConfigActionSet = CreateReadActionSet(ReadBleFuelSensorConfigAsync);
		}

		public override void PrepareRead(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
		{
			InitializeBleSensorConfiguration(featureMap);

			actionSetList.Add(_readBleAdmSensorConfigActionSet);

			// Suppose both BleFuelSensor and FuelUnitedSensor are present. The fuel list is still
			// built below, but it is not read, so its addresses keep their initial values.
			if (featureMap.HasFeature(FeatureType.BleFuelSensor) && !featureMap.HasFeature(FeatureType.FuelUnitedSensor))
			{
				actionSetList.Add(_readBleFuelSensorConfigActionSet);
			}
		}

		private void InitializeBleSensorConfiguration(IFeatureMap featureMap)
		{
			AdmSensors.Clear();
			for (var i = 0; i < featureMap.BleAdmSensorCount; i++)
			{
				AdmSensors.Add(new BleSensorSettings(i, BleSensorType.ADM));
			}

			// Without the fuel feature the fuel list is not cleared, so it keeps any entries from
			// an earlier PrepareRead.
			if (featureMap.HasFeature(FeatureType.BleFuelSensor))
			{
				FuelSensors.Clear();
				for (var i = 0; i < featureMap.BleFuelSensorCount; i++)
				{
					FuelSensors.Add(new BleSensorSettings(i, BleSensorType.Fuel));
				}
			}
		}


		private async Task ReadBleAdmSensorConfigAsync(ICommandProcessor commandProcessor)
		{
			var command = new BleSensorCommand(true);
			var bleAdmSensorSettingsList = await commandProcessor.SendAndReceiveAnswerAsync(command);
			if (bleAdmSensorSettingsList != null)
			{
				foreach (var bleAdmSensorSettings in bleAdmSensorSettingsList)
				{
					// Pairs are matched by Index, not by position. A pair whose index has no slot
					// is skipped; for example, index 5 with a BleAdmSensorCount of 4 changes
					// nothing. If indexes repeat, the last pair wins.
					var sensorSettings = AdmSensors.FirstOrDefault(settings => settings.Index == bleAdmSensorSettings.Item1);
					if (sensorSettings != null)
					{
						sensorSettings.Address = bleAdmSensorSettings.Item2;
					}
				}
			}
		}

		private async Task ReadBleFuelSensorConfigAsync(ICommandProcessor commandProcessor)
		{
			var command = new BleFuelCommand(true);
			var bleFuelSettingsList = await commandProcessor.SendAndReceiveAnswerAsync(command);
			if (bleFuelSettingsList != null)
			{
				foreach (var bleFuelSensor in bleFuelSettingsList)
				{
					// Fuel replies follow the same index matching: unknown indexes are ignored,
					// and later duplicates overwrite earlier ones.
					var sensorSettings = FuelSensors.FirstOrDefault(settings => settings.Index == bleFuelSensor.Item1);
					if (sensorSettings != null)
					{
						sensorSettings.Address = bleFuelSensor.Item2;
					}
				}
			}
		}
	}
}
