/*
 * Periodically polls the connected device on the UI dispatcher and broadcasts each kind of result
 * through the MVVM Light messenger. Configuration messages recompute per-sensor flags from the
 * feature map and the sensor settings. Each timer tick runs PollDevice through
 * ExecutePollTaskAsync, which publishes whatever data arrived and counts consecutive polls that
 * returned nothing. When that count reaches the threshold chosen in Init, the tick stops polling,
 * reports that the device is not responding and, for Bluetooth devices, requests a disconnect.
 * Init should run before Start so that the interval and the threshold match the device type and
 * connection mode.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using AdmConfigurator.Models;
using AdmConfigurator.Models.Authorization;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.SensorSettings;
using AdmConfigurator.Models.Configuration.SensorSettings.BLE.ADM31;
using AdmConfigurator.Models.Configuration.SensorSettings.FuelUnited;
using AdmConfigurator.Models.Configuration.SensorSettings.OneWire;
using AdmConfigurator.Models.Configuration.SensorSettings.Rs485_Settings;
using AdmConfigurator.Models.Configuration.SensorSettings.Adm20V2;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Bluetooth.BLE;
using AdmConfigurator.Models.Device.Bluetooth.OneWire;
using AdmConfigurator.Models.Device.Commands.ADM20V2;
using AdmConfigurator.Models.Device.Commands.BluetoothPeriphery.BleSensorAdm3x;
using static AdmConfigurator.Models.Device.Commands.GsmSignalLevelCommand;
using AdmConfigurator.Models.Device.Commands.Modbus;
using AdmConfigurator.Models.Device.Commands.OneWire;
using AdmConfigurator.Models.Device.Commands.Poll;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.ViewModels.Timers;
using GalaSoft.MvvmLight.Messaging;
using NLog;

namespace AdmConfigurator.ViewModels
{
	internal class UIUpdateTimer : IUserInterfaceTimer
	{
		private const int LongPollingTimeout = 3000;
		private const int ShortPollingTimeout = 1000;
		private const int LongPollingErrorCountThreshold = 3;
		private const int ShortPollingErrorCountThreshold = 6;
		private const int RemotePollingErrorCountThreshold = 1;
		private const int MaxModbusSensorsCount = 5;
		private readonly IDeviceService _deviceService;
		private readonly IFeatureMap _featureMap;
		private readonly Logger _errorLogger = LogManager.GetLogger("ErrorLogger");
		private readonly DispatcherTimer _devicePollTimer;
		private readonly IBlePeripheryController _blePeripheryController;
		private readonly IOwPeripheryController _owPeripheryController;
		private bool _isAuthorized;
		/// <summary>
		/// These flags are written by the configuration handlers and read by PollDevice on every
		/// tick; each one gates one optional request in the poll sequence.
		/// </summary>
		private volatile bool _supportsGsmSignalLevelUpdate;
		private volatile bool _supportsBleAdmSensorUpdate;
		private volatile bool _supportsOneWireSensorUpdate;
		private volatile bool _supportsAdm20Update;
		private volatile bool _supportsModbusUpdate;
		private volatile bool _supportsBleFuelSensorUpdate;
		private volatile bool _supportsFuelUnitedSensorUpdate;
		/// <summary>
		/// Also serves as an in-progress marker: it is non-null only while a poll started by
		/// ExecutePollTaskAsync is running.
		/// </summary>
		private CancellationTokenSource _pollTaskCancellationTokenSource;
		/// <summary>
		/// Number of consecutive polls that produced no data at all; it is compared against
		/// _pollErrorCountThreshold on each tick.
		/// </summary>
		private int _pollErrorCount;
		private int _pollErrorCountThreshold;
		private bool _isGsmSignalPollEnabled;
		private bool _supportGsmStatePoll;
		private bool _isDebugModeEnabled;
		/// <summary>
		/// Stays 0 until a RemoteDeviceAutoPollIntervalSettingsChanged message arrives; Init
		/// applies it as the interval for remote configuration.
		/// </summary>
		private uint _userRemoteDevicePollTimeoutMs;
		private bool _userIsRemoteDeviceAutoPollEnabled;

		public UIUpdateTimer(IDeviceService deviceService)
		{
			_deviceService = deviceService;
			_featureMap = _deviceService.GetFeatureMap();
			_isAuthorized = false;
			_devicePollTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(LongPollingTimeout) };
			_devicePollTimer.Tick += DevicePollTimerTick;
			_pollErrorCount = 0;
			_supportsGsmSignalLevelUpdate = false;
			_supportsBleAdmSensorUpdate = false;
			_supportsOneWireSensorUpdate = false;
			_supportsAdm20Update = false;
			_supportsModbusUpdate = false;
			_supportsBleFuelSensorUpdate = false;
			_supportsFuelUnitedSensorUpdate = false;
			_pollErrorCountThreshold = LongPollingErrorCountThreshold;
			_isGsmSignalPollEnabled = true;
			_blePeripheryController = _deviceService.GetBlePeripheryController();
			_owPeripheryController = _deviceService.GetOwPeripheryController();
			// The true argument also delivers messages whose type derives from the interface, so
			// any implementation of the authorization message reaches the handler.
			Messenger.Default.Register<IAuthorizationStatusChangedMessage>(this, "AuthorizationStatusChanged", true, OnAuthorizationStatusChanged);
			Messenger.Default.Register<bool>(this, "DebugModeStateSwitched", OnDebugModeStateSwitched);
			Messenger.Default.Register<bool>(this, "GsmSignalPollSettingChanged", OnGsmSianlPollSettingsChanged);
			// Three different tokens route to the same handler, so every configuration update
			// recomputes all of the sensor flags together.
			Messenger.Default.Register<IConfiguration>(this, "ConfigurationReadAndLoaded",
				true, OnDeviceConfigurationChanged);
			Messenger.Default.Register<IConfiguration>(this, "BleSensorConfigurationUpdated", 
				true, OnDeviceConfigurationChanged);			
			Messenger.Default.Register<IConfiguration>(this, "OwSensorsConfigurationUpdated", 
				true, OnDeviceConfigurationChanged);
			Messenger.Default.Register<bool>(this, "RemoteDeviceAutoPollEnabledSettingChanged", 
				OnRemoteDeviceAutoPollEnabledSettingChanged);
			Messenger.Default.Register<uint>(this, "RemoteDeviceAutoPollIntervalSettingsChanged", 
				OnRemoteDeviceAutoPollIntervalSettingsChanged);
		}

		private void OnOwSensorDeviceConfigurationChanged(ISensorSettings sensorSettings)
		{
			var owTempSensorSettings = sensorSettings?.OwTempSensorConfiguration;
			_supportsOneWireSensorUpdate = _featureMap.HasFeature(FeatureType.OneWire);
			// If the feature is present but there are no one-wire settings, the flag stays true;
			// with settings present, it also requires at least one configured sensor.
			if (_supportsOneWireSensorUpdate && owTempSensorSettings != null)
			{
				_supportsOneWireSensorUpdate = (owTempSensorSettings.OwTempSensorsConfiguredCount > 0);	
			}			
		}

		private void OnAdm20SensorDeviceConfigurationChanged(ISensorSettings sensorSettings)
		{			
			var rs485Settings = sensorSettings?.Rs485_Settings;
			// Unlike the other handlers, a missing settings branch returns early and leaves the
			// previous ADM20 flag unchanged.
			if (rs485Settings == null)
			{
				return;
			}
			var adm20V2Configuration = rs485Settings.Adm20V2Configuration;
			if (adm20V2Configuration == null)
			{
				return;
			}

			_supportsAdm20Update = _featureMap.HasFeature(FeatureType.Adm20V2) &&
			                       _featureMap.HasFeature(FeatureType.Adm20Info);
			if (_supportsAdm20Update)
			{
				// Requires both features, and is enabled only when the reader address differs from
				// 255.
				_supportsAdm20Update = (adm20V2Configuration.Adm20V2Reader.Address != 255);
			}			
		}	

		private void OnModbusSensorDeviceConfigurationChanged(ISensorSettings sensorSettings)
		{
			// Depends only on the feature map; the sensor settings are not consulted.
			_supportsModbusUpdate = _featureMap.HasFeature(FeatureType.ModbusConfigure);
		}

		private void OnDeviceConfigurationChanged(IConfiguration configuration)
		{
			var sensorSettings = configuration.SensorSettings;
			OnBleSensorDeviceConfigurationChanged(sensorSettings);
			OnOwSensorDeviceConfigurationChanged(sensorSettings);
			OnAdm20SensorDeviceConfigurationChanged(sensorSettings);
			OnModbusSensorDeviceConfigurationChanged(sensorSettings);
		}

		private void OnBleSensorDeviceConfigurationChanged(ISensorSettings sensorSettings)
		{
			var bleSensorSettings = sensorSettings?.BleSensorConfiguration;
			_supportsBleAdmSensorUpdate = _featureMap.HasFeature(FeatureType.BleSensor);
			if (_supportsBleAdmSensorUpdate)
			{
				var admSensors = bleSensorSettings?.AdmSensors;
				if (admSensors != null)
				{
					// A null list leaves the flag at the feature value, an empty list turns it
					// off, and one entry with a non-blank address is enough to keep it on.
					_supportsBleAdmSensorUpdate = admSensors.Any(settings => !string.IsNullOrWhiteSpace(settings.Address));	
				}
			}
			
			_supportsBleFuelSensorUpdate = _featureMap.HasFeature(FeatureType.BleFuelSensor);
			if (_supportsBleFuelSensorUpdate)
			{
				var fuelSensors = bleSensorSettings?.FuelSensors;
				if (fuelSensors != null)
				{
					_supportsBleFuelSensorUpdate = fuelSensors.Any(settings => !string.IsNullOrWhiteSpace(settings.Address));
				}
			}

			_supportsFuelUnitedSensorUpdate = _featureMap.HasFeature(FeatureType.FuelUnitedSensor);
			if(_supportsFuelUnitedSensorUpdate)
			{
				var fuelUnitedSensors = sensorSettings?.FuelUnitedConfiguration?.FuelUnitedSensors;
				if (fuelUnitedSensors != null)
				{
					// Only sensors addressed over BLE with a non-blank BLE address count here;
					// entries using other address types are ignored.
					_supportsFuelUnitedSensorUpdate = fuelUnitedSensors
						.Any(settings => (settings.AddressType == AddressType.BLE) && !string.IsNullOrWhiteSpace(settings.BleAddress));
				}
			}
		}

		private async void OnRemoteDeviceAutoPollEnabledSettingChanged(bool isRemoteDeviceAutoPollEnabled)
		{
			_userIsRemoteDeviceAutoPollEnabled = isRemoteDeviceAutoPollEnabled;
			if (_deviceService.IsRemoteConfiguration)
			{
				// Applies only in remote configuration. Enabling runs one poll immediately so data
				// appears without waiting a full interval, and then starts the timer.
				if (_userIsRemoteDeviceAutoPollEnabled)
				{
					await ExecutePollTaskAsync();
					Start();
				}
				else
				{
					Stop();
				}
			}			
		}

		private void OnRemoteDeviceAutoPollIntervalSettingsChanged(uint intervalSec)
		{
			// Converts seconds to milliseconds, e.g. 30 becomes 30000 ms.
			_userRemoteDevicePollTimeoutMs = intervalSec * 1000;
			_devicePollTimer.Interval = TimeSpan.FromMilliseconds(_userRemoteDevicePollTimeoutMs);
			// The interval is stored even when auto-poll is inactive, so it takes effect on the
			// next Start; an active timer is restarted so the new interval applies at once.
			if (!_deviceService.IsRemoteConfiguration || !_userIsRemoteDeviceAutoPollEnabled)
			{
				return;
			}
			Stop();
			Start();
		}

		public void Init()
		{
			_supportsGsmSignalLevelUpdate = _featureMap.HasFeature(FeatureType.GsmSignalLevelUpdate);
			_supportGsmStatePoll = _featureMap.HasFeature(FeatureType.GsmStateMonitoring);
			if (_deviceService.IsRemoteConfiguration)
			{
				_devicePollTimer.Interval = TimeSpan.FromMilliseconds(_userRemoteDevicePollTimeoutMs);
				// Remote devices give up after a single empty poll.
				_pollErrorCountThreshold = 1;
				return;
			}
			// Trackers in the personal series that are not V2 poll every 1 s and tolerate 6 empty
			// polls, about 6 s of silence. All other devices poll every 3 s and tolerate 3, about
			// 9 s.
			if (_featureMap.HasFeature(FeatureType.PersonalTrackerSeries) && !_featureMap.HasFeature(FeatureType.PersonalTrackerV2Series))
			{
				_devicePollTimer.Interval = TimeSpan.FromMilliseconds(ShortPollingTimeout);
				_pollErrorCountThreshold = ShortPollingErrorCountThreshold;
			}
			else
			{
				_devicePollTimer.Interval = TimeSpan.FromMilliseconds(LongPollingTimeout);
				_pollErrorCountThreshold = LongPollingErrorCountThreshold;
			}
		}

		public void Start()
		{
			// Each start begins with a clean failure count, so failures from an earlier session
			// cannot trigger an immediate disconnect.
			_pollErrorCount = 0;
			_devicePollTimer.Start();
		}

		public void Stop()
		{
			_devicePollTimer.Stop();
			_pollErrorCount = 0;
			try
			{
				// Cancellation only takes effect at the checks between steps in PollDevice. A
				// request already awaiting the device finishes anyway. Any exception from Cancel
				// is ignored.
				_pollTaskCancellationTokenSource?.Cancel();	
			}
			catch (Exception)
			{}			
		}

		public async Task<bool> ExecutePollTaskAsync()
		{
			// Returns false without polling while an earlier poll is still running, so ticks that
			// fire during a slow poll are skipped instead of overlapping it.
			if (_pollTaskCancellationTokenSource != null)
			{
				return false;
			}

			try
			{
				_pollTaskCancellationTokenSource = new CancellationTokenSource();
				await PollDevice(_pollTaskCancellationTokenSource.Token);
				_pollTaskCancellationTokenSource.Dispose();
				_pollTaskCancellationTokenSource = null;
				return true;	
			}
			catch (Exception e)
			{
				_errorLogger.Error(e, "Ошибка при выполнении задачи опроса устройства");
				return false;
			}			
		}

		private void OnGsmSianlPollSettingsChanged(bool isGsmSignalPollEnabled)
		{
			_isGsmSignalPollEnabled = isGsmSignalPollEnabled;
		}

		private void OnDebugModeStateSwitched(bool isDebugModeEnabled)
		{
			_isDebugModeEnabled = isDebugModeEnabled;
			// Devices with KeepAliveMode ignore debug switching for the timer, although the debug
			// state is still recorded and changes what PollDevice does.
			if (_featureMap.HasFeature(FeatureType.KeepAliveMode))
			{
				return;
			}
			if (isDebugModeEnabled)
			{
				Stop();	
			}
			else
			{	
				// Resumes the timer directly; the failure count was already reset by the Stop that
				// paused it.
				_devicePollTimer.Start();
			}
		}

		private async void DevicePollTimerTick(object sender, EventArgs eventArgs)
		{
			// With a threshold of 3, three consecutive empty polls raise the count to 3, and the
			// fourth tick takes the branch below instead of polling again.
			if (_pollErrorCount < _pollErrorCountThreshold)
			{
				await ExecutePollTaskAsync();
				return;
			}
			
			Stop();
			Messenger.Default.Send<object>(null, "DeviceIsNotRespondingToPolling");
			if (_featureMap.HasFeature(FeatureType.Bluetooth))
			{
				_deviceService.RequestDeviceDisconnect(true);
			}
		}

		private void OnAuthorizationStatusChanged(IAuthorizationStatusChangedMessage message)
		{
			_isAuthorized = message.IsAuthorized;
		}

		private async Task PollDevice(CancellationToken pollTaskCancellationToken)
		{
			try
			{	
				var isSensorDateUpdated = false;
				// Cancellation is checked before the first request and again between groups of
				// requests, so Stop can cut a poll short part-way through.
				if (pollTaskCancellationToken.IsCancellationRequested)
				{
					return;
				}
				// The basic poll result is the first source of data; any non-null result counts as
				// a successful poll.
				var pollData = await _deviceService.PollDeviceAsync(_featureMap);
				if (pollData != null)
				{						
					Messenger.Default.Send(pollData, "DevicePolled");
					isSensorDateUpdated = true;
				}
				// In debug mode only the basic poll runs, and it alone decides whether the failure
				// count resets or grows.
				if (_isDebugModeEnabled)
				{
					_pollErrorCount = isSensorDateUpdated ? 0 : _pollErrorCount + 1;
					return;
				}
				
				if (pollTaskCancellationToken.IsCancellationRequested)
				{
					return;
				}

				// GSM data is requested only when the user setting, authorization and at least one
				// GSM feature all allow it. A response always counts as data, even though only the
				// signal level may be published.
				if (_isGsmSignalPollEnabled && _isAuthorized && (_supportsGsmSignalLevelUpdate || _supportGsmStatePoll))
				{
					var answer = await _deviceService.GetGsmSignalLevelAsync();
					Messenger.Default.Send(answer.SignalLevel, "GsmSignalLevelUpdated");
					if (_supportGsmStatePoll)
					{
						Messenger.Default.Send(answer.GsmGsmStateList, "GsmStateUpdated");
					}
					isSensorDateUpdated = true;
				}
				
				if (pollTaskCancellationToken.IsCancellationRequested)
				{
					return;
				}

				// For each peripheral below, a null or empty result is not published and does not
				// count as data.
				if (_supportsBleAdmSensorUpdate)
				{	
					var bleSensorInfo = await _blePeripheryController.GetBleSensorInfoAsync();
					if (bleSensorInfo != null && bleSensorInfo.Count > 0)
					{
						Messenger.Default.Send(bleSensorInfo, "BleAdmSensorInformationUpdated");
						isSensorDateUpdated = true;
					}
				}

				if (pollTaskCancellationToken.IsCancellationRequested)
				{
					return;
				}

				if (_supportsOneWireSensorUpdate)
				{
					var owSensorsInfo = await _owPeripheryController.GetOwSensorsInfoAsync();
					if (owSensorsInfo != null && owSensorsInfo.Count > 0)
					{
						Messenger.Default.Send(owSensorsInfo, "OwSensorsInformationUpdated");
						isSensorDateUpdated = true;
					}
				}

				if (_supportsAdm20Update)
				{
					var adm20InfoAnswer = await _deviceService.GetAdm20InfoAsync();
					if (adm20InfoAnswer != null)
					{
						Messenger.Default.Send(adm20InfoAnswer, "Adm20InfoUpdated");
						isSensorDateUpdated = true;
					}
				}

				if (_supportsModbusUpdate)
				{
					var answer = await _deviceService.GetModbusInfoAsync();
					if (answer != null)
					{
						Messenger.Default.Send(answer, "ModbusInfoUpdated");
						isSensorDateUpdated = true;
					}
				}		
				
				if (pollTaskCancellationToken.IsCancellationRequested)
				{
					return;
				}

				if (_supportsBleFuelSensorUpdate)
				{
					var bleSensorInfo = await _blePeripheryController.GetBleFuelInformation();
					if (bleSensorInfo != null && bleSensorInfo.Count > 0)
					{
						Messenger.Default.Send(bleSensorInfo, "BleFuelSensorInformationUpdated");
						isSensorDateUpdated = true;
					}
				}

				if (_supportsFuelUnitedSensorUpdate)
				{
					var fuelUnitedSensorsInfo = await _blePeripheryController.GetFuelUnitedInformation();
					if (fuelUnitedSensorsInfo != null && fuelUnitedSensorsInfo.Count > 0)
					{
						// Fuel United results are sent with the same token as BLE fuel sensors, so
						// the same receivers handle both.
						Messenger.Default.Send(fuelUnitedSensorsInfo, "BleFuelSensorInformationUpdated");
						isSensorDateUpdated = true;
					}
				}
				

				// A single data source that responded is enough to reset the count; the count
				// grows only when every enabled source came back empty.
				if (!isSensorDateUpdated)
				{
					++_pollErrorCount;
				}
				else
				{
					_pollErrorCount = 0;
				}
			}
			catch (Exception ex)
			{
				// An exception skips the count update above, so a failed poll neither resets nor
				// increments _pollErrorCount.
				_errorLogger.Error(ex);
			}
		}
	}
}
