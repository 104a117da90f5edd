/*
 * Holds the settings of one analog input (averaging filter time and the min/max voltages of its
 * true and false ranges) and turns them into device operations. Each of the four action-set fields
 * is built once in ConstructActionSet. One set reads all five values from the device. The other
 * three each write one setting, render it as a config text line and compare it with another group.
 * The Prepare methods choose which sets go into the caller's list for reading, full configuration
 * or writing only the changes, while SetExternalCommand parses a config text line into another
 * configuration.
 */
namespace AdmConfigurator.Models.Configuration.IoSettings
{
	using AdmConfigurator.Models.Device.Commands.AnalogInputs;
	using AdmConfigurator.Models.Device.Commands.Core;
	using AdmConfigurator.Models.Device.Features;
	using System;
	using System.Collections.Generic;
	using System.Threading.Tasks;

	class AnalogInputSettings : ConfigurationSettingsGroupBase, IAnalogInputSettings, IIndexedConfigurationSettingsGroup
	{
		/// <summary>
		/// Also the bucket size for comparing filter times, since values are compared after integer
		/// division by it.
		/// </summary>
		private const int MinAveragingFilterTimeMilliseconds = 200;
		/// <summary>
		/// Replacement used when a loaded filter time is below the minimum.
		/// </summary>
		private const int DefaultFilterTimeMilliseconds = 1000;
		private int _index;
		private IConfigurationActionSet _readInputInformationActionSet;
		private IConfigurationActionSet _trueVoltageRangeActionSet;
		private IConfigurationActionSet _falseVoltageRangeActionSet;
		private IConfigurationActionSet _averagingFilterTimeActionSet;

		public int Index
		{
			get
			{
				return _index;
			}

			// Recomputes the group name from the new index and copies it to every action set
			// already built. The sets are still null when the index constructor assigns Index
			// before ConstructActionSet runs.
			set
			{
				_index = value;
				this.SettingsGroupName = ConfigurationSettingGroupNames.CreateAnalogInputSettingsGroupName(this.Index);
				if (_readInputInformationActionSet != null)
					_readInputInformationActionSet.SettingsGroupName = this.SettingsGroupName;
				if (_averagingFilterTimeActionSet != null)
					_averagingFilterTimeActionSet.SettingsGroupName = this.SettingsGroupName;
				if (_falseVoltageRangeActionSet != null)
					_falseVoltageRangeActionSet.SettingsGroupName = this.SettingsGroupName;
				if (_trueVoltageRangeActionSet != null)
					_trueVoltageRangeActionSet.SettingsGroupName = this.SettingsGroupName;
			}
		}
		public int AveragingFilterTime { get; set; }
		public int TrueMinVoltage { get; set; }
		public int TrueMaxVoltage { get; set; }
		public int FalseMinVoltage { get; set; }
		public int FalseMaxVoltage { get; set; }
		/// <summary>
		/// Read-only alias of Index.
		/// </summary>
		public int ElementIndex
		{
			get
			{
				return this.Index;
			}
		}

		/// <summary>
		/// Index stays 0 here, so the group name is built for input 0 until Index is assigned.
		/// </summary>
		public AnalogInputSettings()
		{
			this.ConstructActionSet();
		}

		public AnalogInputSettings(int index)
		{
			this.Index = index;
			this.ConstructActionSet();
		}

		public override void InitializeAfterLoadingFromFile(IFeatureMap featureMap, IConfiguration deviceConfiguration)
		{
			// Any time under 200 ms, including 0, is replaced with 1000 ms: 150 becomes 1000,
			// while 200 is kept.
			if (this.AveragingFilterTime < MinAveragingFilterTimeMilliseconds)
			{
				this.AveragingFilterTime = DefaultFilterTimeMilliseconds;
			}
		}

		/// <summary>
		/// Метод для инициализации набора действий для настройки входа типа "дискретный вход"
		/// </summary>
		private void ConstructActionSet()
		{
			this.SettingsGroupName = ConfigurationSettingGroupNames.CreateAnalogInputSettingsGroupName(this.Index);
			// The read set gets no write action, only the reader that fills all five properties
			// from the device.
			_readInputInformationActionSet = this.CreateVerifiableActionSet<IAnalogInputSettings>(null,
				this.ReadAnalogInputInformationAsync);
			// Each writable set pairs a device write, a text line for the external config and the
			// equality check that PrepareWriteChanges relies on.
			_averagingFilterTimeActionSet = this.CreateVerifiableActionSet<IAnalogInputSettings>(
				this.WriteAveragingFilterTimeAsync,
				writeToExternConfigAction: this.PrepareSetInputAveragingFilterTimeCommandAsync,
				checkDataEquality: this.CheckAveragingFilterTimeEquality);

			_falseVoltageRangeActionSet = this.CreateVerifiableActionSet<IAnalogInputSettings>(
				this.WriteFalseVoltageRangeAsync,
				writeToExternConfigAction: this.PrepareSetInputDescreteFalseCommandAsync,
				checkDataEquality: this.CheckFalseVoltageRangeEquality);

			_trueVoltageRangeActionSet = this.CreateVerifiableActionSet<IAnalogInputSettings>(
				this.WriteTrueVoltageRangeAsync,
				writeToExternConfigAction: this.PrepareSetInputDescreteTrueCommandAsync,
				checkDataEquality: this.CheckTrueVoltageRangeEquality);
		}

		public override void PrepareRead(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
		{
			// One information request returns all five values, so reading needs only this set.
			actionSetList.Add(_readInputInformationActionSet);
		}

		public override void PrepareConfigList(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
		{
			// Both voltage ranges are always included, false before true. The filter time is added
			// only when the feature map has the averaging-interval feature, and the base class
			// then adds its own sets.
			actionSetList.Add(_falseVoltageRangeActionSet);
			actionSetList.Add(_trueVoltageRangeActionSet);
			if (featureMap.HasFeature(FeatureType.AnalogInputAveragingInterval))
			{
				actionSetList.Add(_averagingFilterTimeActionSet);
			}
			base.PrepareConfigList(actionSetList, featureMap);
		}


		/// <summary>
		/// Подготовить конфигурационную команду, устанавливающую ложный диапазон напряжений на аналоговом входе.
		/// </summary>
		/// <param name="ConfigList">Список, в который добавляется подготовленная команда.</param>
		private void PrepareSetInputDescreteFalseCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
		{
			// Builds the same command that the device write sends, but keeps only its text; the
			// false flag selects the false range.
			var command = new SetInputDiscreteVoltageRangeCommand(this.Index, false,
				this.FalseMinVoltage, this.FalseMaxVoltage);
			ConfigList.Add(command.CommandData);
		}

		/// <summary>
		/// Подготовить конфигурационную команду, устанавливающую истинный диапазон напряжений на аналоговом входе.
		/// </summary>
		/// <param name="ConfigList">Список, в который добавляется подготовленная команда.</param>
		private void PrepareSetInputDescreteTrueCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
		{
			var command = new SetInputDiscreteVoltageRangeCommand(this.Index, true,
				this.TrueMinVoltage, this.TrueMaxVoltage);
			ConfigList.Add(command.CommandData);
		}

		/// <summary>
		/// Подготовить конфигурационную команду, устанавливающую время усредняющего фильтра на аналоговом входе.
		/// </summary>
		/// <param name="ConfigList">Список, в который добавляется подготовленная команда.</param>
		private void PrepareSetInputAveragingFilterTimeCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
		{
			var command = new SetInputAveragingFilterTimeCommand(this.Index, this.AveragingFilterTime);
			ConfigList.Add(command.CommandData);
		}

		public override void PrepareWriteChanges(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, IConfigurationSettingsGroup otherConfigurationSettingsGroup)
		{
			// A false result from a check means that setting differs from the other group.
			bool diffAveragingFilterTime = !_averagingFilterTimeActionSet.CheckDataEquality(otherConfigurationSettingsGroup);
			bool diffFalseVoltageRange = !_falseVoltageRangeActionSet.CheckDataEquality(otherConfigurationSettingsGroup);
			bool diffTrueVoltageRange = !_trueVoltageRangeActionSet.CheckDataEquality(otherConfigurationSettingsGroup);

			// With no difference, nothing is added, not even the read set.
			if (!diffFalseVoltageRange && !diffTrueVoltageRange && !diffAveragingFilterTime)
				return;

			// When anything differs, the read set is placed ahead of the writes.
			actionSetList.Add(_readInputInformationActionSet);

			// A changed filter time is skipped on devices without the averaging feature; if that
			// was the only change, the list gets just the read set.
			if (featureMap.HasFeature(FeatureType.AnalogInputAveragingInterval))
			{
				if (diffAveragingFilterTime)
					actionSetList.Add(_averagingFilterTimeActionSet);
			}

			if (diffFalseVoltageRange)
				actionSetList.Add(_falseVoltageRangeActionSet);

			if (diffTrueVoltageRange)
				actionSetList.Add(_trueVoltageRangeActionSet);
		}

		private async Task ReadAnalogInputInformationAsync(ICommandProcessor commandProcessor)
		{
			var command = new AnalogInputInformationCommand(this.Index);
			var res = await commandProcessor.SendAndReceiveAnswerAsync<AnalogInputInformation>(command);
			// A null answer leaves all five properties at their previous values.
			if (res != null)
			{
				this.AveragingFilterTime = res.AveragingFilterTime;
				this.TrueMinVoltage = res.TrueMinVoltage;
				this.TrueMaxVoltage = res.TrueMaxVoltage;
				this.FalseMinVoltage = res.FalseMinVoltage;
				this.FalseMaxVoltage = res.FalseMaxVoltage;
			}
		}

		private async Task WriteFalseVoltageRangeAsync(ICommandProcessor commandProcessor)
		{
			var command = new SetInputDiscreteVoltageRangeCommand(this.Index, false,
				this.FalseMinVoltage, this.FalseMaxVoltage);
			var _ = command.CommandData;
			// The answer is stored but not used, so this method does not react to what the device
			// returns.
			var res = await commandProcessor.SendAndReceiveAnswerAsync<Tuple<bool, int, int, int>>(command);
		}

		private async Task WriteTrueVoltageRangeAsync(ICommandProcessor commandProcessor)
		{
			var command = new SetInputDiscreteVoltageRangeCommand(this.Index, true,
				this.TrueMinVoltage, this.TrueMaxVoltage);
			var _ = command.CommandData;
			var res = await commandProcessor.SendAndReceiveAnswerAsync<Tuple<bool, int, int, int>>(command);
		}

		private async Task WriteAveragingFilterTimeAsync(ICommandProcessor commandProcessor)
		{
			var command = new SetInputAveragingFilterTimeCommand(this.Index,
				this.AveragingFilterTime);
			var res = await commandProcessor.SendAndReceiveAnswerAsync<bool>(command);

		}

		/// <summary>
		/// Min and max must both match; either one differing marks the false range as changed.
		/// </summary>
		private bool CheckFalseVoltageRangeEquality(IAnalogInputSettings otherAnalogInputSettings)
		{
			return (
				this.FalseMinVoltage == otherAnalogInputSettings.FalseMinVoltage &&
				this.FalseMaxVoltage == otherAnalogInputSettings.FalseMaxVoltage
				);
		}

		/// <summary>
		/// Min and max must both match; either one differing marks the true range as changed.
		/// </summary>
		private bool CheckTrueVoltageRangeEquality(IAnalogInputSettings otherAnalogInputSettings)
		{
			return (
				this.TrueMinVoltage == otherAnalogInputSettings.TrueMinVoltage &&
				this.TrueMaxVoltage == otherAnalogInputSettings.TrueMaxVoltage
				);
		}

		private bool CheckAveragingFilterTimeEquality(IAnalogInputSettings otherAnalogInputSettings)
		{
			// Integer division by 200 puts times into 200 ms buckets: 1000 and 1199 both give 5
			// and count as equal, while 1199 and 1200 give 5 and 6 and differ.
			var ourValue = this.AveragingFilterTime / MinAveragingFilterTimeMilliseconds;
			var theirValue = otherAnalogInputSettings.AveragingFilterTime / MinAveragingFilterTimeMilliseconds;
			return ourValue == theirValue;
		}

		public override void SetExternalCommand(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, string command, IConfiguration otherConfiguration)
		{
			// Commands built from this group's current values serve as templates for recognising
			// and parsing the incoming line.
			var falseRangeCommand =
								new SetInputDiscreteVoltageRangeCommand(this.Index, false, this.FalseMinVoltage, this.FalseMaxVoltage);
			var trueRangeCommand =
								new SetInputDiscreteVoltageRangeCommand(this.Index, true, this.TrueMinVoltage, this.TrueMaxVoltage);
			var averagingFilterTimeCommand =
								new SetInputAveragingFilterTimeCommand(this.Index, this.AveragingFilterTime);

			// The first token of each command's text, split at spaces and commas, is the prefix
			// matched against the incoming command.
			var inputDiscreteVoltageRangeArray = falseRangeCommand.CommandData.Split(' ', ',');
			var inputDiscreteVoltageRangeTrueArray = trueRangeCommand.CommandData.Split(' ', ',');
			var averagingTimeArray = averagingFilterTimeCommand.CommandData.Split(' ', ',');

			if (command.StartsWith(inputDiscreteVoltageRangeArray[0]))
			{
				// A line identical to what this group would produce itself needs no change.
				if (!Equals(falseRangeCommand.CommandData, command))
				{
					var result = falseRangeCommand.ProcessExternalCommand(command);
					// Values are applied only when Item1 of the result is false. Item2 selects the
					// input in the other configuration and is also written to its Index, and Item3
					// and Item4 become min and max.
					if (!result.Item1)
					{
						otherConfiguration.IoSettings.AnalogInputs[result.Item2].FalseMaxVoltage = result.Item4;
						otherConfiguration.IoSettings.AnalogInputs[result.Item2].FalseMinVoltage = result.Item3;
						otherConfiguration.IoSettings.AnalogInputs[result.Item2].Index = result.Item2;
					}
				}
			}
			else if (command.StartsWith(inputDiscreteVoltageRangeTrueArray[0]))
			{
				if (!Equals(trueRangeCommand.CommandData, command))
				{
					var result = trueRangeCommand.ProcessExternalCommand(command);
					// Here the result is applied only when Item1 is true, with the same mapping of
					// Item2, Item3 and Item4 as the false range.
					if (result.Item1)
					{
						otherConfiguration.IoSettings.AnalogInputs[result.Item2].TrueMaxVoltage = result.Item4;
						otherConfiguration.IoSettings.AnalogInputs[result.Item2].TrueMinVoltage = result.Item3;
						otherConfiguration.IoSettings.AnalogInputs[result.Item2].Index = result.Item2;
					}
				}
			}
			else if (command.StartsWith(averagingTimeArray[0]))
			{
				if (!Equals(averagingFilterTimeCommand.CommandData, command))
				{
					var result = averagingFilterTimeCommand.ProcessExternalCommand(command);
					// The filter time is taken from the raw line, not the parsed result: token 1
					// is the input index and token 2 the time, and int.Parse throws if either is
					// not a number.
					var averagingTimeValues = command.Split(' ', ',');
					otherConfiguration.IoSettings.AnalogInputs[int.Parse(averagingTimeValues[1])].AveragingFilterTime = int.Parse(averagingTimeValues[2]);
				}
			}


			// Runs for every line, whether or not one of the three prefixes matched.
			base.SetExternalCommand(actionSetList, featureMap, command, otherConfiguration);
		}
	}
}
