/*
 * Rebuilds the list of output view models each time a configuration is loaded. It creates one per
 * output the device supports and gives each its index and the stored state for that index. The
 * list is left untouched when the device reports no outputs or the loaded configuration carries no
 * output states.
 */
using System.Collections.ObjectModel;
using System.Linq;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.IoSettings;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.MVVM.Dialogs;
using GalaSoft.MvvmLight.Messaging;

namespace AdmConfigurator.ViewModels.IO.Outputs
{
	/// <summary>
	/// Модель представления данных для конфигурации выходов.
	/// </summary>
	internal class OutputsConfigurationViewModel : ViewModelBase
	{
		public OutputsConfigurationViewModel(IDeviceService deviceService, IConfigurationService configurationService, IFeatureMap featureMap, IMetroDialogManager metroDialogManager)
			: base(configurationService)
		{
			_featureMap = featureMap;
			_metroDialogManager = metroDialogManager;
			_deviceService = deviceService;

			Outputs = new ObservableCollection<OutputViewModel>();

			Messenger.Default.Register<IConfiguration>(this, "ConfigurationLoading", true, OnConfigurationLoading);
		}

		private ObservableCollection<OutputViewModel> _outputs;
		private readonly IFeatureMap _featureMap;
		private readonly IDeviceService _deviceService;
		private readonly IMetroDialogManager _metroDialogManager;

		public ObservableCollection<OutputViewModel> Outputs
		{
			get
			{
				return _outputs;
			}
			set
			{
				if (Equals(value, _outputs))
				{
					return;
				}

				_outputs = value;
				RaisePropertyChanged("Outputs");
			}
		}

		private void OnConfigurationLoading(IConfiguration configuration)
		{
			if (_featureMap.OutputsCount <= 0)
			{
				return;
			}

			var outputsStates = configuration?.IoSettings?.OutputsStates;
			if (outputsStates == null)
			{
				return;
			}

			// The list is cleared only after both checks pass, so a load without output data keeps
			// the previous outputs.
			Outputs.Clear();
			for (int outputIndex = 0; outputIndex < _featureMap.OutputsCount; outputIndex++)
			{
				// The count is the smaller of the device output count and the number of stored
				// states. For example, 4 outputs with 2 stored states yield two view models.
				if (outputIndex >= outputsStates.Count)
				{
					break;
				}

				OutputViewModel outputViewModel = new OutputViewModel(_deviceService, ConfigurationService, _metroDialogManager, outputIndex, outputsStates[outputIndex]);
				Outputs.Add(outputViewModel);
			}
		}
	}
}
