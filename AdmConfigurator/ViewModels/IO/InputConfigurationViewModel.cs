/*
 * Chooses which kind of input port, analog or pulse, the input page shows, and owns the child view
 * models for each kind. The selection starts as analog and is revised whenever device
 * identification is announced on the messenger. The handler reads the shared feature map, records
 * whether both kinds exist and, when only one does, forces the selection to it. When both exist,
 * the current selection is kept for the user to change.
 */
using System.Windows.Controls;
using System.Windows.Threading;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.MVVM;
using AdmConfigurator.ViewModels.IO.AnalogInputs;
using AdmConfigurator.ViewModels.Sensors;

namespace AdmConfigurator.ViewModels.IO
{
	internal class InputConfigurationViewModel : ViewModelBase, IPortViewModel
	{
		private IoPortType _selectedIoPortType;
		private PulseInputsSettingsViewModel _pulseInputsSettingsViewModel;
		private AnalogInputConfigurationViewModel _analogInputConfigurationViewModel;
		private bool _supportsMultipleInputTypes;
		private readonly IFeatureMap _featureMap;


		/// <summary>
		/// Fixed value that identifies this view model as the input port among IPortViewModel
		/// implementations.
		/// </summary>
		public PortType PortType
		{
			get
			{
				return PortType.Input;
			}
		}


		public IoPortType SelectedIoPortType
		{
			get { return _selectedIoPortType; }
			set
			{
				if (value == _selectedIoPortType)
					return;

				_selectedIoPortType = value;
				RaisePropertyChanged("SelectedIoPortType");
			}
		}


		public PulseInputsSettingsViewModel PulseInputsSettingsViewModel
		{
			get { return _pulseInputsSettingsViewModel; }
			set
			{
				if (Equals(value, _pulseInputsSettingsViewModel))
					return;

				_pulseInputsSettingsViewModel = value;
				RaisePropertyChanged("PulseInputsSettingsViewModel");
			}
		}

		public AnalogInputConfigurationViewModel AnalogInputConfigurationViewModel
		{
			get { return _analogInputConfigurationViewModel; }
			set
			{
				if (Equals(value, _analogInputConfigurationViewModel))
				{
					return;
				}

				_analogInputConfigurationViewModel = value;
				RaisePropertyChanged("AnalogInputConfigurationViewModel");
			}
		}
		
		public bool SupportsMultipleInputTypes
		{
			get { return _supportsMultipleInputTypes; }
			set
			{
				if (value == _supportsMultipleInputTypes)
					return;

				_supportsMultipleInputTypes = value;
				RaisePropertyChanged("SupportsMultipleInputTypes");
			}
		}


		public InputConfigurationViewModel(IConfigurationService configurationService, IFeatureMap featureMap)
		{
			_featureMap = featureMap;

			PulseInputsSettingsViewModel = new PulseInputsSettingsViewModel(configurationService, featureMap);
			AnalogInputConfigurationViewModel = new AnalogInputConfigurationViewModel(configurationService, featureMap);

			SelectedIoPortType = IoPortType.AnalogInput;
			GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<DeviceIdentificationData>(this, MessageTriggers.DeviceIdentificationUpdated, true, OnDeviceIdentificationUpdated);
		}


		private void OnDeviceIdentificationUpdated(DeviceIdentificationData deviceIdentification)
		{
			if (deviceIdentification == null)
				return;

			// Only the feature map is consulted; the message's contents are used just for the null
			// check.
			bool supportsAnalogInputs = _featureMap.AnalogInputsCount > 0;
			bool supportsPulseInputs = _featureMap.HasFeature(FeatureType.PulseInputs);
			SupportsMultipleInputTypes = supportsAnalogInputs & supportsPulseInputs;
			// Example: no analog inputs plus the pulse feature selects PulseInput, while neither
			// kind leaves the previous selection unchanged.
			if (!SupportsMultipleInputTypes)
			{
				if (supportsAnalogInputs)
				{
					SelectedIoPortType = IoPortType.AnalogInput;
					return;
				}

				if (supportsPulseInputs)
					SelectedIoPortType = IoPortType.PulseInput;
			}
		}
	}
}
