/*
 * Mirrors the CAN-Log readings polled from the device into bindable properties and keeps the
 * CAN-Log on/off switch in step with the sensor settings of the loaded or saved configuration. The
 * constructor subscribes every handler to the default Messenger by string token, so all later work
 * is driven by messages. DevicePolled copies the numeric values of CanLogData and splits its three
 * flag enums into booleans through SetFlags. DeviceIsPreparedForWork sets
 * HasMonitoringCanLogParametersFeature from the feature map. The loading, read-and-loaded and
 * saving messages translate between SensorSettings.CanLogMode and IsCanLogEnabled, raising and
 * then clearing the deprecated-mode warning along the way.
 */
using AdmConfigurator.Models;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Commands.Poll;
using AdmConfigurator.Models.Device.Commands.Poll.CanLog;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.SensorSettings;
using AdmConfigurator.Models.Device.Features;
using GalaSoft.MvvmLight.Messaging;

namespace AdmConfigurator.ViewModels.Sensors
{
    /// <summary>
    /// Every property setter compares the new value with its field and returns early when they are
    /// equal, so a poll that repeats the previous readings raises no PropertyChanged events at all.
    /// The configuration service is passed to the base class as well as kept in a field here.
    /// </summary>
    internal class CanLogMonitoringViewModel : ViewModelBase
    {
        #region fields

        /// <summary>
        /// Starts true only when the view model is built for an Rs232 port, is overwritten by
        /// OnConfigurationLoading, and is turned into CanLogMode.COM or CanLogMode.None by
        /// OnConfigurationSaving.
        /// </summary>
        private bool _isCanLogEnabled;
        /// <summary>
        /// Set by SetCanLogDeprecatedModeWarning when a loaded configuration holds a CAN-Log mode
        /// that is neither None nor COM, and reset to false at the start of every save.
        /// </summary>
        private bool _needCanLogDepricatedModeWarning;
        /// <summary>
        /// Snapshot of IsCanLogEnabled, taken in the constructor and again at the end of each
        /// OnConfigurationLoading that does not return early. Edits to IsCanLogEnabled do not touch
        /// it, so the two can differ until the next load.
        /// </summary>
        private bool _isCanLogConfiguredOnDevice;
        /// <summary>
        /// Remains false until a DeviceIsPreparedForWork message reaches OnDevicePrepared.
        /// </summary>
        private bool _hasMonitoringCanLogParametersFeature;
        private string _canLogModeDescription;

        private uint _fuelConsumption; // [л/1000км] расход топлива. Если ЭБУ не передает информацию об
        // израсходованном топливе, то данное поле содержит 0xFFFF.
        // Если вычисленное значение превышает 0xFFFE, то данное поле
        // содержит 0xFFFE.

        private uint _engineSpeed; // [об/мин] обороты двигателя
        private uint _engineTemperature; // [°C] температура двигателя
        private uint _engineWorkingTime; // [ч] время работы
        private uint _odometer; // [км] пробег автомобиля
        private uint _fuelLevel; // [%] уровень топлива

        /// <summary>
        /// The five load values and the agricultural and engine-load values below are copied
        /// unchanged from CanLogData on each poll; this class applies no scaling or range checks to
        /// them.
        /// </summary>
        private uint _load1;
        private uint _load2;
        private uint _load3;
        private uint _load4;
        private uint _load5;
        private uint _reaperTime;
        private uint _areaCleaned;
        private uint _harvestCount;
        private uint _grainWet;
        private uint _engineLoad;
        private uint _adBlue;

        /// <summary>
        /// The state booleans from here to _dynamicIgnitionOn come from single members of
        /// CanLogStateFlags and are rewritten together on every poll by SetFlags.
        /// </summary>
        private bool _doorDriver;
        private bool _doorAllPassengers;
        private bool _doorBack;
        private bool _doorFront;
        private bool _brakeHand;
        private bool _brakeFoot;
        private bool _engineWorking;
        private bool _webasto;
        private bool _ignitionOn;
        private bool _alarmAlert;
        private bool _vehicleLocked;
        private bool _ignitionKey;
        private bool _doorFrontPassenger;
        private bool _doorBackPassengers;
        private bool _dynamicIgnitionOn;

        /// <summary>
        /// The booleans from here to _srs come from CanLogCrashFlags through SetFlags.
        /// </summary>
        private bool _beltDriver;
        private bool _beltPassenger;
        private bool _esp;
        private bool _candle;
        private bool _fap;
        private bool _epc;
        private bool _markerLights;
        private bool _lightFar;
        private bool _lightNear;
        private bool _checkEngine;
        private bool _outLight;
        private bool _wheelPressure;
        private bool _breakWear;
        private bool _alert;
        private bool _abs;
        private bool _fuelLow;
        private bool _stop;
        private bool _oil;
        private bool _coolerTemp;
        private bool _breakSystem;
        private bool _battery;
        private bool _srs;

        /// <summary>
        /// These two come from CanLogAgriculturalVehicleFlags through SetFlags.
        /// </summary>
        private bool _reaper;
        private bool _grainDrop;
        #endregion

        /// <summary>
        /// OnDevicePrepared, OnConfigurationLoading and OnConfigurationSaving query this map each
        /// time they run instead of caching a result.
        /// </summary>
        private readonly IFeatureMap _featureMap;
        /// <summary>
        /// In this class it is used only to report a parameter change after a configuration with a
        /// deprecated CAN-Log mode is read and loaded.
        /// </summary>
        private readonly IConfigurationService _configurationService;
        /// <summary>
        /// Fixed at construction. Any value other than Rs232 makes the load and save handlers
        /// return without touching the CAN-Log settings.
        /// </summary>
        private readonly PortType _portType;

        #region properties

        /// <summary>
        /// Of all the properties here, only this one carries the attribute, and it is the only one
        /// written back into the sensor settings when the configuration is saved.
        /// </summary>
        [NotifyConfigurationChanged]
        public bool IsCanLogEnabled
        {
            get { return _isCanLogEnabled; }
            set
            {
                // The equality guard stops redundant notifications. Setting true when the value is
                // already true returns here and raises nothing.
                if (value == _isCanLogEnabled)
                    return;

                _isCanLogEnabled = value;
                RaisePropertyChanged("IsCanLogEnabled");
            }
        }

        /// <summary>
        /// Becomes true when the loaded mode is anything but COM or None.
        /// OnConfigurationReadAndLoaded then reports a parameter change, and the next save rewrites
        /// the mode as COM.
        /// </summary>
        public bool NeedCanLogDepricatedModeWarning
        {
            get { return _needCanLogDepricatedModeWarning; }
            set
            {
                if (value == _needCanLogDepricatedModeWarning)
                    return;

                _needCanLogDepricatedModeWarning = value;
                RaisePropertyChanged("NeedCanLogDepricatedModeWarning");
            }
        }

        /// <summary>
        /// Keeps the enabled state as it was when the configuration was last loaded, so it still
        /// differs from IsCanLogEnabled when the user has toggled that switch but not reloaded.
        /// </summary>
        public bool IsCanLogConfiguredOnDevice
        {
            get { return _isCanLogConfiguredOnDevice; }
            set
            {
                if (value == _isCanLogConfiguredOnDevice)
                    return;

                _isCanLogConfiguredOnDevice = value;
                RaisePropertyChanged("IsCanLogConfiguredOnDevice");
            }
        }

        /// <summary>
        /// Свойство, отвечающее за наличие функциональности мониторинга значений CAN-Log.
        /// true - функциональность присутствует и вкладка мониторинга значений CAN-Log будет отображаться.
        /// </summary>
        public bool HasMonitoringCanLogParametersFeature
        {
            get { return _hasMonitoringCanLogParametersFeature; }
            set
            {
                if (value == _hasMonitoringCanLogParametersFeature)
                    return;

                _hasMonitoringCanLogParametersFeature = value;
                RaisePropertyChanged("HasMonitoringCanLogParametersFeature");
            }
        }

        /// <summary>
        /// Only the equality guard and the notification apply here. This class never assigns the
        /// value itself.
        /// </summary>
        public string CanLogModeDescription
        {
            get { return _canLogModeDescription; }
            set
            {
                if (value == _canLogModeDescription)
                    return;

                _canLogModeDescription = value;
                RaisePropertyChanged("CanLogModeDescription");
            }
        }

        /// <summary>
        /// The sentinel values described at the backing field reach this property unchanged, so
        /// whatever displays it has to recognise them.
        /// </summary>
        public uint FuelConsumption
        {
            get { return _fuelConsumption; }
            set
            {
                if (value == _fuelConsumption)
                    return;

                _fuelConsumption = value;
                RaisePropertyChanged("FuelConsumption");
            }
        }

        /// <summary>
        /// Like the other numeric readings, this is overwritten only when a poll carries non-null
        /// CanLogData. A poll without CAN-Log data leaves the last value in place.
        /// </summary>
        public uint EngineSpeed
        {
            get { return _engineSpeed; }
            set
            {
                if (value == _engineSpeed)
                    return;

                _engineSpeed = value;
                RaisePropertyChanged("EngineSpeed");
            }
        }

        public uint EngineTemperature
        {
            get { return _engineTemperature; }
            set
            {
                if (value == _engineTemperature)
                    return;

                _engineTemperature = value;
                RaisePropertyChanged("EngineTemperature");
            }
        }

        public uint EngineWorkingTime
        {
            get { return _engineWorkingTime; }
            set
            {
                if (value == _engineWorkingTime)
                    return;

                _engineWorkingTime = value;
                RaisePropertyChanged("EngineWorkingTime");
            }
        }

        public uint Odometer
        {
            get { return _odometer; }
            set
            {
                if (value == _odometer)
                    return;

                _odometer = value;
                RaisePropertyChanged("Odometer");
            }
        }

        public uint FuelLevel
        {
            get { return _fuelLevel; }
            set
            {
                if (value == _fuelLevel)
                    return;

                _fuelLevel = value;
                RaisePropertyChanged("FuelLevel");
            }
        }

        /// <summary>
        /// Load1 through Load5 are filled in order from the matching CanLogData members on each
        /// poll.
        /// </summary>
        public uint Load1
        {
            get { return _load1; }
            set
            {
                if (value == _load1)
                    return;

                _load1 = value;
                RaisePropertyChanged("Load1");
            }
        }

        public uint Load2
        {
            get { return _load2; }
            set
            {
                if (value == _load2)
                    return;

                _load2 = value;
                RaisePropertyChanged("Load2");
            }
        }

        public uint Load3
        {
            get { return _load3; }
            set
            {
                if (value == _load3)
                    return;

                _load3 = value;
                RaisePropertyChanged("Load3");
            }
        }

        public uint Load4
        {
            get { return _load4; }
            set
            {
                if (value == _load4)
                    return;

                _load4 = value;
                RaisePropertyChanged("Load4");
            }
        }

        public uint Load5
        {
            get { return _load5; }
            set
            {
                if (value == _load5)
                    return;

                _load5 = value;
                RaisePropertyChanged("Load5");
            }
        }

        /// <summary>
        /// ReaperTime, AreaCleaned, HarvestCount and GrainWet are copied from CanLogData regardless
        /// of the agricultural flags. A vehicle without those values still shows whatever numbers
        /// the poll carries.
        /// </summary>
        public uint ReaperTime
        {
            get { return _reaperTime; }
            set
            {
                if (value == _reaperTime)
                    return;

                _reaperTime = value;
                RaisePropertyChanged("ReaperTime");
            }
        }

        public uint AreaCleaned
        {
            get { return _areaCleaned; }
            set
            {
                if (value == _areaCleaned)
                    return;

                _areaCleaned = value;
                RaisePropertyChanged("AreaCleaned");
            }
        }

        public uint HarvestCount
        {
            get { return _harvestCount; }
            set
            {
                if (value == _harvestCount)
                    return;

                _harvestCount = value;
                RaisePropertyChanged("HarvestCount");
            }
        }

        public uint GrainWet
        {
            get { return _grainWet; }
            set
            {
                if (value == _grainWet)
                    return;

                _grainWet = value;
                RaisePropertyChanged("GrainWet");
            }
        }

        public uint EngineLoad
        {
            get { return _engineLoad; }
            set
            {
                if (value == _engineLoad)
                    return;

                _engineLoad = value;
                RaisePropertyChanged("EngineLoad");
            }
        }

        public uint AdBlue
        {
            get { return _adBlue; }
            set
            {
                if (value == _adBlue)
                    return;

                _adBlue = value;
                RaisePropertyChanged("AdBlue");
            }
        }

        /// <summary>
        /// The door, brake, ignition and similar booleans are never set by the user. SetFlags
        /// recomputes each of them from the state flags on every poll.
        /// </summary>
        public bool DoorDriver
        {
            get { return _doorDriver; }
            set
            {
                if (value == _doorDriver)
                    return;

                _doorDriver = value;
                RaisePropertyChanged("DoorDriver");
            }
        }

        public bool DoorAllPassengers
        {
            get { return _doorAllPassengers; }
            set
            {
                if (value == _doorAllPassengers)
                    return;

                _doorAllPassengers = value;
                RaisePropertyChanged("DoorAllPassengers");
            }
        }

        public bool DoorBack
        {
            get { return _doorBack; }
            set
            {
                if (value == _doorBack)
                    return;

                _doorBack = value;
                RaisePropertyChanged("DoorBack");
            }
        }

        public bool DoorFront
        {
            get { return _doorFront; }
            set
            {
                if (value == _doorFront)
                    return;

                _doorFront = value;
                RaisePropertyChanged("DoorFront");
            }
        }

        public bool BrakeHand
        {
            get { return _brakeHand; }
            set
            {
                if (value == _brakeHand)
                    return;

                _brakeHand = value;
                RaisePropertyChanged("BrakeHand");
            }
        }

        public bool BrakeFoot
        {
            get { return _brakeFoot; }
            set
            {
                if (value == _brakeFoot)
                    return;

                _brakeFoot = value;
                RaisePropertyChanged("BrakeFoot");
            }
        }

        public bool EngineWorking
        {
            get { return _engineWorking; }
            set
            {
                if (value == _engineWorking)
                    return;

                _engineWorking = value;
                RaisePropertyChanged("EngineWorking");
            }
        }

        public bool Webasto
        {
            get { return _webasto; }
            set
            {
                if (value == _webasto)
                    return;

                _webasto = value;
                RaisePropertyChanged("Webasto");
            }
        }

        public bool IgnitionOn
        {
            get { return _ignitionOn; }
            set
            {
                if (value == _ignitionOn)
                    return;

                _ignitionOn = value;
                RaisePropertyChanged("IgnitionOn");
            }
        }

        public bool AlarmAlert
        {
            get { return _alarmAlert; }
            set
            {
                if (value == _alarmAlert)
                    return;

                _alarmAlert = value;
                RaisePropertyChanged("AlarmAlert");
            }
        }

        public bool VehicleLocked
        {
            get { return _vehicleLocked; }
            set
            {
                if (value == _vehicleLocked)
                    return;

                _vehicleLocked = value;
                RaisePropertyChanged("VehicleLocked");
            }
        }

        public bool IgnitionKey
        {
            get { return _ignitionKey; }
            set
            {
                if (value == _ignitionKey)
                    return;

                _ignitionKey = value;
                RaisePropertyChanged("IgnitionKey");
            }
        }

        public bool DoorFrontPassenger
        {
            get { return _doorFrontPassenger; }
            set
            {
                if (value == _doorFrontPassenger)
                    return;

                _doorFrontPassenger = value;
                RaisePropertyChanged("DoorFrontPassenger");
            }
        }

        public bool DoorBackPassengers
        {
            get { return _doorBackPassengers; }
            set
            {
                if (value == _doorBackPassengers)
                    return;

                _doorBackPassengers = value;
                RaisePropertyChanged("DoorBackPassengers");
            }
        }

        public bool DynamicIgnitionOn
        {
            get { return _dynamicIgnitionOn; }
            set
            {
                if (value == _dynamicIgnitionOn)
                    return;

                _dynamicIgnitionOn = value;
                RaisePropertyChanged("DynamicIgnitionOn");
            }
        }

        /// <summary>
        /// The belt and warning-lamp booleans from here to Srs are recomputed from the crash flags
        /// on every poll.
        /// </summary>
        public bool BeltDriver
        {
            get { return _beltDriver; }
            set
            {
                if (value == _beltDriver)
                    return;

                _beltDriver = value;
                RaisePropertyChanged("BeltDriver");
            }
        }

        public bool BeltPassenger
        {
            get { return _beltPassenger; }
            set
            {
                if (value == _beltPassenger)
                    return;

                _beltPassenger = value;
                RaisePropertyChanged("BeltPassenger");
            }
        }

        public bool Esp
        {
            get { return _esp; }
            set
            {
                if (value == _esp)
                    return;

                _esp = value;
                RaisePropertyChanged("Esp");
            }
        }

        public bool Candle
        {
            get { return _candle; }
            set
            {
                if (value == _candle)
                    return;

                _candle = value;
                RaisePropertyChanged("Candle");
            }
        }

        public bool Fap
        {
            get { return _fap; }
            set
            {
                if (value == _fap)
                    return;

                _fap = value;
                RaisePropertyChanged("Fap");
            }
        }

        public bool Epc
        {
            get { return _epc; }
            set
            {
                if (value == _epc)
                    return;

                _epc = value;
                RaisePropertyChanged("Epc");
            }
        }

        public bool MarkerLights
        {
            get { return _markerLights; }
            set
            {
                if (value == _markerLights)
                    return;

                _markerLights = value;
                RaisePropertyChanged("MarkerLights");
            }
        }

        public bool LightFar
        {
            get { return _lightFar; }
            set
            {
                if (value == _lightFar)
                    return;

                _lightFar = value;
                RaisePropertyChanged("LightFar");
            }
        }

        public bool LightNear
        {
            get { return _lightNear; }
            set
            {
                if (value == _lightNear)
                    return;

                _lightNear = value;
                RaisePropertyChanged("LightNear");
            }
        }

        public bool CheckEngine
        {
            get { return _checkEngine; }
            set
            {
                if (value == _checkEngine)
                    return;

                _checkEngine = value;
                RaisePropertyChanged("CheckEngine");
            }
        }

        public bool OutLight
        {
            get { return _outLight; }
            set
            {
                if (value == _outLight)
                    return;

                _outLight = value;
                RaisePropertyChanged("OutLight");
            }
        }

        public bool WheelPressure
        {
            get { return _wheelPressure; }
            set
            {
                if (value == _wheelPressure)
                    return;

                _wheelPressure = value;
                RaisePropertyChanged("WheelPressure");
            }
        }

        public bool BreakWear
        {
            get { return _breakWear; }
            set
            {
                if (value == _breakWear)
                    return;

                _breakWear = value;
                RaisePropertyChanged("BreakWear");
            }
        }

        public bool Alert
        {
            get { return _alert; }
            set
            {
                if (value == _alert)
                    return;

                _alert = value;
                RaisePropertyChanged("Alert");
            }
        }

        public bool Abs
        {
            get { return _abs; }
            set
            {
                if (value == _abs)
                    return;

                _abs = value;
                RaisePropertyChanged("Abs");
            }
        }

        public bool FuelLow
        {
            get { return _fuelLow; }
            set
            {
                if (value == _fuelLow)
                    return;

                _fuelLow = value;
                RaisePropertyChanged("FuelLow");
            }
        }

        public bool Stop
        {
            get { return _stop; }
            set
            {
                if (value == _stop)
                    return;

                _stop = value;
                RaisePropertyChanged("Stop");
            }
        }

        public bool Oil
        {
            get { return _oil; }
            set
            {
                if (value == _oil)
                    return;

                _oil = value;
                RaisePropertyChanged("Oil");
            }
        }

        public bool CoolerTemp
        {
            get { return _coolerTemp; }
            set
            {
                if (value == _coolerTemp)
                    return;

                _coolerTemp = value;
                RaisePropertyChanged("CoolerTemp");
            }
        }

        public bool BreakSystem
        {
            get { return _breakSystem; }
            set
            {
                if (value == _breakSystem)
                    return;

                _breakSystem = value;
                RaisePropertyChanged("BreakSystem");
            }
        }

        public bool Battery
        {
            get { return _battery; }
            set
            {
                if (value == _battery)
                    return;

                _battery = value;
                RaisePropertyChanged("Battery");
            }
        }

        public bool Srs
        {
            get { return _srs; }
            set
            {
                if (value == _srs)
                    return;

                _srs = value;
                RaisePropertyChanged("Srs");
            }
        }

        /// <summary>
        /// Reaper and GrainDrop are recomputed from the agricultural vehicle flags on every poll.
        /// </summary>
        public bool Reaper
        {
            get { return _reaper; }
            set
            {
                if (value == _reaper)
                    return;

                _reaper = value;
                RaisePropertyChanged("Reaper");
            }
        }

        public bool GrainDrop
        {
            get { return _grainDrop; }
            set
            {
                if (value == _grainDrop)
                    return;

                _grainDrop = value;
                RaisePropertyChanged("GrainDrop");
            }
        }

        #endregion


        #region constructor

        /// <summary>
        /// Port type and feature map are injected once. The constructor sets defaults first and
        /// registers the message handlers last, so no handler can run before the fields it reads
        /// are assigned.
        /// </summary>
        public CanLogMonitoringViewModel(PortType portType,
            IConfigurationService configurationService,
            IFeatureMap featureMap) : base(configurationService)
        {
            _featureMap = featureMap;
            _configurationService = configurationService;

            // Both fields already hold false, so these setters return at their guards and raise no
            // notification. The assignments only make the starting state explicit.
            NeedCanLogDepricatedModeWarning = false;
            HasMonitoringCanLogParametersFeature = false;

            // This must come before the next line, because IsCanLogEnabled is derived from it.
            _portType = portType;

            // An Rs232 port gives true and any other port gives false. The value stands until a
            // configuration load changes it.
            IsCanLogEnabled = _portType == PortType.Rs232; // default
            // Until a configuration is loaded, the device is treated as configured in the same way
            // as the port default.
            IsCanLogConfiguredOnDevice = IsCanLogEnabled;

            // The true argument lets a handler also receive messages sent as types derived from
            // the registered type. This handler therefore gets any IPollData implementation under
            // the DevicePolled token.
            Messenger.Default.Register<IPollData>(this, "DevicePolled", true, OnDevicePolled);
            Messenger.Default.Register<object>(this, "DeviceIsPreparedForWork", OnDevicePrepared);

            // The three configuration messages all carry the IConfiguration being processed, and
            // each handler reads or writes its SensorSettings.
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationLoading",
                true, OnConfigurationLoading);
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationSaving",
                true, OnConfigurationSaving);
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationReadAndLoaded",
                true, OnConfigurationReadAndLoaded);
        }

        #endregion

        /// <summary>
        /// Any mode other than COM turns the warning on, including None. OnConfigurationLoading
        /// calls this only for modes that are not None, so a None mode never raises the warning
        /// through that path.
        /// </summary>
        public void SetCanLogDeprecatedModeWarning(CanLogMode canLogMode)
        {
            // For example, COM gives false, and any other enum value gives true.
            NeedCanLogDepricatedModeWarning = (canLogMode != CanLogMode.COM);
        }

        /// <summary>
        /// The monitoring tab is hidden only on devices that have Rs485CanLog but lack
        /// Rs485FullCanLogSupport. Devices with both features, with only the full-support feature,
        /// or with neither feature all get true.
        /// </summary>
        private void OnDevicePrepared(object parameter)
        {
            if (_featureMap.HasFeature(FeatureType.Rs485CanLog) &&
                !_featureMap.HasFeature(FeatureType.Rs485FullCanLogSupport))
            {
                HasMonitoringCanLogParametersFeature = false;
                return;
            }
            
            HasMonitoringCanLogParametersFeature = true;
        }

        /// <summary>
        /// A null poll, or a poll without CAN-Log data, is ignored entirely, and the properties
        /// keep the last values they received.
        /// </summary>
        private void OnDevicePolled(IPollData pollData)
        {
            if (pollData == null) return;

            CanLogData canLogData = pollData.CanLogData;
            if (canLogData == null)
                return;

            // Every assignment goes through a property setter, so only the values that actually
            // changed since the previous poll notify the view.
            FuelConsumption = canLogData.FuelConsumption;
            EngineSpeed = canLogData.EngineSpeed;
            EngineTemperature = canLogData.EngineTemperature;
            EngineWorkingTime = canLogData.EngineWorkingTime;
            Odometer = canLogData.Odometer;
            FuelLevel = canLogData.FuelLevel;
            Load1 = canLogData.Load1;
            Load2 = canLogData.Load2;
            Load3 = canLogData.Load3;
            Load4 = canLogData.Load4;
            Load5 = canLogData.Load5;
            ReaperTime = canLogData.ReaperTime;
            AreaCleaned = canLogData.AreaCleaned;
            HarvestCount = canLogData.HarvestCount;
            GrainWet = canLogData.GrainWet;
            EngineLoad = canLogData.EngineLoad;
            AdBlue = canLogData.AdBlue;

            // The flag enums are decoded after the numeric values, so within one poll the booleans
            // notify last.
            SetFlags(canLogData.StateFlags, canLogData.CrashFlags, canLogData.AgriculturalVehicleFlags);
        }

        /// <summary>
        /// Ports other than Rs232 return at once, so IsCanLogEnabled keeps its constructor default
        /// of false and the configured snapshot is not refreshed. On Rs232 without the Rs485CanLog
        /// feature, CAN-Log is forced off whatever the configuration says.
        /// </summary>
        private void OnConfigurationLoading(IConfiguration configuration)
        {
            if (_portType != PortType.Rs232) return;

            if (_featureMap.HasFeature(FeatureType.Rs485CanLog))
            {
                // If the configuration or its sensor settings are null, the method returns before
                // the snapshot at the end. IsCanLogEnabled and IsCanLogConfiguredOnDevice then
                // keep their previous values.
                ISensorSettings sensorSettings = GetSensorSettings(configuration);
                if (sensorSettings == null)
                    return;

                // None is the only mode that counts as disabled. Every other mode, deprecated or
                // not, turns the switch on.
                if (sensorSettings.CanLogMode == CanLogMode.None)
                {
                    IsCanLogEnabled = false;
                }
                else
                {
                    // The warning is set before the switch. For COM the warning is false and the
                    // switch is true. For any other non-None mode both are true, and the mode is
                    // later saved back as COM.
                    SetCanLogDeprecatedModeWarning(sensorSettings.CanLogMode);
                    IsCanLogEnabled = true;
                }
            }
            else
            {
                IsCanLogEnabled = false;
            }
            // Reached only along the paths that assigned IsCanLogEnabled above, so the snapshot
            // always matches what was just loaded.
            IsCanLogConfiguredOnDevice = IsCanLogEnabled;
        }

        /// <summary>
        /// Reacts to the flag left by the most recent OnConfigurationLoading, so it has an effect
        /// only when that handler ran earlier for a configuration holding a deprecated mode. A flag
        /// left false does nothing here.
        /// </summary>
        private void OnConfigurationReadAndLoaded(IConfiguration configuration)
        {
            if (NeedCanLogDepricatedModeWarning)
            {
                _configurationService.NotifyConfigurationParameterChanged();
            }
        }

        /// <summary>
        /// The warning is cleared before the port and feature checks. Every save therefore clears
        /// it, including saves on other ports where the mode itself is left untouched.
        /// </summary>
        private void OnConfigurationSaving(IConfiguration configuration)
        {
            NeedCanLogDepricatedModeWarning = false;

            if (_portType != PortType.Rs232 ||
                !_featureMap.HasFeature(FeatureType.Rs485CanLog))
            {
                return;
            }

            // If the configuration or its sensor settings are null, nothing is written and the
            // saved mode stays as it was.
            ISensorSettings sensorSettings = GetSensorSettings(configuration);
            if (sensorSettings == null)
                return;

            // Only COM or None is ever written. A loaded deprecated mode with the switch on
            // becomes COM, and with the switch off it becomes None.
            sensorSettings.CanLogMode = IsCanLogEnabled ? CanLogMode.COM : CanLogMode.None;
        }

        /// <summary>
        /// A null configuration yields null instead of throwing. The SensorSettings it returns may
        /// itself be null, and both callers test the result before using it.
        /// </summary>
        private ISensorSettings GetSensorSettings(IConfiguration configuration)
        {
            if (configuration == null)
                return null;

            return configuration.SensorSettings;
        }

        /// <summary>
        /// Each boolean is set from Enum.HasFlag, which is true when every bit of the named member
        /// is present in the value. A bit that is cleared in a later poll therefore turns its
        /// property back to false, and no flag stays set from an earlier reading.
        /// </summary>
        private void SetFlags(CanLogStateFlags stateFlags, CanLogCrashFlags crashFlags, CanLogAgriculturalVehicleFlags agriculturalVehicleFlags)
        {
            DoorDriver = stateFlags.HasFlag(CanLogStateFlags.DoorDriver);
            DoorAllPassengers = stateFlags.HasFlag(CanLogStateFlags.DoorAllPassengers);
            DoorBack = stateFlags.HasFlag(CanLogStateFlags.DoorBack);
            DoorFront = stateFlags.HasFlag(CanLogStateFlags.DoorFront);
            BrakeHand = stateFlags.HasFlag(CanLogStateFlags.BrakeHand);
            BrakeFoot = stateFlags.HasFlag(CanLogStateFlags.BrakeFoot);
            EngineWorking = stateFlags.HasFlag(CanLogStateFlags.EngineWorking);
            Webasto = stateFlags.HasFlag(CanLogStateFlags.Webasto);
            IgnitionOn = stateFlags.HasFlag(CanLogStateFlags.IgnitionOn);
            AlarmAlert = stateFlags.HasFlag(CanLogStateFlags.AlarmAlert);
            VehicleLocked = stateFlags.HasFlag(CanLogStateFlags.VehicleLocked);
            IgnitionKey = stateFlags.HasFlag(CanLogStateFlags.IgnitionKey);
            DoorFrontPassenger = stateFlags.HasFlag(CanLogStateFlags.DoorFrontPassenger);
            DoorBackPassengers = stateFlags.HasFlag(CanLogStateFlags.DoorBackPassengers);
            DynamicIgnitionOn = stateFlags.HasFlag(CanLogStateFlags.DynamicIgnitionOn);

            // The crash flags are decoded in a slightly different order from the property
            // declarations. Each assignment is independent, so the order matters only for the
            // order of change notifications.
            BeltPassenger = crashFlags.HasFlag(CanLogCrashFlags.BeltPassenger);
            BeltDriver = crashFlags.HasFlag(CanLogCrashFlags.BeltDriver);
            Esp = crashFlags.HasFlag(CanLogCrashFlags.ESP);
            Candle = crashFlags.HasFlag(CanLogCrashFlags.Candle);
            Fap = crashFlags.HasFlag(CanLogCrashFlags.FAP);
            Epc = crashFlags.HasFlag(CanLogCrashFlags.EPC);
            MarkerLights = crashFlags.HasFlag(CanLogCrashFlags.MarkerLights);
            LightNear = crashFlags.HasFlag(CanLogCrashFlags.LightNear);
            LightFar = crashFlags.HasFlag(CanLogCrashFlags.LightFar);
            CheckEngine = crashFlags.HasFlag(CanLogCrashFlags.CheckEngine);
            OutLight = crashFlags.HasFlag(CanLogCrashFlags.OutLight);
            WheelPressure = crashFlags.HasFlag(CanLogCrashFlags.WheelPreasure);
            BreakWear = crashFlags.HasFlag(CanLogCrashFlags.BreakWear);
            Alert = crashFlags.HasFlag(CanLogCrashFlags.Alert);
            Abs = crashFlags.HasFlag(CanLogCrashFlags.ABS);
            FuelLow = crashFlags.HasFlag(CanLogCrashFlags.FuelLow);
            Stop = crashFlags.HasFlag(CanLogCrashFlags.Stop);
            Oil = crashFlags.HasFlag(CanLogCrashFlags.Oil);
            CoolerTemp = crashFlags.HasFlag(CanLogCrashFlags.CoolerTemp);
            BreakSystem = crashFlags.HasFlag(CanLogCrashFlags.BreakSystem);
            Battery = crashFlags.HasFlag(CanLogCrashFlags.Battery);
            Srs = crashFlags.HasFlag(CanLogCrashFlags.SRS);

            // Only two members of the agricultural flags are decoded here. Any other bits in that
            // value are ignored.
            Reaper = agriculturalVehicleFlags.HasFlag(CanLogAgriculturalVehicleFlags.Reaper);
            GrainDrop = agriculturalVehicleFlags.HasFlag(CanLogAgriculturalVehicleFlags.GrainDrop);
        }
    }
}
