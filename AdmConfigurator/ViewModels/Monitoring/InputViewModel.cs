/*
 * Holds the measured voltage of one input and derives a discrete on/off value from a threshold
 * window read from the configuration. Four messenger tokens share one flag.
 * ConfigurationLoadingFromFile sets it, and DeviceIdentificationUpdated and ConfigurationSaving
 * clear it. While the flag is set, ConfigurationLoading does not replace the stored minimum and
 * maximum. So thresholds from a loaded file are not taken until the device is identified again or
 * a save happens. The discrete value is recomputed only when UpdateDiscreteValueUsingThreshold is
 * called, usually after AnalogVoltageValue has been updated.
 */
using GalaSoft.MvvmLight.Messaging;

using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.IoSettings;
using AdmConfigurator.Models.Device.Commands;

namespace AdmConfigurator.ViewModels.Monitoring
{
	internal class InputViewModel: ViewModelBase
	{
		#region Fields

		private int _index;
		private uint _analogVoltageValue;
		private bool _discreteVoltageValue;
		private bool _needDiscreteValue;
		private string _measureUnits;

		/// <summary>
		/// Inclusive threshold window that comes from the analog input settings. The values persist
		/// until a later ConfigurationLoading finds settings for this index.
		/// </summary>
		private int _trueMinVoltage;
		private int _trueMaxVoltage;

		/// <summary>
		/// Set while a file is loading, so that configuration's thresholds are ignored.
		/// </summary>
		private bool _isConfigurationLoadingFromFile;

		#endregion

		#region Properties

		public int Index
		{
			get { return _index; }
			set
			{
				if (value == _index)
					return;
				_index = value;
				RaisePropertyChanged("Index");
			}
		}
		public uint AnalogVoltageValue
		{
			get { return _analogVoltageValue; }
			set
			{
				if (_analogVoltageValue == value)
					return;
				_analogVoltageValue = value;
				RaisePropertyChanged("AnalogVoltageValue");
			}
		}
		public bool DiscreteVoltageValue
		{
			get { return _discreteVoltageValue; }
			set
			{
				if (_discreteVoltageValue == value)
					return;
				_discreteVoltageValue = value;
				RaisePropertyChanged("DiscreteVoltageValue");
			}
		}
		public bool NeedDiscreteValue
		{
			get { return _needDiscreteValue; }
			set
			{
				if (value == _needDiscreteValue)
					return;
				_needDiscreteValue = value;
				RaisePropertyChanged("NeedDiscreteValue");
			}
		}
		public string MeasureUnits
		{
			get { return _measureUnits; }
			set
			{
				if (value == _measureUnits)
					return;
				_measureUnits = value;
				RaisePropertyChanged("MeasureUnits");
			}
		}

		#endregion

		#region Constructors

		public InputViewModel(int index)
		{
			// Assigned to the field directly, so no Index change is raised during construction.
			_index = index;

			MeasureUnits = string.Empty;

			NeedDiscreteValue = true;

			Messenger.Default.Register<DeviceIdentificationData>(this, "DeviceIdentificationUpdated",
				o =>
				{
					OnDeviceIdentificationUpdated();
				}
			);

			// The true argument makes MVVM Light also deliver messages whose runtime type derives
			// from IConfiguration.
			Messenger.Default.Register<IConfiguration>(this, "ConfigurationLoading", true,
				o =>
				{
					OnConfigurationLoading(o);
				}
			);

			Messenger.Default.Register<IConfiguration>(this, "ConfigurationSaving", true,
				o =>
				{
					OnConfigurationSaving();
				}
			);

			Messenger.Default.Register<IConfiguration>(this, "ConfigurationLoadingFromFile", true,
				o =>
				{
					OnConfigurationLoadingFromFile();
				}
			);
		}

		#endregion

		#region Private Members

		private void OnDeviceIdentificationUpdated()
		{
			_isConfigurationLoadingFromFile = false;
		}

		private void OnConfigurationLoadingFromFile()
		{
			_isConfigurationLoadingFromFile = true;
		}

		private void OnConfigurationLoading(IConfiguration configuration)
		{
			// Returns early, so the thresholds from the last device configuration stay in effect.
			if (_isConfigurationLoadingFromFile)
				return;

			IAnalogInputSettings inputSettings = GetAnalogInputSettings(configuration, Index);
			// When no settings match this index, the previous thresholds are kept instead of being
			// reset.
			if (inputSettings == null)
				return;

			_trueMinVoltage = inputSettings.TrueMinVoltage;
			_trueMaxVoltage = inputSettings.TrueMaxVoltage;
		}

		private void OnConfigurationSaving()
		{
			_isConfigurationLoadingFromFile = false;
		}

		/// <summary>
		/// Returns null at the first missing level: no configuration, no IoSettings, no
		/// AnalogInputs, or an index at or beyond Count. For example, with 2 inputs, index 2 gives
		/// null.
		/// </summary>
		private static IAnalogInputSettings GetAnalogInputSettings(IConfiguration configuration, int index)
		{
			if (configuration == null)
				return null;

			IIoSettings ioSettings = configuration.IoSettings;
			if (ioSettings == null)
				return null;

			var analogInputs = ioSettings.AnalogInputs;
			if (analogInputs == null)
				return null;

			if (index >= analogInputs.Count)
				return null;

			return analogInputs[index];
		}

		/// <summary>
		/// Called from outside after AnalogVoltageValue changes; only DiscreteVoltageValue is
		/// updated.
		/// </summary>
		public void UpdateDiscreteValueUsingThreshold()
		{
			if (_trueMaxVoltage == 0 && _trueMaxVoltage == 0) // Начальные значения признак "порог не определен"
			{
				DiscreteVoltageValue = false;
				return;
			}
			// The window is inclusive at both ends. The uint and int operands are compared as
			// long, so no value wraps. Example: min 1000, max 5000, value 5000 gives true; value
			// 5001 gives false.
			DiscreteVoltageValue = (AnalogVoltageValue >= _trueMinVoltage && AnalogVoltageValue <= _trueMaxVoltage);
		}

		#endregion
	}
}
