/*
 * Holds one output-mode setting per reader slot, where the number of slots comes from the feature
 * map. PrepareRead rebuilds the slot list and then calls the base preparation. It then queues a
 * verifiable action set, but only when the device has the output-mode feature and at least one
 * slot exists. That set reads the modes with a command and compares them with another
 * configuration using the nested comparer. PrepareWriteChanges hands the same set to
 * AddActionSetIfHasChanges along with the other group.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.Adm20;
using AdmConfigurator.Models.Device.Features;


namespace AdmConfigurator.Models.Configuration.SensorSettings.Adm20
{
	internal class Adm20Configuration : ConfigurationSettingsGroupBase, IAdm20Configuration
	{
		private readonly IConfigurationActionSet _adm20OutputVerifyActionSet;
		private readonly Adm20ReaderOutputEqualityComparer _outputEqualityComparer;

		public List<IAdm20Settings> Adm20Readers { get; set; }

		/// <summary>
		/// A null list counts as empty. Setting false does nothing, and setting true clears the
		/// existing list but leaves a null list null.
		/// </summary>
		public bool IsAdm20ReadersEmpty
		{
			get => Adm20Readers == null || Adm20Readers.Count == 0;
			set
			{
				if (value) 
				{ 
					Adm20Readers?.Clear();
				}
			}
		}

		public Adm20Configuration()
		{
			Adm20Readers = new List<IAdm20Settings>();

			SettingsGroupName = ConfigurationSettingGroupNames.Adm20ReaderListSettingsGroupName;
			// The action set joins the reader method with the comparison method. It is built once
			// here and reused by every later PrepareRead and PrepareWriteChanges call.
			_adm20OutputVerifyActionSet = CreateVerifiableActionSet<IAdm20Configuration>(
				readAction: ReadAdm20ReaderOutputListAsync,
				checkDataEquality: CheckAdm20ReaderOutputListEquality);
			_outputEqualityComparer = new Adm20ReaderOutputEqualityComparer();
		}

		public override void PrepareRead(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
		{
			// This must run before the slot count is checked, because both that check and the
			// length check in the read method depend on the rebuilt list.
			InitializeAdm20ReadersList(featureMap);

			base.PrepareRead(actionSetList, featureMap);
			if (featureMap.HasFeature(FeatureType.Adm20OutputMode) && Adm20Readers.Count > 0)
			{
				actionSetList.Add(_adm20OutputVerifyActionSet);
			}
		}

		public override void PrepareWriteChanges(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, IConfigurationSettingsGroup otherConfigurationSettingsGroup)
		{
			base.PrepareWriteChanges(actionSetList, featureMap, otherConfigurationSettingsGroup);
			AddActionSetIfHasChanges(_adm20OutputVerifyActionSet, actionSetList, otherConfigurationSettingsGroup);
		}

		private void InitializeAdm20ReadersList(IFeatureMap featureMap)
		{
			// Clearing discards modes read earlier. For example, an Adm20ReaderMaxCount of 3 gives
			// fresh readers indexed 0, 1 and 2.
			Adm20Readers.Clear();
			for (var i = 0; i < featureMap.Adm20ReaderMaxCount; i++)
			{
				Adm20Readers.Add(new Adm20Settings(i));
			}
		}

		private async Task ReadAdm20ReaderOutputListAsync(ICommandProcessor commandProcessor)
		{
			var command = new Adm20OutModeCommand();
			var adm20OutModeList = await commandProcessor.SendAndReceiveAnswerAsync(command);
			if (adm20OutModeList != null)
			{
				// A null reply leaves every mode unchanged. A reply of the wrong length throws
				// before any assignment, so the readers are never partly updated. Element i of the
				// reply goes to reader i.
				if (adm20OutModeList.Count != Adm20Readers.Count)
				{
					throw new InvalidOperationException("Невозможно выполнить команду ADM20OUTMODE: количество выходов не совпадает с количеством считывателей");
				}

				for (var i = 0; i < adm20OutModeList.Count; i++)
				{
					Adm20Readers[i].OutputMode = adm20OutModeList[i];
				}
			}
		}

		/// <summary>
		/// The comparison depends on order: lists of different lengths, or lists that differ at any
		/// position, compare unequal, and a null list on the other side yields false.
		/// </summary>
		private bool CheckAdm20ReaderOutputListEquality(IAdm20Configuration otherAdm20Configuration) 
			=> otherAdm20Configuration.Adm20Readers != null ? otherAdm20Configuration.Adm20Readers.SequenceEqual(Adm20Readers, _outputEqualityComparer) : false;

		internal class Adm20ReaderOutputEqualityComparer : IEqualityComparer<IAdm20Settings> 
		{
			/// <summary>
			/// Readers match on OutputMode alone. The same reference matches, and a single null
			/// side does not.
			/// </summary>
			public bool Equals(IAdm20Settings x, IAdm20Settings y)
			{
				if (object.ReferenceEquals(x, y)) return true;
				if (x == null || y == null) return false;
				return x.OutputMode == y.OutputMode;
			}

			public int GetHashCode(IAdm20Settings obj)
			{
				return obj.GetHashCode();
			}
		};
	}
}
