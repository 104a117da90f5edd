/*
 * Keeps the low battery SMS flag and voltage threshold in step with the configuration's low
 * battery event settings through two messenger handlers. One copies values in when a configuration
 * is loading, and the other copies them back when it is saving. Both handlers reach the settings
 * through GetLowBatteryEventSettings, so a configuration that lacks event settings or a low
 * battery section is silently skipped.
 */
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.EventSettings;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.MVVM;
using GalaSoft.MvvmLight.Messaging;

namespace AdmConfigurator.ViewModels.Events
{
	internal class EventLowBatterySettingsViewModel : ViewModelBase
	{
		private bool _isSmsSendingEnabled;
		private ushort _batteryVoltageThreshold;


		[NotifyConfigurationChanged]
		public bool IsSmsSendingEnabled
		{
			get { return _isSmsSendingEnabled; }
			set
			{
				if (value == _isSmsSendingEnabled)
					return;

				_isSmsSendingEnabled = value;
				RaisePropertyChanged("IsSmsSendingEnabled");
			}
		}

		[NotifyConfigurationChanged]
		public ushort BatteryVoltageThreshold
		{
			get { return _batteryVoltageThreshold; }
			set
			{
				if (value == _batteryVoltageThreshold)
					return;

				_batteryVoltageThreshold = value;
				RaisePropertyChanged("BatteryVoltageThreshold");
			}
		}


		/// <summary>
		/// Registers on the loading and saving tokens with derived message types accepted, so any
		/// IConfiguration implementation reaches the handlers.
		/// </summary>
		public EventLowBatterySettingsViewModel(IConfigurationService configurationService)
			: base(configurationService)
		{
			Messenger.Default.Register<IConfiguration>(this, MessageTriggers.ConfigurationLoading, true, OnConfigurationLoading);
			Messenger.Default.Register<IConfiguration>(this, MessageTriggers.ConfigurationSaving, true, OnConfigurationSaving);
		}


		private void OnConfigurationLoading(IConfiguration configuration)
		{
			if (configuration == null)
				return;

			var lowBatteryEventSettings = GetLowBatteryEventSettings(configuration);
			if (lowBatteryEventSettings == null)
				return;

			// Меняем порядок инициализации, чтобы обработчик событий смены значения у BatteryVoltageThreshold отработал
			// только один раз
			BatteryVoltageThreshold = 0;
			IsSmsSendingEnabled = lowBatteryEventSettings.IsSmsSendingEnabled;
			// Because of the reset to 0 above, a nonzero loaded threshold always raises a change
			// here even if it equals the previous value; a loaded 0 raises none.
			BatteryVoltageThreshold = lowBatteryEventSettings.VoltageThreshold;
		}

		private void OnConfigurationSaving(IConfiguration configuration)
		{
			var lowBatteryEventSettings = GetLowBatteryEventSettings(configuration);
			if (lowBatteryEventSettings == null)
				return;

			lowBatteryEventSettings.IsSmsSendingEnabled = IsSmsSendingEnabled;
			lowBatteryEventSettings.VoltageThreshold = BatteryVoltageThreshold;
		}

		private ILowBatteryEventSettings GetLowBatteryEventSettings(IConfiguration configuration)
		{
			// A null configuration or null event settings yields null rather than throwing.
			var eventSettings = configuration?.EventSettings;
			return eventSettings?.LowBatteryEventSettings;
		}
	}
}
