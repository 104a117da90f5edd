/*
 * Groups the event settings screen into three child view models for alarm phone, low battery and
 * SOS button events. They are built once in the constructor from the shared configuration service
 * and feature map. This class holds no configuration logic itself; each child registers its own
 * handlers and exchanges values with the configuration. The three properties raise change
 * notifications only when a different instance is assigned, so a view bound to them picks up the
 * children created in the constructor.
 */
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device.Features;

namespace AdmConfigurator.ViewModels.Events
{
	internal class EventConfigurationViewModel : ViewModelBase
	{
		private EventAlarmPhoneSettingsViewModel _eventAlarmPhoneSettingsViewModel;
		private EventLowBatterySettingsViewModel _eventLowBatterySettingsViewModel;
		private EventSosButtonSettingsViewModel _eventSosButtonSettingsViewModel;


		public EventAlarmPhoneSettingsViewModel EventAlarmPhoneSettingsViewModel
		{
			get { return _eventAlarmPhoneSettingsViewModel; }
			set
			{
				if (Equals(value, _eventAlarmPhoneSettingsViewModel))
					return;

				_eventAlarmPhoneSettingsViewModel = value;
				RaisePropertyChanged("EventAlarmPhoneSettingsViewModel");
			}
		}

		public EventLowBatterySettingsViewModel EventLowBatterySettingsViewModel
		{
			get { return _eventLowBatterySettingsViewModel; }
			set
			{
				if (Equals(value, _eventLowBatterySettingsViewModel))
					return;

				_eventLowBatterySettingsViewModel = value;
				RaisePropertyChanged("EventLowBatterySettingsViewModel");
			}
		}

		public EventSosButtonSettingsViewModel EventSosButtonSettingsViewModel
		{
			get { return _eventSosButtonSettingsViewModel; }
			set
			{
				if (Equals(value, _eventSosButtonSettingsViewModel))
					return;

				_eventSosButtonSettingsViewModel = value;
				RaisePropertyChanged("EventSosButtonSettingsViewModel");
			}
		}


		/// <summary>
		/// Uses the parameterless base constructor, unlike its children; the low battery child is
		/// the only one built without the feature map.
		/// </summary>
		public EventConfigurationViewModel(IConfigurationService configurationService, IFeatureMap featureMap)
		{
			EventAlarmPhoneSettingsViewModel = new EventAlarmPhoneSettingsViewModel(configurationService, featureMap);
			EventLowBatterySettingsViewModel = new EventLowBatterySettingsViewModel(configurationService);
			EventSosButtonSettingsViewModel = new EventSosButtonSettingsViewModel(configurationService, featureMap);
		}
	}
}
