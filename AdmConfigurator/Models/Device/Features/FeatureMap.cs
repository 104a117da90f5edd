using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Device.Features.BlackBoxFlashMemories;
using NLog;

namespace AdmConfigurator.Models.Device.Features
{
    /// <summary>
    /// Карта возможностей устройства. Хранит информацию о поддерживаемых устройством возможностях.
    /// </summary>
    internal class FeatureMap : IFeatureMap
    {
        /// <summary>
        /// Фрагмент имени модели, по которому определяется использование встроенного в тахограф Mitevex101
        /// </summary>
        private const string ModelNameFeatureMarker_IsTachoEmbeddedDevice = "MITEVEX101";

        /// <summary>
        /// Фрагмент имени модели, по которому определяется 3G ревизия
        /// </summary>
        private const string ModelNameFeatureMarker_3G = "3G";

        /// <summary>
        /// Фрагмент имени модели, по которому определяется динамическое расширение возможностей устройства:
        /// возможность мониторинга бортового питания по шлейфу ACC
        /// </summary>
        private const string ModelNamePowerVoltageMonitoringDynamicallyDetectedMarker = "VPOW";

        /// <summary>
        /// Фрагмент имени модели, по которому определяется динамическое расширение возможностей устройства:
        /// количество релейных выходов - 1
        /// </summary>
        private const string ModelNameOutputDynamicallyDetectedMarker = "VPOW 2";

        /// <summary>
        /// Фрагмент имени модели, по которому определяется динамическое расширение возможностей устройства:
        /// устройство является версией на SC8068, в том чиcле все-в-одном трекером
        /// </summary>
        private const string ModelNameSim868AllInOneTrackerDetectedMarker = "SC";

        /// <summary>
        /// Начальное количество возможностей устройства, необходимое для инициализации словаря
        /// </summary>
        private const int InitialFeaturesCount = 100;

        #region Свойства устройств, используемые для динамического расширения их возможностей из-за технических доработок

        /// <summary>
        /// Максимально поддерживаемое количество BLE датчиков MITEVEX
        /// </summary>
        private const int MaxBleAdmSensorCount = 5;

        /// <summary>
        /// Максимально поддерживаемое количество BLE датчиков уровня топлива
        /// </summary>
        private const int MaxBleFuelSensorCount = 3;

        #endregion

        private readonly ILogger _errorLogger = LogManager.GetLogger("ErrorLogger");

        /// <summary>
        /// The key is the feature, then the device type. The value is (first supported firmware,
        /// end bound). The end bound is exclusive, as HasFeature shows.
        /// </summary>
        private readonly Dictionary<FeatureType, Dictionary<DeviceType, Tuple<uint, uint>>> _deviceFeatures;

        /// <summary>
        /// This stays null until Initialize runs. While it is null, HasFeature reports every
        /// registered feature as unsupported.
        /// </summary>
        private IDeviceIdentification _deviceId;

        /// <summary>
        /// Конструктор
        /// </summary>
        public FeatureMap()
        {

            // The table is built once from attributes on the FeatureType members. A member without
            // HardwareSupportStart is never entered, and HasFeature throws ConfiguratorException
            // when asked about it. A new feature therefore needs that attribute before it can be
            // queried.
            _deviceFeatures = new Dictionary<FeatureType, Dictionary<DeviceType, Tuple<uint, uint>>>(FeatureMap.InitialFeaturesCount);
            
            Type enumType = typeof (FeatureType);
            foreach (object value in Enum.GetValues(enumType))
            {                 
                MemberInfo[] members = enumType.GetMember(value.ToString());
                var feature = (FeatureType) value;

                // A feature already in the table raises ConfiguratorException and aborts
                // construction. It does not silently keep one of the entries.
                if (_deviceFeatures.ContainsKey(feature))
                {
                    throw new ConfiguratorException(string.Format("Попытка повтороного добавления возможности устройства {0}", feature));
                }

                // Получение всех атрибутов, указанных у каждой возможности
                object[] attributes = members[0].GetCustomAttributes(typeof(HardwareSupportStartAttribute), false);
                // Without a start attribute the feature is left out of the table entirely.
                if (attributes.Length == 0)
                {
                    continue;
                }

                // Получение атрибута, определяющего минимальные версии прошивок, на которых реализована возможность
                var startAttr = (HardwareSupportStartAttribute)attributes[0];
                if (startAttr == null)
                {
                    continue;
                }

                // Список версий устройств, начиная с которых есть возможность
                Dictionary<DeviceType, uint> featureStartFirmwareByDevice = startAttr.Devices;

                // Пока для возможностей (т.е. фич устройства) оставлены только минимальные номера поддерживаемых прошивок,
                // максимальную версию можно задать только дополнительным аттрибутом HardwareSupportEnd
                Dictionary<DeviceType, uint> featureEndFirmwareByDevice = null;
                // The end attribute is optional. A device type listed only in it, and not in the
                // start attribute, is ignored.
                attributes = members[0].GetCustomAttributes(typeof(HardwareSupportEndAttribute), false);
                if (attributes.Length != 0)
                {
                    startAttr = (HardwareSupportEndAttribute)attributes[0];
                    if (startAttr != null)
                    {
                        featureEndFirmwareByDevice = startAttr.Devices;
                    }
                }
                bool wasFeatureEndSpecified = featureEndFirmwareByDevice != null && featureEndFirmwareByDevice.Count > 0;

                // Перепаковка диапазонов версий прошивок определенной возможности в DeviceType => tuple формат для быстрой работы в рантайме 
                var devices = new Dictionary<DeviceType, Tuple<uint, uint>>();
                foreach (DeviceType deviceType in featureStartFirmwareByDevice.Keys)
                {
                    uint startFirmwareVersion = featureStartFirmwareByDevice[deviceType];
                    // With no end entry the bound is 255, and it is exclusive, so firmware 255
                    // itself never qualifies.
                    uint endFirmwareVersion = FeatureMap.MaxSupportedFirmwareVersion;

                    if (wasFeatureEndSpecified && featureEndFirmwareByDevice.ContainsKey(deviceType))
                    {
                        endFirmwareVersion = featureEndFirmwareByDevice[deviceType];
                    }

                    // Example: start 12 and no end entry mean the feature is supported on firmware
                    // 12 through 254.
                    devices.Add(deviceType, new Tuple<uint, uint>(startFirmwareVersion, endFirmwareVersion));
                }

                _deviceFeatures.Add(feature, devices);
            }
        }

        /// <summary>
        /// Максимально поддерживаемая версия прошивки
        /// </summary>
        private const uint MaxSupportedFirmwareVersion = 255;

        /// <summary>
        /// This must run before any count or flag is read, because every property keeps its default
        /// until then. Calling it again recomputes them for the new identification.
        /// </summary>
        public void Initialize(DeviceIdentificationData deviceIdentificationData)
        {
            if (deviceIdentificationData == null)
            {
                throw new ArgumentNullException("deviceIdentificationData");
            }

            var deviceIdentification = new DeviceIdentification(deviceIdentificationData.DeviceType, deviceIdentificationData.FirmwareVersion);
            // This is assigned before any HasFeature call below. Otherwise those calls would all
            // return false.
            _deviceId = deviceIdentification;

            SimMaxCount = HasFeature(FeatureType.SecondSimSupport) ? 2 : 1;
            ServerMaxCount = HasFeature(FeatureType.MultiServerSupport) ? 2 : 1;

            DeviceType deviceType = deviceIdentification.DeviceType;

            ConfigureAuthorizationSettings();
            // This must come before ConfigureProtocolFeatures, which reads AnalogInputsCount for
            // several device types.
            ConfigurePortsAndSensors(deviceType);
            ConfigureProtocolFeatures(deviceType);

            // ModelName must not be null. All markers are upper case, so upper-casing the name
            // makes the matches case-insensitive.
            string modelName = deviceIdentificationData.ModelName.ToUpper();
            Has3GSupport = modelName.Contains(ModelNameFeatureMarker_3G);
            IsTachoEmbeddedDevice = modelName.Contains(ModelNameFeatureMarker_IsTachoEmbeddedDevice);
            PowerVoltageMonitoringDynamiclyDetected = modelName.Contains(ModelNamePowerVoltageMonitoringDynamicallyDetectedMarker);
            // A name containing "VPOW 2" also contains "VPOW", so both this flag and the
            // voltage-monitoring flag are set for it.
            OutputDynamiclyDetected = modelName.Contains(ModelNameOutputDynamicallyDetectedMarker);
            // This is a plain substring test: any model name with "SC" anywhere in it sets the
            // flag.
            IsScVersionOfAllInOneTracker = modelName.Contains(ModelNameSim868AllInOneTrackerDetectedMarker);
            
            // This override has to come after ConfigurePortsAndSensors, because that method resets
            // OutputsCount for every device.
            if (OutputDynamiclyDetected)
            {
                OutputsCount = 1;
            }
        }

        /// <summary>
        /// Конфигурирование возможностей связанных с авторизацией устройства (поддержка номеров телефонов и пр.)
        /// </summary>
        private void ConfigureAuthorizationSettings()
        {
            // Without phone-number settings the count is zero, whatever the reduced-count feature
            // says.
            if (!HasFeature(FeatureType.AuthorizationPhoneNumberSettings))
            {
                AuthorizedPhonesCount = 0;
            }
            else if (HasFeature(FeatureType.AuthorizedPhoneNumbersReducedCount))
            {
                AuthorizedPhonesCount = 3;
            }
            else
            {
                AuthorizedPhonesCount = 4;
            }
        }

        public bool HasFeature(FeatureType featureType)
        {
            // The lookup runs before the null-device check. An unregistered feature therefore
            // throws even before Initialize.
            if (!_deviceFeatures.TryGetValue(featureType, out var firmwareBoundsByDevice))
            {
                throw new ConfiguratorException($"Не удалось найти фичу {featureType} в словаре");
            }
            
            if (_deviceId == null)
            {
                return false;
            }

            var deviceType = _deviceId.DeviceType;
            var deviceFirmwareVersion = _deviceId.FirmwareVersion;

            // A device type absent from the feature's attributes means the feature is unsupported;
            // it is not an error.
            if (!firmwareBoundsByDevice.TryGetValue(deviceType, out var deviceFirmwareBounds))
            {
                // Если вдруг нужный тип устройства в таблице не указан - возможность не поддерживается.
                return false;                
            }

            if (deviceFirmwareBounds == null)
            {
                throw new ConfiguratorException($"Не удалось найти диапазон поддерживаемых прошивок фичи {featureType} для устройства {_deviceId.DeviceType}");
            }

            // The start bound is inclusive and the end bound exclusive. With bounds (12, 20),
            // firmware 12 through 19 qualifies and 20 does not.
            return deviceFirmwareVersion >= deviceFirmwareBounds.Item1 && deviceFirmwareVersion < deviceFirmwareBounds.Item2;
        }

        /// <summary>
        /// Конфигурирование портов устройства и сенсоров
        /// </summary>
        private void ConfigurePortsAndSensors(DeviceType deviceType)
        {
            // These defaults are set before the switch, so branches that don't set RS-232 ports or
            // outputs keep zero. Pulse inputs, Omnicomm sensors and BLE counts set in the switch
            // are assigned again below, and those later assignments decide the final values.
            Adm20ReaderMaxCount = 5;
            Rs232PortsCount = 0;
            OutputsCount = 0;

            // Базовые параметры портов и датчиков, зависящих от конкретного типа устройства
            switch (deviceType)
            {
                case DeviceType.Adm50:
                case DeviceType.AdmP50:
                    AnalogInputsCount = 0;
                    BleAdmSensorCount = MaxBleAdmSensorCount;
                    BleFuelSensorCount = MaxBleFuelSensorCount;
                    break;
                case DeviceType.Adm007:
                case DeviceType.Adm007BLE:
                    AnalogInputsCount = 1;
                    break;
                case DeviceType.Adm333:
                case DeviceType.Adm333BLE:
                case DeviceType.Adm333V2:
                    AnalogInputsCount = 2;
                    OutputsCount = 1;
                    break;
                case DeviceType.Adm100:
                case DeviceType.Adm300:
                    AnalogInputsCount = 2;
                    OutputsCount = 1;
                    break;
                case DeviceType.Adm600:
                    AnalogInputsCount = 6;
                    Rs232PortsCount = 1;
                    OutputsCount = 4;
                    break;
                case DeviceType.Adm700:
                    AnalogInputsCount = 6;
                    Rs232PortsCount = 2;
                    OutputsCount = 4;
                    break;
                case DeviceType.Adm500:
                    AnalogInputsCount = 2;
                    PulseInputsCount = 2;
                    OutputsCount = 2;
                    OmnicomFuelSensorsCount = 3;
                    BleAdmSensorCount = MaxBleAdmSensorCount;
                    BleFuelSensorCount = MaxBleFuelSensorCount;                    
                    break;
                default:
                    throw new NotSupportedException(string.Format("Неизветный тип устройства при конфигурации портов: {0}", deviceType));
            }

            // Импульсные входы и датчики уровня топлива Omnicomm есть не у всех типов устройств
            if (!(deviceType == DeviceType.Adm50 || deviceType == DeviceType.AdmP50 ||
                  deviceType == DeviceType.Adm007 || deviceType == DeviceType.Adm007BLE ||
                  deviceType == DeviceType.Adm333BLE))
            {
                // Adm333 and Adm333V2 get three Omnicomm sensors but no pulse inputs. Every other
                // type reaching this point gets two pulse inputs and three Omnicomm sensors.
                if (deviceType == DeviceType.Adm333 || deviceType == DeviceType.Adm333V2)
                {
                    PulseInputsCount = 0;
                    OmnicomFuelSensorsCount = 3;
                }
                else
                {
                    PulseInputsCount = 2;
                    OmnicomFuelSensorsCount = 3;
                }
            }
            else
            {
                PulseInputsCount = 0;
                OmnicomFuelSensorsCount = 0;
            }

            // This depends on _deviceId already being set by Initialize.
            FuelUnitedSensorCount = HasFeature(FeatureType.FuelUnitedSensor) ? 3 : 0;

            // У некоторых устройств присутствуют перезаписи возможностей конкретных номеров
            BleAdmSensorCount = (deviceType == DeviceType.Adm007BLE ||
                                 deviceType == DeviceType.Adm333BLE ||
                                 deviceType == DeviceType.Adm333V2 ||
                                 deviceType == DeviceType.Adm500 ||
                                 deviceType == DeviceType.AdmP50) ? MaxBleAdmSensorCount : 0;
            // This assignment and the BLE assignment before it override what the switch set. For
            // example, Adm50 ends with zero BLE sensors, while Adm333V2 gets the maximum of each.
            BleFuelSensorCount = (deviceType == DeviceType.Adm007BLE ||
                                  deviceType == DeviceType.Adm333BLE ||
                                  deviceType == DeviceType.Adm333V2 ||
                                  deviceType == DeviceType.Adm500 ||
                                  deviceType == DeviceType.AdmP50) ? MaxBleFuelSensorCount : 0;
        }

        /// <summary>
        /// Конфигурирование возможностей, связанных с обменом данными с сервером
        /// </summary>
        private void ConfigureProtocolFeatures(DeviceType deviceType)
        {
            // A value of -1 marks that the reading isn't carried in any analog input for this
            // device. Each branch overwrites only the values that apply to it.
            ProtocolUsedAnalogInputsCount = 0;
            GsmSignalPollDataAinIndex = -1;
            BoardTemperaturePollDataAinIndex = -1;

            switch (deviceType)
            {
                // With BoardTemperaturePollDataV2 the temperature moves from AIN3 to AIN0, while
                // the used count stays 4.
                case DeviceType.AdmP50:
                    ProtocolUsedAnalogInputsCount = 4;
                    BoardTemperaturePollDataAinIndex = 3;
                    if (HasFeature(FeatureType.BoardTemperaturePollDataV2))
                    {
                        // В новых прошивках температура борта передается в AIN0
                        BoardTemperaturePollDataAinIndex = 0;
                    }
                    if (HasFeature(FeatureType.GsmSignalLevelDisplay))
                    {
                        GsmSignalPollDataAinIndex = 2;
                    }
                    break;
                case DeviceType.Adm50:
                    BoardTemperaturePollDataAinIndex = 0;
                    // Each richer feature widens the used inputs: 3 with GSM level, 2 with battery
                    // percent, otherwise 1. Temperature is always in AIN0.
                    if (HasFeature(FeatureType.GsmSignalLevelDisplay))
                    {
                        ProtocolUsedAnalogInputsCount = 3;
                        GsmSignalPollDataAinIndex = 2;
                    }
                    else if (HasFeature(FeatureType.BatteryVoltageLevelPercent))
                    {
                        ProtocolUsedAnalogInputsCount = 2;
                    }
                    else
                    {
                        ProtocolUsedAnalogInputsCount = 1;
                    }
                    break;
                case DeviceType.Adm007:
                case DeviceType.Adm007BLE:
                    if (HasFeature(FeatureType.GsmSignalLevelDisplay))
                    {
                        ProtocolUsedAnalogInputsCount = 2;
                        GsmSignalPollDataAinIndex = 1;
                    }
                    else
                    {
                        // This takes AnalogInputsCount set for this type in
                        // ConfigurePortsAndSensors, which is 1.
                        ProtocolUsedAnalogInputsCount = AnalogInputsCount;
                    }

                    // При поддержке мониторинга температуры борта она передается в дополнительном AIN
                    if (HasFeature(FeatureType.BoardTemperatureMonitoring))
                    {
                        // This overrides the count set just above. Temperature sits at index 3, so
                        // four inputs are used whether or not GSM level is supported.
                        BoardTemperaturePollDataAinIndex = 3;
                        ProtocolUsedAnalogInputsCount = 4;
                    }
                    break;
                case DeviceType.Adm333:
                case DeviceType.Adm333BLE:
                case DeviceType.Adm333V2:
                case DeviceType.Adm500:
                    ProtocolUsedAnalogInputsCount = 4;
                    GsmSignalPollDataAinIndex = 2;
                    BoardTemperaturePollDataAinIndex = 3;
                    break;
                case DeviceType.Adm100:
                case DeviceType.Adm300:
                case DeviceType.Adm600:
                case DeviceType.Adm700:
                    // This relies on AnalogInputsCount from ConfigurePortsAndSensors: 2 for Adm100
                    // and Adm300, 6 for Adm600 and Adm700.
                    ProtocolUsedAnalogInputsCount = AnalogInputsCount;
                    break;
                default:
                    throw new NotSupportedException(string.Format("Неизветный тип устройства при парсинге конфигурации протокола: {0}", deviceType));
            }
        }

        #region Перечень свойств, учитываемых при построении GUI конфигурации

        /// <summary>
        /// Максимальное поддерживаемое количество настроек SIM
        /// </summary>
        public int SimMaxCount { get; private set; }

        /// <summary>
        /// Максимальное поддерживаемое количество настроек сервера
        /// </summary>
        public int ServerMaxCount { get; private set; }

        /// <summary>
        /// Количество аналоговых (0-10V) входов устройства
        /// </summary>
        public int AnalogInputsCount { get; private set; }

        /// <summary>
        /// Количество импульсных (0-5000Hz) входов устройства
        /// </summary>
        public int PulseInputsCount { get; private set; }

        /// <summary>
        /// Количество выходов устройства
        /// </summary>
        public int OutputsCount { get; private set; }

        /// <summary>
        /// Количество настраиваемых RS-232 портов устройства (доступно на Mitevex600, Mitevex700)
        /// </summary>
        public int Rs232PortsCount { get; private set; }

        /// <summary>
        /// Количество настраиваемых датчиков уровня топлива Omnicomm
        /// </summary>
        public int OmnicomFuelSensorsCount { get; private set; }

        /// <summary>
        /// Максимальное количество считывателей MITEVEX-RC, которые можно назначить для устройства.
        /// </summary>
        public int Adm20ReaderMaxCount { get; private set; }

        /// <summary>
        /// Признак наличия встроенного тахографа MITEVEX101
        /// </summary>
        public bool IsTachoEmbeddedDevice { get; private set; }

        /// <summary>
        /// Признак наличия в устройстве 3G модема.
        /// </summary>
        public bool Has3GSupport { get; private set; }

        #endregion

        #region Перечень свойств, учитываемых при обработке протокола
            
        /// <summary>
        /// Колиество аналоговых входов, используемых при передаче данных внутреннему протоколу с сервером
        /// </summary>
        public int ProtocolUsedAnalogInputsCount { get; private set; }

        /// <summary>
        /// Индекс AIN, по которому передается сила сигнала GSM сети в момент опроса
        /// </summary>
        public int GsmSignalPollDataAinIndex { get; private set; }

        /// <summary>
        /// Индекс AIN, по которому передается температура борта в момент опроса
        /// </summary>
        public int BoardTemperaturePollDataAinIndex { get; private set; }

        /// <summary>
        /// Признак того, что устройство является расширенной версией с мониторингом бортового напряжения
        /// </summary>
        public bool PowerVoltageMonitoringDynamiclyDetected { get; private set; }

        /// <summary>
        /// Признак того, что устройство является расширенной версией с одним дискретным выходом
        /// </summary>
        public bool OutputDynamiclyDetected { get; private set; }

        /// <summary>
        /// Признак того, что устройство является версией на SC8068, в том чиcле все-в-одном трекером
        /// </summary>
        public bool IsScVersionOfAllInOneTracker { get; private set; }

        #endregion

        #region Дополнительно добавленные возможности устройств, учитывая аппартные доработки от версии к версии

        /// <summary>
        /// Максимальное количество BLE датчиков MITEVEX
        /// </summary>
        public int BleAdmSensorCount { get; private set; }

        /// <summary>
        /// Максимальное количество BLE датчиков уровня топлива
        /// </summary>
        public int BleFuelSensorCount { get; private set; }


        /// <summary>
        /// Количество подключенных датчиков, работающих на прокол с новым форматом опроса
        /// </summary>
        public int FuelUnitedSensorCount { get; private set; }

        #endregion

        #region Другие настройки устройств

        /// <summary>
        /// Максимально разрешённое кол-во телефонных номеров
        /// </summary>
        public int AuthorizedPhonesCount { get; private set; }

        public IBlackBoxFlashMemory BlackBoxFlashMemory { get; private set; }

        #endregion
    }
}
