/*
 * Abstract base for an editable list of phone numbers capped at PhoneMaxCount. Derived classes
 * supply the texts and map the list to and from a configuration through LoadConfigNumbers and
 * SaveConfigNumbers. A ConfigurationLoading message rebuilds the list from the configuration. A
 * ConfigurationSaving message writes back every non-empty number. The add, remove and clear
 * commands change the list and notify the configuration service. The same methods keep
 * IsPhoneNumbersListEmpty and CanAddPhoneNumber consistent with the list count.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

using GalaSoft.MvvmLight.Messaging;

using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.MVVM;

namespace AdmConfigurator.ViewModels.Phones
{
	internal abstract class PhoneSettingsViewModelBase: ViewModelBase
	{
		#region Fields

		private ObservableCollection<PhoneEditViewModel> _phoneNumbers;
		private int _selectedPhoneNumberIndex;
		private bool _isPhoneNumbersListEmpty;
		private bool _canAddPhoneNumber;
		private string _phoneNumberWatermark;

		private ICommand _addPhoneNumberCommand;
		private ICommand _removePhoneNumberCommand;
		private ICommand _clearAllPhoneNumbersCommand;

		private readonly IConfigurationService _configurationService;
		/// <summary>
		/// Exposed to derived classes only; this base class just stores it.
		/// </summary>
		protected readonly IFeatureMap FeatureMap;

		#endregion

		#region Properties

		/// <summary>
		/// Upper bound for the list; CanAddPhoneNumber turns false when the count reaches it.
		/// </summary>
		public abstract int PhoneMaxCount { get; }
		public abstract string GroupHeaderTitle { get; }
		public abstract string GroupHintText { get; }
		public abstract string ListHeaderText { get; }
		public abstract string EmtpyPhoneListMessage { get; }

		public abstract string AddPhoneHint { get; }
		public abstract string RemovePhoneHint { get; }
		public abstract string ClearAllPhonesHint { get; }

		/// <summary>
		/// May return null or an empty list; both leave the phone list empty.
		/// </summary>
		protected abstract List<string> LoadConfigNumbers(IConfiguration configuration);
		protected abstract void SaveConfigNumbers(IConfiguration configuration, List<string> numberList);


		public ObservableCollection<PhoneEditViewModel> PhoneNumbers
		{
			get { return _phoneNumbers; }
			set
			{
				if (Equals(_phoneNumbers, value))
					return;
				_phoneNumbers = value;
				RaisePropertyChanged("PhoneNumbers");
			}
		}

		public int SelectedPhoneNumberIndex
		{
			get { return _selectedPhoneNumberIndex; }
			set
			{
				if (_selectedPhoneNumberIndex == value)
					return;
				_selectedPhoneNumberIndex = value;
				RaisePropertyChanged("SelectedPhoneNumberIndex");
			}
		}

		public bool IsPhoneNumbersListEmpty
		{
			get { return _isPhoneNumbersListEmpty; }
			set
			{
				if (_isPhoneNumbersListEmpty == value)
					return;
				_isPhoneNumbersListEmpty = value;
				RaisePropertyChanged("IsPhoneNumbersListEmpty");
			}
		}

		public bool CanAddPhoneNumber
		{
			get { return _canAddPhoneNumber; }
			set
			{
				if (_canAddPhoneNumber == value)
					return;
				_canAddPhoneNumber = value;
				RaisePropertyChanged("CanAddPhoneNumber");
			}
		}

		public string PhoneNumberWatermark
		{
			get { return _phoneNumberWatermark; }
			set
			{
				if (_phoneNumberWatermark == value)
					return;
				_phoneNumberWatermark = value;
				RaisePropertyChanged("PhoneNumberWatermark");
			}
		}

		public ICommand AddPhoneNumberCommand
		{
			get
			{
				// Created on first access and cached, so bindings always get the same command
				// instance.
				return _addPhoneNumberCommand ?? (_addPhoneNumberCommand = new RelayCommand(
				delegate { AddPhoneNumber(); }));
			}
		}

		public ICommand RemovePhoneNumberCommand
		{
			get
			{
				return _removePhoneNumberCommand ?? (_removePhoneNumberCommand = new RelayCommand(
				delegate { RemovePhoneNumber(); }));
			}
		}

		public ICommand ClearAllPhoneNumbersCommand
		{
			get
			{
				return _clearAllPhoneNumbersCommand ?? (_clearAllPhoneNumbersCommand = new RelayCommand(
				delegate { ClearAllPhoneNumbers(); }));
			}
		}

		#endregion

		#region Constructors

		protected PhoneSettingsViewModelBase(IConfigurationService configurationService, IFeatureMap featureMap)
		{
			_configurationService = configurationService;
			FeatureMap = featureMap;

			PhoneNumbers = new ObservableCollection<PhoneEditViewModel>();

			// The true argument makes MVVM Light also deliver messages for types derived from
			// IConfiguration.
			Messenger.Default.Register<IConfiguration>(this, "ConfigurationLoading", true, OnConfigurationLoading);
			Messenger.Default.Register<IConfiguration>(this, "ConfigurationSaving", true, OnConfigurationSaving);

			IsPhoneNumbersListEmpty = true;
			CanAddPhoneNumber = true;
		}

		#endregion

		#region Private Members

		private void OnConfigurationLoading(IConfiguration configuration)
		{
			// The list is reset before loading, so numbers from an earlier configuration never mix
			// with the new ones.
			PhoneNumbers.Clear();
			IsPhoneNumbersListEmpty = true;
			CanAddPhoneNumber = true;

			List<string> phonesList = LoadConfigNumbers(configuration);
			if (phonesList != null && phonesList.Count > 0)
			{
				foreach (string numbers in phonesList)
				{
					PhoneNumbers.Add(new PhoneEditViewModel(_configurationService, numbers));
				}

				IsPhoneNumbersListEmpty = false;
				// Uses >= so that a configuration holding more numbers than allowed still loads
				// every number. Example: a maximum of 5 with 7 stored numbers shows all 7, and
				// adding is disabled.
				if (phonesList.Count >= PhoneMaxCount)
					CanAddPhoneNumber = false;
			}
		}

		/// <summary>
		/// Blank entries are dropped. For example, "123", "" and "456" save as the two numbers.
		/// Virtual so that derived classes can add to the saving step.
		/// </summary>
		protected virtual void OnConfigurationSaving(IConfiguration configuration)
		{
			List<string> phonesList = PhoneNumbers.Where(vm => !string.IsNullOrEmpty(vm.PhoneNumber)).Select(vm => vm.PhoneNumber).ToList();
			SaveConfigNumbers(configuration, phonesList);
		}

		private void AddPhoneNumber()
		{
			PhoneNumbers.Add(new PhoneEditViewModel(_configurationService, string.Empty));
			// Selects the new blank entry, so it is ready for editing and for the remove command.
			SelectedPhoneNumberIndex = PhoneNumbers.Count - 1;
			_configurationService.NotifyConfigurationParameterChanged();

			// Add is disabled once the count reaches the maximum. Example: a maximum of 3 with 2
			// entries gives 3 after adding, so adding is disabled.
			if (PhoneNumbers.Count == PhoneMaxCount)
				CanAddPhoneNumber = false;
			if (IsPhoneNumbersListEmpty)
				IsPhoneNumbersListEmpty = false;
		}

		private void RemovePhoneNumber()
		{
			// An index outside the list, such as -1 when nothing is selected, makes removal a
			// no-op with no change notification.
			if (SelectedPhoneNumberIndex < 0 || SelectedPhoneNumberIndex >= PhoneNumbers.Count)
				return;
			PhoneNumbers.RemoveAt(SelectedPhoneNumberIndex);
			_configurationService.NotifyConfigurationParameterChanged();

			// Any count below the maximum re-enables adding, including after a loaded list that
			// was over the limit has shrunk.
			if (PhoneNumbers.Count < PhoneMaxCount)
				CanAddPhoneNumber = true;
			if (PhoneNumbers.Count == 0)
				IsPhoneNumbersListEmpty = true;
		}

		private void ClearAllPhoneNumbers()
		{
			PhoneNumbers.Clear();
			// Notifies even when the list was already empty.
			_configurationService.NotifyConfigurationParameterChanged();

			IsPhoneNumbersListEmpty = true;
			CanAddPhoneNumber = true;
		}

		#endregion
	}
}
