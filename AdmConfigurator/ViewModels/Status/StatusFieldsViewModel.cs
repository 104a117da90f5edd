/*
 * Drives the status-bar fields for GSM signal level, navigation data and a Google Maps link to the
 * device's position. All input arrives through MVVM Light messenger tokens registered in the
 * constructor. Each device poll is passed to a navigation monitoring child view model, whose
 * satellite counts and coordinate validity decide whether the map link is enabled. For devices
 * that expose the GSM level only through an analog input, the poll handler parses the level and
 * sends it back through the messenger. It then reaches OnGsmSignalUpdated like any direct GSM
 * update. Entering debug mode disables the fields and the map link.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Input;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Device.Commands.Poll;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.MVVM;
using AdmConfigurator.ViewModels.Monitoring;
using GalaSoft.MvvmLight.Messaging;

namespace AdmConfigurator.ViewModels.Status
{
	internal class StatusFieldsViewModel : ViewModelBase
	{
		private INavigationMonitoringBasicViewModel _navigationMonitoringViewModel;
		private GsmSignalLevel _gsmSignalLevel;
		private bool _canShowDeviceOnGoogleMaps;
		private bool _areStatusFieldsEnabled;
		private bool _isGsmSignalPollEnabled;
		private ICommand _openGoogleMapsCommand;
		/// <summary>
		/// Decides whether the GSM level is read from poll data, and which analog input carries it.
		/// </summary>
		private readonly IFeatureMap _featureMap;

		public INavigationMonitoringBasicViewModel NavigationMonitoringViewModel
		{
			get { return _navigationMonitoringViewModel; }
			set
			{
				if (Equals(value, _navigationMonitoringViewModel))
				{
					return;
				}
				_navigationMonitoringViewModel = value;
				RaisePropertyChanged(nameof(NavigationMonitoringViewModel));
			}
		}

		public GsmSignalLevel GsmSignalLevel
		{
			get { return _gsmSignalLevel; }
			set
			{
				if (value == _gsmSignalLevel)
				{
					return;
				}
				_gsmSignalLevel = value;
				RaisePropertyChanged(nameof(GsmSignalLevel));
			}
		}

		public bool CanShowDeviceOnGoogleMaps
		{
			get { return _canShowDeviceOnGoogleMaps; }
			set
			{
				if (value == _canShowDeviceOnGoogleMaps)
				{
					return;
				}
				_canShowDeviceOnGoogleMaps = value;
				RaisePropertyChanged(nameof(CanShowDeviceOnGoogleMaps));
			}
		}

		public bool AreStatusFieldsEnabled
		{
			get { return _areStatusFieldsEnabled; }
			set
			{
				if (_areStatusFieldsEnabled == value)
				{
					return;
				}
				_areStatusFieldsEnabled = value;
				RaisePropertyChanged("AreStatusFieldsEnabled");
			}
		}

		public bool IsGsmSignalPollEnabled
		{
			get { return _isGsmSignalPollEnabled; }
			set
			{
				if (value == _isGsmSignalPollEnabled)
				{
					return;
				}
				_isGsmSignalPollEnabled = value;
				RaisePropertyChanged("IsGsmSignalPollEnabled");
			}
		}

		public ICommand OpenGoogleMapsCommand
		{
			get { return _openGoogleMapsCommand ?? (_openGoogleMapsCommand = new RelayCommand(delegate { OpenGoogleMaps(); })); }
		}

		public StatusFieldsViewModel(IFeatureMap featureMap)
		{
			AreStatusFieldsEnabled = true;
			CanShowDeviceOnGoogleMaps = false;

			// The child is created before any messenger registration, so OnDevicePolled always
			// finds it in place.
			NavigationMonitoringViewModel = new NavigationMonitoringBasicViewModel();
			_featureMap = featureMap;

			// The true argument also delivers messages whose runtime type derives from or
			// implements IPollData.
			Messenger.Default.Register<IPollData>(this, "DevicePolled", true, OnDevicePolled);
			Messenger.Default.Register<byte>(this, "GsmSignalLevelUpdated", OnGsmSignalUpdated);
			Messenger.Default.Register<bool>(this, "DebugModeStateSwitched", OnDebugModeSwitched);
			Messenger.Default.Register<object>(this, "DeviceIsPreparedForWork", delegate { OnDeviceIsPrepared(); });
			Messenger.Default.Register<bool>(this, "GsmSignalPollSettingChanged", OnGsmSianlPollSettingsChanged);
			Messenger.Default.Register<DeviceIdentificationData>(this, "DeviceIdentificationUpdated", OnDeviceIdentificationUpdated);

			GsmSignalLevel = GsmSignalLevel.None;
		}
		
		public override void CleanUp()
		{
			base.CleanUp();

			if (NavigationMonitoringViewModel != null)
			{
				NavigationMonitoringViewModel.CleanUp();
			}
		}

		private void OnDeviceIdentificationUpdated(DeviceIdentificationData deviceIdentification)
		{
			// A newly identified device shows no signal until its first GSM update arrives.
			GsmSignalLevel = GsmSignalLevel.None;
		}

		private void OnDeviceIsPrepared()
		{
			AreStatusFieldsEnabled = true;
		}

		private void OnDebugModeSwitched(bool isDebugModeEnabled)
		{
			// Leaving debug mode or receiving DeviceIsPreparedForWork enables the fields again.
			// The map link comes back on the next poll that has satellites and valid coordinates.
			AreStatusFieldsEnabled = !isDebugModeEnabled;
			CanShowDeviceOnGoogleMaps = false;
		}

		private void OnGsmSignalUpdated(byte gsmSignalLevel)
		{
			// Maps a percentage from 0 to 100 onto six levels; for example, 45 falls in 40–59 and
			// gives Medium. Values above 100 match no branch and keep the current level.
			if (gsmSignalLevel == 0)
			{
				GsmSignalLevel = GsmSignalLevel.None;
			}
			else if (gsmSignalLevel > 0 && gsmSignalLevel < 20)
			{
				GsmSignalLevel = GsmSignalLevel.VeryLow;
			}
			else if (gsmSignalLevel >= 20 && gsmSignalLevel < 40)
			{
				GsmSignalLevel = GsmSignalLevel.Low;
			}
			else if (gsmSignalLevel >= 40 && gsmSignalLevel < 60)
			{
				GsmSignalLevel = GsmSignalLevel.Medium;
			}
			else if (gsmSignalLevel >= 60 && gsmSignalLevel < 80)
			{
				GsmSignalLevel = GsmSignalLevel.High;
			}
			else if (gsmSignalLevel >= 80 && gsmSignalLevel <= 100)
			{
				GsmSignalLevel = GsmSignalLevel.VeryHigh;
			}
		}

		private void OnDevicePolled(IPollData pollData)
		{
			if (pollData == null)
			{
				return;
			}

			byte gsmSignalLevelPercent;
			// The level is parsed here only when the device can display it but lacks the separate
			// GSM update feature. Sending it on "GsmSignalLevelUpdated" routes it through
			// OnGsmSignalUpdated like any other source.
			if (_featureMap.HasFeature(FeatureType.GsmSignalLevelDisplay) &&
				!_featureMap.HasFeature(FeatureType.GsmSignalLevelUpdate) &&
				ParseGsmSignalLevelFromAnalogInputs(pollData.AnalogInputStates, out gsmSignalLevelPercent))
			{
				Messenger.Default.Send(gsmSignalLevelPercent, "GsmSignalLevelUpdated");
			}

			NavigationMonitoringViewModel.ProcessPollData(pollData);

			// The map link needs at least one GPS or GLONASS satellite plus valid coordinates, and
			// it is checked again on every poll.
			var satellitesExist = NavigationMonitoringViewModel.GpsSatellitesCount > 0 ||
				NavigationMonitoringViewModel.GlonassSatellitesCount > 0;

			CanShowDeviceOnGoogleMaps = satellitesExist && NavigationMonitoringViewModel.CoordinatesAreValid;
		}

		private void OnGsmSianlPollSettingsChanged(bool isGsmSignalPollEnabled)
		{
			IsGsmSignalPollEnabled = isGsmSignalPollEnabled;
		}

		private void OpenGoogleMaps()
		{
			const string googleMapsUrl = @"https://maps.google.com/maps?q=&t=m&z=13";
			
			// Invariant culture keeps a dot as the decimal separator, so the comma placed between
			// latitude and longitude stays unambiguous.
			var latitude = NavigationMonitoringViewModel.Latitude.ToString(CultureInfo.InvariantCulture).Replace(',', '.');
            var longitude = NavigationMonitoringViewModel.Longitude.ToString(CultureInfo.InvariantCulture).Replace(',', '.');
			var coordiantesStr = latitude + "," + longitude;

			// The insertion point is the index of "?q=" plus 3, just after "q=". Latitude 55.75
			// and longitude 37.62 become q=55.75,37.62, followed by the existing t and z
			// parameters.
			Process.Start(new ProcessStartInfo(googleMapsUrl.Insert(googleMapsUrl.IndexOf("?q=", StringComparison.Ordinal) + 3, coordiantesStr)) { UseShellExecute = true });
		}

		private bool ParseGsmSignalLevelFromAnalogInputs(InputState[] pollDataAnalogInputStates, out byte gsmSignalLevelPercent)
		{
			gsmSignalLevelPercent = 0;

			// Returns false, with the output left at 0, when there are no analog inputs, when the
			// configured index is negative or past the end of the array, or when that input is
			// null.
			if (pollDataAnalogInputStates == null ||
				_featureMap.GsmSignalPollDataAinIndex < 0 ||
				pollDataAnalogInputStates.Length <= _featureMap.GsmSignalPollDataAinIndex ||
				pollDataAnalogInputStates[_featureMap.GsmSignalPollDataAinIndex] == null)
			{
				return false;
			}

			// The input's voltage value is cast straight to a byte and used as the percentage.
			gsmSignalLevelPercent = (byte) pollDataAnalogInputStates[_featureMap.GsmSignalPollDataAinIndex].Voltage;
			return true;
		}
	}
}
