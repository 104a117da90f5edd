/*
 * Holds the state shared by BLE sensor slots: position, address, device type, name, firmware,
 * voltage, signal strength, message age and display flags, each as a property that notifies only
 * on change. The constructor records the initial device type for Reset to restore and subscribes
 * to animation-setting messages after copying the current setting. It does not call Reset itself.
 * CheckDataPresence is virtual and defaults to a voltage test here.
 */
using System;
using AdmConfigurator.Models.Application.Service;
using AdmConfigurator.Models.Device.Commands.BluetoothPeriphery.BleSensorAdm3x;
using GalaSoft.MvvmLight.Messaging;
using Peldevio.Localization.Properties;

namespace AdmConfigurator.ViewModels.Sensors.Bluetooth.Adm3xBleSensor
{
	internal abstract class BleSensorViewModelBase : ViewModelBase, IBleSensorViewModel
	{
		#region Поля модели

		/// <summary>
		/// Captured once in the constructor; Reset returns DeviceType to this value.
		/// </summary>
		private readonly BleAutoCatchDeviceType _initDeviceType;

		private int _index;
		private string _address;
		private BleAutoCatchDeviceType _deviceType;
		private string _name;
		private uint _firmwareVersion;
		private string _firmwareVersionNoDataString;
		private double _voltage;
		private string _voltageNoDataString;
		private int _rssi;
		private int _lastMessageTimeSec;
		private bool _hasFirstData;
		private bool _canShowLmt;
		private bool _isAnmiationEnabled;
		private bool _hasData;
		/// <summary>
		/// Voltage sentinel in tenths of a volt. CheckDataPresence compares Voltage times ten
		/// against it, so 25.5 means no data.
		/// </summary>
		private readonly uint NoDataVoltageValue = 255;

		#endregion

		#region Свойства модели

		/// <summary>
		/// Позиция отображаемого датчика
		/// </summary>
		public int Index
		{
			get { return _index; }
			set
			{
				if (value == _index)
					return;
				_index = value;
				RaisePropertyChanged(() => Index);
			}
		}

		public string Address
		{
			get { return _address; }
			set
			{
				if (value == _address)
					return;
				_address = value;
				RaisePropertyChanged(() => Address);
			}
		}

		public BleAutoCatchDeviceType DeviceType
		{
			get { return _deviceType; }
			set
			{
				if (value == _deviceType)
					return;
				_deviceType = value;
				RaisePropertyChanged(() => DeviceType);
			}
		}

		public string Name
		{
			get { return _name; }
			set
			{
				if (value == _name)
					return;
				_name = value;
				RaisePropertyChanged(() => Name);
			}
		}

		public uint FirmwareVersion
		{
			get { return _firmwareVersion; }
			set
			{
				if (value == _firmwareVersion)
					return;
				_firmwareVersion = value;
				RaisePropertyChanged(() => FirmwareVersion);
			}
		}

		public string FirmwareVersionNoDataString
		{
			get { return _firmwareVersionNoDataString; }
			set
			{
				if (value == _firmwareVersionNoDataString)
					return;
				_firmwareVersionNoDataString = value;
				RaisePropertyChanged(() => FirmwareVersionNoDataString);
			}
		}

		public double Voltage
		{
			get { return _voltage; }
			set
			{
				if (value.Equals(_voltage))
					return;
				_voltage = value;
				RaisePropertyChanged(() => Voltage);
			}
		}

		public string VoltageNoDataString
		{
			get { return _voltageNoDataString; }
			set
			{
				if (value == _voltageNoDataString)
					return;
				_voltageNoDataString = value;
				RaisePropertyChanged(() => VoltageNoDataString);
			}
		}

		public int Rssi
		{
			get { return _rssi; }
			set
			{
				if (value == _rssi)
					return;
				_rssi = value;
				RaisePropertyChanged(() => Rssi);
			}
		}

		public int LastMessageTimeSec
		{
			get { return _lastMessageTimeSec; }
			set
			{
				if (value == _lastMessageTimeSec)
					return;
				_lastMessageTimeSec = value;
				RaisePropertyChanged(() => LastMessageTimeSec);
			}
		}

		public bool HasFirstData
		{
			get { return _hasFirstData; }
			set
			{
				if (value == _hasFirstData)
					return;
				_hasFirstData = value;
				RaisePropertyChanged(() => HasFirstData);
			}
		}

		public bool CanShowLmt
		{
			get { return _canShowLmt; }
			set
			{
				if (value == _canShowLmt)
					return;
				_canShowLmt = value;
				RaisePropertyChanged(() => CanShowLmt);
			}
		}

		public bool IsAnmiationEnabled
		{
			get { return _isAnmiationEnabled; }
			set
			{
				if (value == _isAnmiationEnabled)
					return;
				_isAnmiationEnabled = value;
				RaisePropertyChanged(() => IsAnmiationEnabled);
			}
		}

		public bool HasData
		{
			get { return _hasData; }
			set
			{
				if (value == _hasData)
					return;
				_hasData = value;
				RaisePropertyChanged(() => HasData);
			}
		}

		#endregion

		#region Конструктор

		/// <summary>
		/// Assigns through the property setters, so notifications fire during construction. Name
		/// starts empty.
		/// </summary>
		protected BleSensorViewModelBase(IApplicationService applicationService, BleAutoCatchDeviceType deviceType, string address, int index)
		{
			_initDeviceType = deviceType;

			DeviceType = _initDeviceType;
			Address = address;
			Index = index;
			Name = string.Empty;

			// Takes the current animation setting first, since the message registered below
			// delivers only later changes.
			IsAnmiationEnabled = applicationService.IsAnimationEnabled;

			// Listens for bool messages under the AnimationSettingChanged token and mirrors each
			// one into IsAnmiationEnabled.
			Messenger.Default.Register<bool>(this, "AnimationSettingChanged", OnAnimationSettingsChanged);
		}

		#endregion

		#region Методы модели

		/// <summary>
		/// Restores the initial device type and clears voltage, signal, age, firmware and the data
		/// flags. Index, address and name are not touched.
		/// </summary>
		public virtual void Reset()
		{
			DeviceType = _initDeviceType;
			Voltage = 0;
			// Voltage text falls back to the localized no-data string, while firmware text becomes
			// "0" from the freshly zeroed version.
			VoltageNoDataString = Resources.Converter_NoData_Text;
			Rssi = 0;
			LastMessageTimeSec = 0;
			FirmwareVersion = 0;
			FirmwareVersionNoDataString = FirmwareVersion.ToString();

			HasData = false;
			HasFirstData = false;
			CanShowLmt = false;
		}

		private void OnAnimationSettingsChanged(bool isAnimationEnabled)
		{
			IsAnmiationEnabled = isAnimationEnabled;
		}

		/// <summary>
		/// Convert.ToUInt32 rounds to the nearest integer, with halves going to even. For example,
		/// 12.6 V gives 126 and counts as data, while 25.5 V gives 255 and does not. A Voltage
		/// below -0.5 makes the conversion throw OverflowException.
		/// </summary>
		protected virtual bool CheckDataPresence()
		{
			return (Convert.ToUInt32(Voltage * 10) != NoDataVoltageValue);
		}

		#endregion
	}
}
