/*
 * Turns one decoded advertisement from an ADM-family BLE sensor into bindable properties for the
 * UI. A caller builds the view model, which calls Reset so every property starts at a placeholder,
 * then feeds each new BleAdmSensorInfo to UpdateSensorData. That method copies the common fields,
 * reads only the readings that suit the reported sensor and packet type, then sets the "no data"
 * strings, error flags, last-message-time visibility and display name. Each setter raises a change
 * notification only when the value actually changes, so repeating the same update sends no
 * notifications.
 */
using AdmConfigurator.Models;
using AdmConfigurator.Models.Application.Service;
using AdmConfigurator.Models.Device.Commands.BluetoothPeriphery.BleSensorAdm3x;
using AdmConfigurator.ViewModels.Device;
using Peldevio.Localization.Properties;
using Peldevio.UI.Converters;
using System;

namespace AdmConfigurator.ViewModels.Sensors.Bluetooth.Adm3xBleSensor
{
    /// <summary>
    /// Adds ADM-specific readings to the shared BLE sensor base: temperature, light, humidity, Hall
    /// state, angle and alarm. The base is built with BleAutoCatchDeviceType.ADM.
    /// </summary>
    class BleAdmSensorViewModel : BleSensorViewModelBase
    {
        /// <summary>
        /// Name shown before the first data arrives. It is the localized text for the unknown
        /// sensor type.
        /// </summary>
        public static readonly string BleAdmSensorNameDefault = Resources.Enum_BleAdmSensorType_AdmUnknown;
        #region Private fields

        /// <summary>
        /// Upper limit for showing the last-message time. A LastMessageTimeSec of 254 is shown,
        /// while 255 or more hides it.
        /// </summary>
        private const int LmtMaxValueSec = 255;
        
        private BleAdmSensorType _sensorType;
        private BleAdm31PacketType _packetType;
        private double _temperature;
        private string _temperatureNoDataString;
        private double _light;
        private string _lightNoDataString;
        private string _hallStateNoDataString;
        private uint _humidity;
        private int _hallSensorState;
        private uint _angle;
        private bool _isAlarmState;
        private bool _hasTemeratureSensorError;
        private bool _hasLightSensorError;
        private bool _supportsHumidity;
        private bool _supportsHallSensor;
        /// <summary>
        /// Turns a BleAdmSensorType value into its description text, which UpdateSensorData uses as
        /// the display name.
        /// </summary>
        private readonly EnumDescriptionTypeConverter _enumToDescriptionConverter;
        #endregion
        #region Properties
        public BleAdmSensorType SensorType
        {
            get { return _sensorType; }
            set
            {
                if (value == _sensorType)
                {
                    return;
                }

                _sensorType = value;
                RaisePropertyChanged("SensorType");
            }
        }

        public BleAdm31PacketType PacketType
        {
            get { return _packetType; }
            set
            {
                if (value == _packetType)
                {
                    return;
                }

                _packetType = value;
                RaisePropertyChanged("PacketType");
            }
        }

        public double Temperature
        {
            get { return _temperature; }
            set
            {
                // double.Equals treats NaN as equal to NaN, unlike ==, so a repeated NaN reading
                // does not raise a notification each time.
                if (value.Equals(_temperature))
                {
                    return;
                }

                _temperature = value;
                RaisePropertyChanged("Temperature");
            }
        }

        /// <summary>
        /// Null while temperature data is present and valid. Otherwise it holds the no-data or
        /// error text.
        /// </summary>
        public string TemperatureNoDataString
        {
            get { return _temperatureNoDataString; }
            set
            {
                if (value == _temperatureNoDataString)
                {
                    return;
                }

                _temperatureNoDataString = value;
                RaisePropertyChanged("TemperatureNoDataString");
            }
        }

        public double Light
        {
            get { return _light; }
            set
            {
                if (value.Equals(_light))
                {
                    return;
                }

                _light = value;
                RaisePropertyChanged("Light");
            }
        }

        public string LightNoDataString
        {
            get { return _lightNoDataString; }
            set
            {
                if (value == _lightNoDataString)
                {
                    return;
                }

                _lightNoDataString = value;
                RaisePropertyChanged("LightNoDataString");
            }
        }

        public string HallStateNoDataString
        {
            get { return _hallStateNoDataString; }
            set
            {
                if (value == _hallStateNoDataString)
                {
                    return;
                }

                _hallStateNoDataString = value;
                RaisePropertyChanged("HallStateNoDataString");
            }
        }

        /// <summary>
        /// Updated only when the packet type carries humidity. Otherwise it keeps its last value,
        /// and Reset does not clear it either.
        /// </summary>
        public uint Humidity
        {
            get { return _humidity; }
            set
            {
                if (value.Equals(_humidity))
                {
                    return;
                }

                _humidity = value;
                RaisePropertyChanged("Humidity");
            }
        }

        /// <summary>
        /// Set to 1 when the status reports a magnetic field and 0 otherwise, and only for the
        /// packet type that includes the Hall sensor.
        /// </summary>
        public int HallSensorState
        {
            get { return _hallSensorState; }
            set
            {
                if (value.Equals(_hallSensorState))
                {
                    return;
                }

                _hallSensorState = value;
                RaisePropertyChanged("HallSensorState");
            }
        }

        public uint Angle
        {
            get { return _angle; }
            set
            {
                if (value == _angle)
                {
                    return;
                }

                _angle = value;
                RaisePropertyChanged("Angle");
            }
        }

        public bool IsAlarmState
        {
            get { return _isAlarmState; }
            set
            {
                if (value == _isAlarmState)
                {
                    return;
                }

                _isAlarmState = value;
                RaisePropertyChanged("IsAlarmState");
            }
        }

        public bool HasTemeratureSensorError
        {
            get { return _hasTemeratureSensorError; }
            set
            {
                if (value == _hasTemeratureSensorError)
                {
                    return;
                }

                _hasTemeratureSensorError = value;
                RaisePropertyChanged("HasTemeratureSensorError");
            }
        }

        public bool HasLightSensorError
        {
            get { return _hasLightSensorError; }
            set
            {
                if (value == _hasLightSensorError)
                {
                    return;
                }

                _hasLightSensorError = value;
                RaisePropertyChanged("HasLightSensorError");
            }
        }

        public bool SupportsHumidity
        {
            get { return _supportsHumidity; }
            set
            {
                if (value == _supportsHumidity)
                {
                    return;
                }

                _supportsHumidity = value;
                RaisePropertyChanged("SupportsHumidity");
            }
        }

        public bool SupportsHallSensor
        {
            get { return _supportsHallSensor; }
            set
            {
                if (value == _supportsHallSensor)
                {
                    return;
                }

                _supportsHallSensor = value;
                RaisePropertyChanged("SupportsHallSensor");
            }
        }
        
        /// <summary>
        /// Bit flags from the latest packet. The error and magnetic-field flags are read from it
        /// with HasFlag.
        /// </summary>
        public BleAdmSensorStatus Status { get; private set; }

        #endregion

        #region Ctor

        /// <summary>
        /// Name is set to the default before Reset runs. The description converter is created after
        /// Reset, because Reset does not use it.
        /// </summary>
        public BleAdmSensorViewModel(IApplicationService applicationService, string address, int index)
            : base(applicationService, BleAutoCatchDeviceType.ADM, address, index)
        {
            Name = BleAdmSensorNameDefault;
            Reset();

            _enumToDescriptionConverter = new EnumDescriptionTypeConverter(typeof(BleAdmSensorType));

        }
        #endregion

        /// <summary>
        /// Sealed because the constructor calls it, so no subclass override can run on a half-built
        /// object. Angle, Humidity, HallSensorState and IsAlarmState are left untouched here.
        /// </summary>
        public sealed override void Reset()
        {
            base.Reset();

            SensorType = BleAdmSensorType.AdmUnknown;
            PacketType = BleAdm31PacketType.Unknown;
            SupportsHumidity = false;
            SupportsHallSensor = false;
            Temperature = 0;
            Light = 0;
            Status = BleAdmSensorStatus.NoFlags;

            // Each reading starts with the no-data text until UpdateSensorData finds data.
            TemperatureNoDataString = Resources.Converter_NoData_Text;
            LightNoDataString = Resources.Converter_NoData_Text;
            HallStateNoDataString = Resources.Converter_NoData_Text;

            HasTemeratureSensorError = false;
            HasLightSensorError = false;
        }

        #region Public methods

        /// <summary>
        /// Copies the common fields first, so the switch below can branch on the new SensorType and
        /// PacketType.
        /// </summary>
        public void UpdateSensorData(BleAdmSensorInfo bleAdmSensorInfo)
        {
            SensorType = bleAdmSensorInfo.SensorType;
            PacketType = bleAdmSensorInfo.PacketType;
            FirmwareVersion = bleAdmSensorInfo.FirmwareVersion;
            Voltage = bleAdmSensorInfo.Voltage;
            Rssi = bleAdmSensorInfo.Rssi;
            Status = bleAdmSensorInfo.Status;
            LastMessageTimeSec = bleAdmSensorInfo.LastMessageTimeSec;

            // Each sensor model fills only its own readings. Readings that do not apply keep their
            // previous values.
            switch (SensorType)
            {
                case BleAdmSensorType.Adm31:
                case BleAdmSensorType.Adm31BlackBox:
                case BleAdmSensorType.Adm35:
                    Temperature = bleAdmSensorInfo.Temperature;
                    Light = bleAdmSensorInfo.Light;

                    // Both humidity packet types carry humidity, but only the one that includes
                    // Hall data sets SupportsHallSensor. For example, TempLightHumidPacketType
                    // gives humidity true and Hall false.
                    SupportsHumidity = (PacketType == BleAdm31PacketType.TempLightHumidPacketType) ||
                                       (PacketType == BleAdm31PacketType.TempLightHumidHallPacketType);

                    SupportsHallSensor = PacketType == BleAdm31PacketType.TempLightHumidHallPacketType;

                    if (SupportsHumidity)
                    {
                        Humidity = bleAdmSensorInfo.Humidity;
                    }

                    if (SupportsHallSensor)
                    {
                        // Convert.ToInt32 turns the flag into 1 or 0 for binding.
                        HallSensorState = Convert.ToInt32(Status.HasFlag(BleAdmSensorStatus.MagneticFieldExists));
                    }

                    break;

                // The angle sensor reports no humidity or Hall data, so both support flags are
                // cleared. Temperature and Light keep whatever they held before.
                case BleAdmSensorType.Adm32:
                    Angle = bleAdmSensorInfo.Angle;

                    SupportsHallSensor = false;
                    SupportsHumidity = false;
                    break;

                // The SOS sensor only reports the alarm state.
                case BleAdmSensorType.Adm34Sos:
                    IsAlarmState = bleAdmSensorInfo.IsAlarmState;

                    SupportsHallSensor = false;
                    SupportsHumidity = false;
                    break;

                // For unknown types no reading is copied and the support flags keep their earlier
                // values.
                case BleAdmSensorType.AdmUnknown:
                case BleAdmSensorType.AdmUnknownCfg:
                    break;

                // Any other enum value is rejected, so a new sensor type must get its own case
                // here.
                default:
                    throw new NotSupportedException("Неизветный тип датчика BLE-датчика ADM при отображении данных");
            }

            // CheckDataPresence comes from the base class. Its result decides whether the readings
            // are shown or replaced by the no-data text.
            HasData = CheckDataPresence();

            if (!HasData)
            {
                // Without data the error flags are not recomputed and keep their last values.
                TemperatureNoDataString = Resources.Converter_NoData_Text;
                LightNoDataString = Resources.Converter_NoData_Text;
                HallStateNoDataString = Resources.Converter_NoData_Text;
            }
            else
            {
                // With data, a poll-error flag swaps the reading for the error text. A null string
                // lets the value itself be shown.
                HasTemeratureSensorError = Status.HasFlag(BleAdmSensorStatus.TemperatureSensorPollError);
                TemperatureNoDataString = HasTemeratureSensorError
                    ? Resources.Converter_NoData_Error
                    : null;

                HasLightSensorError = Status.HasFlag(BleAdmSensorStatus.LightSensorPollError);
                LightNoDataString = HasLightSensorError
                    ? Resources.Converter_NoData_Error
                    : null;

                // The Hall state has no error flag, so its placeholder is cleared whenever data is
                // present.
                HallStateNoDataString = null;

                // This only moves from false to true here. Once set, later packets without data
                // still take the branch below.
                if (!HasFirstData)
                {
                    HasFirstData = true;
                }
            }

            // This depends on HasFirstData, not on HasData, so the time and the real name stay
            // visible after any packet with data, even if the current one has none.
            if (HasFirstData)
            {
                CanShowLmt = LastMessageTimeSec < LmtMaxValueSec;
                // The name becomes the description of the reported type. The as-cast yields null
                // if the converter returns something other than a string.
                Name = _enumToDescriptionConverter.ConvertTo(SensorType, typeof(string)) as string;
            }
            else
            {
                // Before any packet has had data, the last-message time stays hidden and the
                // default name remains.
                CanShowLmt = false;
            }
        }

        #endregion
    }
}
