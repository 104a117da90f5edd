/*
 * Presents one BLE fuel sensor slot in bindable form, adding readings for several sensor families
 * to the shared BLE sensor state. The constructor parses the address as a hexadecimal identifier
 * and then calls Reset, which restores the no-device state and the generic default name. Each
 * incoming report goes through UpdateSensorData. It sets the device type, picks a family-specific
 * default name, copies the common readings, and copies the family-specific readings chosen by the
 * report's runtime type. It then recomputes HasData, HasFirstData and CanShowLmt from the updated
 * state.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using AdmConfigurator.Models.Application;
using AdmConfigurator.Models.Application.Service;
using AdmConfigurator.Models.Device.Commands.BluetoothPeriphery.BleSensorAdm3x;
using GalaSoft.MvvmLight.Messaging;
using Peldevio.Localization.Properties;

namespace AdmConfigurator.ViewModels.Sensors.Bluetooth.Adm3xBleSensor
{
	internal class BleFuelSensorViewModel : BleSensorViewModelBase
	{
		/// <summary>
		/// Generic default name. SelectFuelSensorName replaces the name only while it still equals
		/// this value, so restoring it in Reset re-enables automatic naming.
		/// </summary>
		public static readonly string BleFuelSensorNameDefault = Resources.Sensor_BLE_Fuel_SensorDefaultName;

		#region Константы

		/// <summary>
		/// Example: a LastMessageTimeSec of 179 gives CanShowLmt true, while 180 or more gives
		/// false.
		/// </summary>
		private const int LmtMaxValueSec = 180; //  Время последнего обновления данных (LastMessageTime) больше этого времени (сек), то показания устарели
		/// <summary>
		/// Fuel level sentinel. CheckDataPresence treats a level of 0 as absent, so with level 0
		/// the presence decision rests on the temperature alone.
		/// </summary>
		private const int NoDataFuelLevelValue = 0;
		/// <summary>
		/// Fuel temperature sentinel. Level 0 together with temperature -128 yields no data,
		/// whereas level 0 with temperature 25 yields data.
		/// </summary>
		private const int NoDataFuelTemperatureValue = -128;

		#endregion

		#region Переменные

		/// <summary>
		/// Backing fields for the family-specific readings. In this class each one is written only
		/// through its property, so change notifications stay in step with the stored values.
		/// </summary>
		private uint _fuelLevel;
		private int _fuelTemperature;
		private uint _technotoneDtcMask;
		private UInt64 _technotonDeviceId;
		private uint _technocomAdcLevel;
		private double _technocomBatteryVoltage;
		private uint _eurosensSerialNumber;
		private uint _eurosensBatteryPercent;
		private uint _mieltaFantomFuelPercent;
		private uint _mieltaFantomFlagsMask;
		private double _mieltaFantomBatteryVoltage;
		private uint _mieltaFantomAngle;
		private int _trackFuelCapTemperature;
		private uint _trackFuelCapVoltage;
		private bool _trackFuelCapIsAttached;
		private bool _trackFuelCapIsUnlocked;
		private bool _trackFuelCapIsRotated;
		private BleEscortDuSensorInfo.Mode _escortDuSensorMode;
		private uint _escortDuFirmware;
		private uint _escortDuAngle;
		private int _escortDuTemperature;
		private double _escortDuVoltageMv;
		private uint _escortDuTriggerEvent;
		private uint _escortDuUpperAngle;
		private uint _escortDuLowerAngle;
		private uint _escortThBleFirmware;
		private bool _escortInputStateFirst;
		private bool _escortInputStateSecond;
		private int _escortThBleTemperature;
		private double _escortThBleVoltage;
		private uint _escortThBleLight;
		private double _escortThBleHumidity;
		private EscortThBleInputsPresenceMode _escortThBleWithInputs;
		private uint _escortThBleAtmosphereOrInputsMask;

		#endregion

		#region Свойства

		/// <summary>
		/// Уровень топлива
		/// </summary>
		public uint FuelLevel
		{
			get { return _fuelLevel; }
			set
			{
				if (value == _fuelLevel)
					return;
				_fuelLevel = value;
				RaisePropertyChanged(() => FuelLevel);
			}
		}

		/// <summary>
		/// Температура топлива
		/// </summary>
		public int FuelTemperature
		{
			get { return _fuelTemperature; }
			set
			{
				if (value == _fuelTemperature)
					return;
				_fuelTemperature = value;
				RaisePropertyChanged(() => FuelTemperature);
			}
		}

		public uint TechnotoneDtcMask
		{
			get { return _technotoneDtcMask; }
			set
			{
				if (value == _technotoneDtcMask)
					return;
				_technotoneDtcMask = value;
				RaisePropertyChanged(() => TechnotoneDtcMask);
			}
		}

		/// <summary>
		/// Within this class it is set only by the constructor's address parsing, and Reset does
		/// not clear it, so it survives a reset.
		/// </summary>
		public UInt64 TechnotonDeviceID
		{
			get { return _technotonDeviceId; }
			set
			{
				if (value == _technotonDeviceId)
					return;
				_technotonDeviceId = value;
				RaisePropertyChanged(() => TechnotonDeviceID);
			}
		}

		public uint TechnocomAdcLevel
		{
			get { return _technocomAdcLevel; }
			set
			{
				if (value == _technocomAdcLevel)
					return;
				_technocomAdcLevel = value;
				RaisePropertyChanged(() => TechnocomAdcLevel);
			}
		}

		public double TechnocomBatteryVoltage
		{
			get { return _technocomBatteryVoltage; }
			set
			{
				if (value == _technocomBatteryVoltage)
					return;
				_technocomBatteryVoltage = value;
				RaisePropertyChanged(() => TechnocomBatteryVoltage);
			}
		}

		public uint EurosensSerialNumber
		{
			get { return _eurosensSerialNumber; }
			set
			{
				if (value == _eurosensSerialNumber)
					return;
				_eurosensSerialNumber = value;
				RaisePropertyChanged(() => EurosensSerialNumber);
			}
		}

		public uint EurosensBatteryPercent
		{
			get { return _eurosensBatteryPercent; }
			set
			{
				if (value == _eurosensBatteryPercent)
					return;
				_eurosensBatteryPercent = value;
				RaisePropertyChanged(() => EurosensBatteryPercent);
			}
		}

		public uint MieltaFantomFuelPercent
		{
			get { return _mieltaFantomFuelPercent; }
			set
			{
				if (value == _mieltaFantomFuelPercent)
					return;
				_mieltaFantomFuelPercent = value;
				RaisePropertyChanged(() => MieltaFantomFuelPercent);
			}
		}

		public uint MieltaFantomFlagsMask
		{
			get { return _mieltaFantomFlagsMask; }
			set
			{
				if (value == _mieltaFantomFlagsMask)
					return;
				_mieltaFantomFlagsMask = value;
				RaisePropertyChanged(() => MieltaFantomFlagsMask);
			}
		}

		public double MieltaFantomBatteryVoltage
		{
			get { return _mieltaFantomBatteryVoltage; }
			set
			{
				// CompareTo counts two NaN values as equal, so assigning NaN again raises no
				// further notification. The == checks on the other double properties treat NaN as
				// unequal to itself.
				if (value.CompareTo(_mieltaFantomBatteryVoltage) == 0)
					return;
				_mieltaFantomBatteryVoltage = value;
				RaisePropertyChanged(() => MieltaFantomBatteryVoltage);
			}
		}

		public uint MieltaFantomAngle
		{
			get { return _mieltaFantomAngle; }
			set
			{
				if (value == _mieltaFantomAngle)
					return;
				_mieltaFantomAngle = value;
				RaisePropertyChanged(() => MieltaFantomAngle);
			}
		}

		public int TrackFuelCapTemperature
		{
			get { return _trackFuelCapTemperature; }
			set
			{
				if (value == _trackFuelCapTemperature)
					return;
				_trackFuelCapTemperature = value;
				RaisePropertyChanged(() => TrackFuelCapTemperature);
			}
		}

		public uint TrackFuelCapVoltage
		{
			get { return _trackFuelCapVoltage; }
			set
			{
				if (value == _trackFuelCapVoltage)
					return;
				_trackFuelCapVoltage = value;
				RaisePropertyChanged(() => TrackFuelCapVoltage);
			}
		}

		public bool TrackFuelCapIsAttached
		{
			get { return _trackFuelCapIsAttached; }
			set
			{
				if (value == _trackFuelCapIsAttached)
					return;
				_trackFuelCapIsAttached = value;
				RaisePropertyChanged(() => TrackFuelCapIsAttached);
			}
		}

		public bool TrackFuelCapIsUnlocked
		{
			get { return _trackFuelCapIsUnlocked; }
			set
			{
				if (value == _trackFuelCapIsUnlocked)
					return;
				_trackFuelCapIsUnlocked = value;
				RaisePropertyChanged(() => TrackFuelCapIsUnlocked);
			}
		}

		public bool TrackFuelCapIsRotated
		{
			get { return _trackFuelCapIsRotated; }
			set
			{
				if (value == _trackFuelCapIsRotated)
					return;
				_trackFuelCapIsRotated = value;
				RaisePropertyChanged(() => TrackFuelCapIsRotated);
			}
		}

		public BleEscortDuSensorInfo.Mode EscortDuSensorMode
		{
			get { return _escortDuSensorMode; }
			set
			{
				if (value == _escortDuSensorMode)
					return;
				_escortDuSensorMode = value;
				RaisePropertyChanged(() => EscortDuSensorMode);
			}
		}

		public uint EscortDuFirmware
		{
			get { return _escortDuFirmware; }
			set
			{
				if (value == _escortDuFirmware)
					return;
				_escortDuFirmware = value;
				RaisePropertyChanged(() => EscortDuFirmware);
			}
		}

		public uint EscortDuAngle
		{
			get { return _escortDuAngle; }
			set
			{
				if (value == _escortDuAngle)
					return;
				_escortDuAngle = value;
				RaisePropertyChanged(() => EscortDuAngle);
			}
		}

		public int EscortDuTemperature
		{
			get { return _escortDuTemperature; }
			set
			{
				if (value == _escortDuTemperature)
					return;
				_escortDuTemperature = value;
				RaisePropertyChanged(() => EscortDuTemperature);
			}
		}

		public double EscortDuVoltageMv
		{
			get { return _escortDuVoltageMv; }
			set
			{
				// Equals, like CompareTo, counts NaN as equal to NaN, unlike the == checks used
				// elsewhere.
				if (value.Equals(_escortDuVoltageMv))
					return;
				_escortDuVoltageMv = value;
				RaisePropertyChanged(() => EscortDuVoltageMv);
			}
		}

		public uint EscortDuTriggerEvent
		{
			get { return _escortDuTriggerEvent; }
			set
			{
				if (value == _escortDuTriggerEvent)
					return;
				_escortDuTriggerEvent = value;
				RaisePropertyChanged(() => EscortDuTriggerEvent);
			}
		}

		public uint EscortDuUpperAngle
		{
			get { return _escortDuUpperAngle; }
			set
			{
				if (value == _escortDuUpperAngle)
					return;
				_escortDuUpperAngle = value;
				RaisePropertyChanged(() => EscortDuUpperAngle);
			}
		}

		public uint EscortDuLowerAngle
		{
			get { return _escortDuLowerAngle; }
			set
			{
				if (value == _escortDuLowerAngle)
					return;
				_escortDuLowerAngle = value;
				RaisePropertyChanged(() => EscortDuLowerAngle);
			}
		}

		public uint EscortThBleFirmware
		{
			get { return _escortThBleFirmware; }
			set
			{
				if (value == _escortThBleFirmware)
					return;
				_escortThBleFirmware = value;
				RaisePropertyChanged(() => EscortThBleFirmware);
			}
		}

		public bool EscortInputStateFirst
		{
			get { return _escortInputStateFirst; }
			set
			{
				if (value == _escortInputStateFirst)
					return;
				_escortInputStateFirst = value;
				RaisePropertyChanged(() => EscortInputStateFirst);
			}
		}

		public bool EscortInputStateSecond
		{
			get { return _escortInputStateSecond; }
			set
			{
				if (value == _escortInputStateSecond)
					return;
				_escortInputStateSecond = value;
				RaisePropertyChanged(() => EscortInputStateSecond);
			}
		}

		public int EscortThBleTemperature
		{
			get { return _escortThBleTemperature; }
			set
			{
				if (value == _escortThBleTemperature)
					return;
				_escortThBleTemperature = value;
				RaisePropertyChanged(() => EscortThBleTemperature);
			}
		}

		public double EscortThBleVoltage
		{
			get { return _escortThBleVoltage; }
			set
			{
				if (value == _escortThBleVoltage)
					return;
				_escortThBleVoltage = value;
				RaisePropertyChanged(() => EscortThBleVoltage);
			}
		}

		public uint EscortThBleLight
		{
			get { return _escortThBleLight; }
			set
			{
				if (value == _escortThBleLight)
					return;
				_escortThBleLight = value;
				RaisePropertyChanged(() => EscortThBleLight);
			}
		}

		public double EscortThBleHumidity
		{
			get { return _escortThBleHumidity; }
			set
			{
				if (value == _escortThBleHumidity)
					return;
				_escortThBleHumidity = value;
				RaisePropertyChanged(() => EscortThBleHumidity);
			}
		}

		public EscortThBleInputsPresenceMode EscortThBleWithInputs
		{
			get { return _escortThBleWithInputs; }
			set
			{
				if (value == _escortThBleWithInputs)
					return;
				_escortThBleWithInputs = value;
				RaisePropertyChanged(() => EscortThBleWithInputs);
			}
		}

		public uint EscortAtmosphereOrInputsMask
		{
			get { return _escortThBleAtmosphereOrInputsMask; }
			set
			{
				if (value == _escortThBleAtmosphereOrInputsMask)
					return;
				_escortThBleAtmosphereOrInputsMask = value;
				RaisePropertyChanged(() => EscortAtmosphereOrInputsMask);
			}
		}

		#endregion

		#region Конструктор

		/// <summary>
		/// Passes NoDevice as the initial type. Reset therefore returns to it, and
		/// CheckDataPresence reports no data until a report supplies a real type.
		/// </summary>
		public BleFuelSensorViewModel
		(
			IApplicationService applicationService,
			string address,
			int index
		)
			: base
			(
				applicationService,
				BleAutoCatchDeviceType.NoDevice,
				address,
				index
			)
		{
			UInt64 deviceId;
			// Parses plain hexadecimal with no 0x prefix; for example "1A2B" gives 6699. On
			// failure, such as an address containing separators, the identifier stays 0.
			var isParseSuccess = UInt64.TryParse(address, NumberStyles.AllowHexSpecifier, null, out deviceId);
			if (isParseSuccess)
			{
				TechnotonDeviceID = deviceId;
			}

			// Runs after the base constructor has set an empty name, replacing it with the generic
			// default and clearing every family reading.
			Reset();
		}

		#endregion

		#region Методы

		/// <summary>
		/// Calls the base reset first to restore the initial device type, voltage, signal, firmware
		/// and data flags. It then restores the generic name and clears every family-specific
		/// reading except the device identifier. Because the method is sealed, the constructor's
		/// call cannot reach an override in a further subclass.
		/// </summary>
		public sealed override void Reset()
		{
			base.Reset();

			// Putting back the default name lets the next UpdateSensorData choose a
			// family-specific name again.
			Name = BleFuelSensorNameDefault;

			FuelLevel = NoDataFuelLevelValue;
			// Temperature is cleared to 0 rather than to the -128 sentinel. With DeviceType back
			// at NoDevice, CheckDataPresence still returns false.
			FuelTemperature = 0;
			TechnotoneDtcMask = 0;
			TechnocomAdcLevel = 0;
			TechnocomBatteryVoltage = 0;
			EurosensBatteryPercent = 0;
			EurosensSerialNumber = 0;
			MieltaFantomAngle = 0;
			MieltaFantomBatteryVoltage = 0;
			MieltaFantomFlagsMask = 0;
			MieltaFantomFuelPercent = 0;
			TrackFuelCapIsAttached = false;
			TrackFuelCapIsRotated = false;
			TrackFuelCapIsUnlocked = false;
			TrackFuelCapTemperature = 0;
			TrackFuelCapVoltage = 0;
			EscortDuSensorMode = BleEscortDuSensorInfo.Mode.None;
			EscortDuFirmware = 0;
			EscortDuAngle = 0;
			EscortDuTemperature = 0;
			EscortDuVoltageMv = 0;
			EscortDuTriggerEvent = 0;
			EscortDuUpperAngle = 0;
			EscortDuLowerAngle = 0;
			EscortThBleFirmware = 0;
			EscortThBleTemperature = 0;
			EscortThBleVoltage = 0;
			EscortThBleLight = 0;
			EscortThBleHumidity = 0;
			EscortThBleWithInputs = EscortThBleInputsPresenceMode.InputsOff;
			EscortAtmosphereOrInputsMask = 0;
			EscortInputStateFirst = false;
			EscortInputStateSecond = false;
		}

		/// <summary>
		/// Applies one sensor report, whose type is read immediately, so the report must not be
		/// null. Family blocks are selected by the report's runtime type through as-casts.
		/// Properties of families that do not match keep their previous values.
		/// </summary>
		public void UpdateSensorData(BleFuelSensorInfoBase bleFuelSensorSensorInfo)
		{
			// The device type has to be set before naming and before the presence check, because
			// both switch on it.
			DeviceType = bleFuelSensorSensorInfo.BleDeviceType;
			SelectFuelSensorName();

			// These readings are common to every report type and are copied unconditionally. The
			// message age feeds the CanShowLmt decision at the end.
			Rssi = bleFuelSensorSensorInfo.Rssi;
			LastMessageTimeSec = bleFuelSensorSensorInfo.LastMessageTimeSec;
			FirmwareVersion = bleFuelSensorSensorInfo.FirmwareVersion;
			FuelTemperature = bleFuelSensorSensorInfo.FuelTemperature;
			FuelLevel = bleFuelSensorSensorInfo.FuelLevel;

			// Only Escort fuel reports update the shared Voltage. For other families it keeps its
			// last value, which the base presence check reads for FuelEscort and EscortGcam.
			var ble_Escort_Sensor_Info = bleFuelSensorSensorInfo as BleEscortFuelSensorInfo;
			if (ble_Escort_Sensor_Info != null)
			{
				Voltage = ble_Escort_Sensor_Info.Voltage;
			}

			var ble_Technocom_TKLS_AIR_SensorInfo = bleFuelSensorSensorInfo as BleTechnocomTklsAirSensorInfo;
			if (ble_Technocom_TKLS_AIR_SensorInfo != null)
			{
				// The TKLS AIR battery voltage goes to its own property rather than to the shared
				// Voltage.
				TechnocomAdcLevel = ble_Technocom_TKLS_AIR_SensorInfo.AdcLevel;
				TechnocomBatteryVoltage = ble_Technocom_TKLS_AIR_SensorInfo.Voltage;
			}

			var eurosensSensorInfo = bleFuelSensorSensorInfo as BleEurosensFuelSensorInfo;
			if (eurosensSensorInfo != null)
			{
				EurosensSerialNumber = eurosensSensorInfo.SerialNumber;
				EurosensBatteryPercent = eurosensSensorInfo.BatteryPercent;
			}

			var mieltaFantomInfo = bleFuelSensorSensorInfo as BleMieltaFantomFuelSensorInfo;
			if (mieltaFantomInfo != null)
			{
				MieltaFantomAngle = mieltaFantomInfo.Angle;
				MieltaFantomBatteryVoltage = mieltaFantomInfo.BatteryVoltage;
				MieltaFantomFlagsMask = mieltaFantomInfo.FlagsMask;
				MieltaFantomFuelPercent = mieltaFantomInfo.FuelPercent;
			}

			var trackFuelCapSensorInfo = bleFuelSensorSensorInfo as BleTrackFuelCapSensorInfo;
			if (trackFuelCapSensorInfo != null)
			{
				TrackFuelCapVoltage = trackFuelCapSensorInfo.BatteryVoltagePercent;
				TrackFuelCapTemperature = trackFuelCapSensorInfo.FuelTemperature;

				TrackFuelCapIsUnlocked = trackFuelCapSensorInfo.IsCapOpened;
				TrackFuelCapIsRotated = trackFuelCapSensorInfo.IsCapRotated;
				// Attached means the detachment bit is clear: a CapStat with DetachmentFlag set
				// gives false, and any status without it gives true.
				TrackFuelCapIsAttached = ((trackFuelCapSensorInfo.CapStat & BleTrackFuelCapSensorInfo.CapStatus.DetachmentFlag) == 0);
			}

			var bleEscortDuSensorInfo = bleFuelSensorSensorInfo as BleEscortDuSensorInfo;
			if (bleEscortDuSensorInfo != null)
			{
				EscortDuSensorMode = bleEscortDuSensorInfo.SensorMode;

				EscortDuFirmware = bleEscortDuSensorInfo.FirmwareVersion;
				// The combined angle-or-rotation and trigger-or-speed fields are copied unchanged.
				// How they read depends on EscortDuSensorMode, set just above.
				EscortDuAngle = bleEscortDuSensorInfo.AngleOrRotationCount;
				EscortDuTemperature = bleEscortDuSensorInfo.FuelTemperature;
				EscortDuVoltageMv = bleEscortDuSensorInfo.VoltageMv;
				EscortDuTriggerEvent = bleEscortDuSensorInfo.TrigerEventOrRotSpeed;
				EscortDuUpperAngle = bleEscortDuSensorInfo.UpperAngle;
				EscortDuLowerAngle = bleEscortDuSensorInfo.LowerAngle;
			}

			var bleEscortThBleSensorInfo = bleFuelSensorSensorInfo as BleEscortThBleSensorInfo;
			if (bleEscortThBleSensorInfo != null)
			{
				EscortThBleFirmware = bleEscortThBleSensorInfo.FirmwareVersion;
				EscortThBleTemperature = bleEscortThBleSensorInfo.FuelTemperature;
				EscortThBleVoltage = bleEscortThBleSensorInfo.Voltage;
				EscortThBleLight = bleEscortThBleSensorInfo.Light;
				EscortThBleHumidity = bleEscortThBleSensorInfo.Humidity;
				EscortThBleWithInputs = bleEscortThBleSensorInfo.Inputs;
				EscortAtmosphereOrInputsMask = bleEscortThBleSensorInfo.AtmosphereOrInputsMask;
				EscortInputStateFirst = bleEscortThBleSensorInfo.inputState1;
				EscortInputStateSecond = bleEscortThBleSensorInfo.inputState2;
			}

			// Presence is evaluated only after all readings are copied, because CheckDataPresence
			// reads FuelLevel, FuelTemperature or Voltage. An unlisted device type makes it throw,
			// so this method throws too.
			HasData = CheckDataPresence();

			// HasFirstData latches: once any report carries data it stays true through later empty
			// reports until Reset clears it.
			if (!HasFirstData && HasData)
				HasFirstData = true;

			// Before the first data the age is hidden. Afterwards it shows only while fresh; for
			// example, 30 seconds gives true and 200 gives false.
			if (HasFirstData)
				CanShowLmt = LastMessageTimeSec < LmtMaxValueSec;

			else
				CanShowLmt = false;
		}

		/// <summary>
		/// Replaces the name only while it still equals the generic default, so a name already
		/// chosen or set elsewhere is kept. NoDevice, Italon and any other unlisted type leave the
		/// default in place.
		/// </summary>
		private void SelectFuelSensorName()
		{
			if (Name != BleFuelSensorNameDefault)
				return;

			// Matches against DeviceType, which UpdateSensorData has just set from the report.
			switch (DeviceType)
			{
				case BleAutoCatchDeviceType.FuelEscort:
					Name = Resources.Sensor_BLE_Fuel_EscortSensor_DefaultName;
					break;
				case BleAutoCatchDeviceType.Technotone_DUT_E:
					Name = Resources.Sensor_BLE_Fuel_TechnotoneDutESensor_DefaultName;
					break;
				case BleAutoCatchDeviceType.Technotone_GNOM:
					Name = Resources.Sensor_BLE_Fuel_TechnotoneGnomSensor_DefaultName;
					break;
				case BleAutoCatchDeviceType.Eurosens:
					Name = Resources.Sensor_BLE_Fuel_EurosensSensor_DefaultName;
					break;
				case BleAutoCatchDeviceType.MieltaFantom:
					Name = Resources.Sensor_BLE_Fuel_MieltaFantomSensor_DefaultName;
					break;
				case BleAutoCatchDeviceType.TrackFuelCap:
					Name = Resources.Sensor_BLE_Fuel_TrakfuelCap_DefaultName;
					break;
				case BleAutoCatchDeviceType.EscortDu:
					Name = Resources.Sensor_BLE_Fuel_EscortDuSensor_DefaultName;
					break;
				case BleAutoCatchDeviceType.EscortGcam:
					Name = Resources.Sensor_BLE_Fuel_EscortGcam_DefaultName;
					break;
				case BleAutoCatchDeviceType.Technocom_TKLS_AIR:
					Name = Resources.Sensor_BLE_Fuel_Technocom_TKLS_AIR_DefaultName;
					break;
				case BleAutoCatchDeviceType.Escort_TH_BLE:
					Name = Resources.Sensor_BLE_Fuel_EscortThBleSensor_DefaultName;
					break;
			}
		}

		/// <summary>
		/// Decides data presence per family. NoDevice never has data, FuelEscort and EscortGcam use
		/// the base voltage check, the other listed families use the fuel sentinels, and any other
		/// type throws ArgumentOutOfRangeException.
		/// </summary>
		protected override bool CheckDataPresence()
		{
			switch (DeviceType)
			{
				// NoDevice is the type restored by Reset, so a freshly reset slot reports no data.
				case BleAutoCatchDeviceType.NoDevice:
					return false;

				case BleAutoCatchDeviceType.FuelEscort:
				case BleAutoCatchDeviceType.EscortGcam:
					// The voltage check counts data as present unless Voltage times ten rounds to
					// 255, as it does for 25.5.
					return base.CheckDataPresence();

				case BleAutoCatchDeviceType.Technotone_DUT_E:
				case BleAutoCatchDeviceType.Technotone_GNOM:
				case BleAutoCatchDeviceType.Eurosens:
				case BleAutoCatchDeviceType.MieltaFantom:
				case BleAutoCatchDeviceType.TrackFuelCap:
				case BleAutoCatchDeviceType.EscortDu:
				case BleAutoCatchDeviceType.Italon:
				case BleAutoCatchDeviceType.Escort_TH_BLE:
				case BleAutoCatchDeviceType.Technocom_TKLS_AIR:
					// Either reading away from its sentinel is enough; for example, level 0 with
					// temperature 20 counts as data.
					return FuelLevel != NoDataFuelLevelValue || FuelTemperature != NoDataFuelTemperatureValue;

				// Any type not listed above throws here, and UpdateSensorData passes the exception
				// on.
				default:
					throw new ArgumentOutOfRangeException(String.Format("Неизвестный тип BLE-ДУТ #2: {0}", DeviceType));
			}
		}

		#endregion
	}
}
