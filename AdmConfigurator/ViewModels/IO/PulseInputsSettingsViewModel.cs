/*
 * Keeps the modes of the two pulse inputs, Din0 and Din1, in step with configuration load and
 * save, and offers per input the modes the device supports. Each setter enforces pairing rules by
 * assigning the other input, whose setter can react in turn, so one choice can change both
 * selections. The loaded or saved modes are cached. They are resent on the
 * UpdatePulseModeMeasureUnits token whenever the configuration has been read from or written to
 * the device.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.IoSettings;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Features;
using GalaSoft.MvvmLight.Messaging;

namespace AdmConfigurator.ViewModels.IO
{
	/// <summary>
	/// Модель представления настроек импульсных входов для представления.
	/// </summary>
	internal class PulseInputsSettingsViewModel : ViewModelBase
	{
		#region Свойства

		private ObservableCollection<PulseInputMode> _din0AvailablePulseModes;
		public ObservableCollection<PulseInputMode> Din0AvailablePulseModes
		{
			get { return _din0AvailablePulseModes; }
			set
			{
				if (Equals(value, _din0AvailablePulseModes))
				{
					return;
				}

				_din0AvailablePulseModes = value;
				RaisePropertyChanged("Din0AvailablePulseModes");
			}
		}

		private ObservableCollection<PulseInputMode> _din1AvailablePulseModes;
		public ObservableCollection<PulseInputMode> Din1AvailablePulseModes
		{
			get { return _din1AvailablePulseModes; }
			set
			{
				if (Equals(value, _din1AvailablePulseModes))
				{
					return;
				}

				_din1AvailablePulseModes = value;
				RaisePropertyChanged("Din1AvailablePulseModes");
			}
		}

		private PulseInputMode _selectedDin0Mode;
		/// <summary>
		/// Режим Din0 выбранный пользователем.
		/// </summary>
		[NotifyConfigurationChanged]
		public PulseInputMode SelectedDin0Mode
		{
			get { return _selectedDin0Mode; }
			// There is no equality check, so every assignment notifies and reapplies the rules.
			// With disable mode supported, disabling Din0 also disables a differential flow meter
			// on Din1. Otherwise, any Din0 mode but flow meter turns a differential flow meter on
			// Din1 into frequency meter. Phased on Din0 forces phased on Din1, and leaving phased
			// turns a phased Din1 into frequency meter.
			set
			{
				_selectedDin0Mode = value;
				RaisePropertyChanged("SelectedDin0Mode");

				if (_featureMap.HasFeature(FeatureType.DigitalInputsDisableMode))
				{
					if (_selectedDin0Mode == PulseInputMode.Disabled)
					{
						if (SelectedDin1Mode == PulseInputMode.DifferentialFlowMeter)
						{
							SelectedDin1Mode = PulseInputMode.Disabled;
						}

						return;
					}
				}

				if (_selectedDin0Mode != PulseInputMode.FlowMeter)
				{
					if (SelectedDin1Mode == PulseInputMode.DifferentialFlowMeter)
					{
						SelectedDin1Mode = PulseInputMode.FrequencyMeter;
						return;
					}
				}

				if (_selectedDin0Mode == PulseInputMode.Phased)
				{
					if (SelectedDin1Mode != PulseInputMode.Phased)
					{
						SelectedDin1Mode = PulseInputMode.Phased;
						return;
					}
				}

				if (_selectedDin0Mode != PulseInputMode.Phased)
				{
					if (SelectedDin1Mode == PulseInputMode.Phased)
					{
						SelectedDin1Mode = PulseInputMode.FrequencyMeter;
					}
				}
			}
		}

		private PulseInputMode _selectedDin1Mode;
		/// <summary>
		/// Режим Din1 выбранный пользователем.
		/// </summary>
		[NotifyConfigurationChanged]
		public PulseInputMode SelectedDin1Mode
		{
			get { return _selectedDin1Mode; }
			// These rules mirror the Din0 setter, and a differential flow meter on Din1 forces
			// flow meter on Din0. Trace: choosing phased on Din1 while Din0 is frequency meter
			// sets Din0 to phased. Din0's setter then finds Din1 already phased and stops, leaving
			// both phased.
			set
			{
				_selectedDin1Mode = value;
				RaisePropertyChanged("SelectedDin1Mode");

				if (_featureMap.HasFeature(FeatureType.DigitalInputsDisableMode))
				{
					if (_selectedDin1Mode == PulseInputMode.Disabled)
					{
						if (SelectedDin0Mode == PulseInputMode.DifferentialFlowMeter)
						{
							SelectedDin0Mode = PulseInputMode.Disabled;
						}

						return;
					}
				}

				if (_selectedDin1Mode == PulseInputMode.DifferentialFlowMeter)
				{
					SelectedDin0Mode = PulseInputMode.FlowMeter;
					return;
				}

				if (_selectedDin1Mode == PulseInputMode.Phased)
				{
					if (SelectedDin0Mode != PulseInputMode.Phased)
					{
						SelectedDin0Mode = PulseInputMode.Phased;
						return;
					}
				}

				if (_selectedDin1Mode != PulseInputMode.Phased)
				{
					if (SelectedDin0Mode == PulseInputMode.Phased)
					{
						SelectedDin0Mode = PulseInputMode.FrequencyMeter;
					}
				}
			}
		}
		#endregion

		#region Управление состоянием

		private readonly IFeatureMap _featureMap;

		private List<PulseInputMode> _pulseInputModes;

		public PulseInputsSettingsViewModel(IConfigurationService configurationService, IFeatureMap featureMap)
			: base(configurationService)
		{
			// The feature map must be set before the first mode assignment because both setters
			// query it.
			_featureMap = featureMap;
			SelectedDin0Mode = PulseInputMode.FrequencyMeter;
			SelectedDin1Mode = PulseInputMode.FrequencyMeter;

			Messenger.Default.Register<IConfiguration>(this, "ConfigurationLoading", true, OnConfigurationLoading);
			Messenger.Default.Register<IConfiguration>(this, "ConfigurationSaving", true, OnConfigurationSaving);
			// Completion of both a read from the device and a write to it resends the cached
			// modes; the payloads are ignored.
			Messenger.Default.Register<object>(this, "ConfigurationHadReadFromDevice", true, o => UpdatePulseModeMeasureUnits());
			Messenger.Default.Register<Tuple<IConfiguration, ConfigurationDiff>>(this, "ConfigurationIsWrittenToDevice", true, configuration => UpdatePulseModeMeasureUnits());
		}

		private void OnConfigurationLoading(IConfiguration configuration)
		{
			IIoSettings ioSettings = GetIoSettings(configuration);
			if (ioSettings == null)
			{
				return;
			}

			// The list is cached before the count check, so it is kept even when the check fails.
			// In that case the selections stay as they were.
			_pulseInputModes = ioSettings.PulseInputModes;
			if (_pulseInputModes == null || _pulseInputModes.Count != _featureMap.PulseInputsCount)
			{
				return;
			}

			// Differential flow meter is offered for Din1 only.
			Din0AvailablePulseModes = new ObservableCollection<PulseInputMode>
			{
				PulseInputMode.FrequencyMeter,
				PulseInputMode.FlowMeter,
				PulseInputMode.InstantFlowMeter,
                PulseInputMode.Discrete,
				PulseInputMode.Phased
			};

			Din1AvailablePulseModes = new ObservableCollection<PulseInputMode>
			{
				PulseInputMode.FrequencyMeter,
				PulseInputMode.FlowMeter,
				PulseInputMode.InstantFlowMeter,
				PulseInputMode.DifferentialFlowMeter,
				PulseInputMode.Discrete,
				PulseInputMode.Phased
			};

			if (_featureMap.HasFeature(FeatureType.DigitalInputsDisableMode))
			{
                Din0AvailablePulseModes.Add(PulseInputMode.Disabled);
                Din1AvailablePulseModes.Add(PulseInputMode.Disabled);

                // Both selections are first reset to disabled; the loaded modes assigned at the
                // end replace them.
                SelectedDin0Mode = PulseInputMode.Disabled;
                SelectedDin1Mode = PulseInputMode.Disabled;
			}

			if (_featureMap.HasFeature(FeatureType.DigitalInputsPhasedAndInstantFlowMeterModeNotSupported))
			{
				Din1AvailablePulseModes.Remove(PulseInputMode.Phased);
				Din0AvailablePulseModes.Remove(PulseInputMode.Phased);
				Din1AvailablePulseModes.Remove(PulseInputMode.InstantFlowMeter);
				Din0AvailablePulseModes.Remove(PulseInputMode.InstantFlowMeter);
			}

			// Din0 is assigned before Din1 and each setter applies the pairing rules, so the
			// result can differ from the stored list. For example, stored frequency meter and
			// differential flow meter end as flow meter and differential flow meter.
			SelectedDin0Mode = _pulseInputModes[0];
			SelectedDin1Mode = _pulseInputModes[1];
		}

		private void UpdatePulseModeMeasureUnits()
		{
			if (_pulseInputModes != null)
			{
				// Nothing is sent before a configuration has been loaded or saved.
				Messenger.Default.Send(_pulseInputModes, "UpdatePulseModeMeasureUnits");
			}
		}

		private void OnConfigurationSaving(IConfiguration configuration)
		{
			IIoSettings ioSettings = GetIoSettings(configuration);
			if (ioSettings == null)
			{
				return;
			}

			// A new list of exactly two modes, in input order, replaces both the cache and the
			// list in the configuration.
			_pulseInputModes = new List<PulseInputMode>
			{
				SelectedDin0Mode,
				SelectedDin1Mode
			};
			ioSettings.PulseInputModes = _pulseInputModes;
		}

		private IIoSettings GetIoSettings(IConfiguration configuration)
		{
			if (configuration == null)
			{
				return null;
			}

			return configuration.IoSettings;
		}

		#endregion
	}
}
