/*
 * Mirrors the SOS button polarity and on/off state between the configuration and the view.
 * Polarity is always copied both ways. The enable state is read from and written to the
 * configuration only when the feature map reports SosButtonDisable. Otherwise the button is shown
 * as enabled and the configuration's value is left untouched on save.
 */
using AdmConfigurator.Models;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.MVVM;
using GalaSoft.MvvmLight.Messaging;

namespace AdmConfigurator.ViewModels.Events
{
	internal class EventSosButtonSettingsViewModel : ViewModelBase
	{
		private SosButtonPolarity _selectedSosButtonPolarity;
		private bool _sosButtonEnableState;
		private readonly IFeatureMap _featureMap;


		/// <summary>
		/// Выбранная полярность тревожной кнопки.
		/// </summary>
		[NotifyConfigurationChanged]
		public SosButtonPolarity SelectedSosButtonPolarity
		{
			get { return _selectedSosButtonPolarity; }
			set
			{
				if (_selectedSosButtonPolarity == value)
					return;

				_selectedSosButtonPolarity = value;
				RaisePropertyChanged("SelectedSosButtonPolarity");
			}
		}


		/// <summary>
		/// Состояние кнопки (включена/выключена).
		/// </summary>
		[NotifyConfigurationChanged]
		public bool SosButtonEnableState
		{
			get { return _sosButtonEnableState; }
			set
			{
				if (value == _sosButtonEnableState)
					return;

				_sosButtonEnableState = value;
				RaisePropertyChanged("SosButtonEnableState");
			}
		}


		public EventSosButtonSettingsViewModel(IConfigurationService configurationService, IFeatureMap featureMap)
			: base(configurationService)
		{
			_featureMap = featureMap;

			// Enabled is the default until a configuration loads, matching the value that devices
			// without the disable feature are forced to.
			SosButtonEnableState = true;
			Messenger.Default.Register<IConfiguration>(this, MessageTriggers.ConfigurationLoading, true, OnConfigurationLoading);
			Messenger.Default.Register<IConfiguration>(this, MessageTriggers.ConfigurationSaving, true, OnConfigurationSaving);
		}


		private void OnConfigurationLoading(IConfiguration configuration)
		{
			if (configuration == null)
				return;

			SelectedSosButtonPolarity = configuration.SosButtonPolarity;
			// Without the feature, true is forced so that a value kept from an earlier load cannot
			// leave the button shown as disabled.
			if (_featureMap.HasFeature(FeatureType.SosButtonDisable))
				SosButtonEnableState = configuration.SosButtonEnableState;
			else
				SosButtonEnableState = true;
		}

		private void OnConfigurationSaving(IConfiguration configuration)
		{
			if (configuration == null)
				return;

			configuration.SosButtonPolarity = SelectedSosButtonPolarity;
			// Skipping the write keeps whatever enable state the configuration already held.
			if (_featureMap.HasFeature(FeatureType.SosButtonDisable))
				configuration.SosButtonEnableState = SosButtonEnableState;
		}
	}
}
