/*
 * View model for one RS-232 port. It holds the sensor type chosen for the port and the list of
 * types the device allows, and it converts between the UI enum Rs232_SensorType and the device
 * enum AdmDevice_Rs232_SensorType stored in the configuration. All input arrives through Messenger
 * tokens: device preparation fills the available types, configuration loading reads this port's
 * entry into SelectedSensorType, configuration saving writes it back, and a bool message toggles
 * the identical-sensors warning. The camera and fuel-level child view models are passed in, while
 * the tachograph and CAN-LOG ones are created here for this port and released in CleanUp.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AdmConfigurator.Models;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.SensorSettings.Rs232_Settings;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.MVVM.Dialogs;
using AdmConfigurator.ViewModels.Sensors.Camera;
using AdmConfigurator.ViewModels.Sensors.LLS;
using AdmConfigurator.ViewModels.Sensors.Tacho;
using GalaSoft.MvvmLight.Messaging;

namespace AdmConfigurator.ViewModels.Sensors
{
    /// <summary>
    /// Конфигурирование порта RS-232: тип подключённого датчика и его настройки
    /// </summary>
    internal class Rs232_ConfigurationViewModel : ViewModelBase, IPortViewModel
    {
        #region Private fields

        /// <summary>
        /// Starts as LlsOmnicom from the constructor, and is then overwritten by configuration
        /// loading when this port has an entry.
        /// </summary>
        private Rs232_SensorType _selectedSensorType;
        private ObservableCollection<Rs232_SensorType> _availableSensorTypes;
        private bool _showCanTagTableDeleteWarning;
        private bool _showEqualSensorsWarning;

        /// <summary>
        /// Matched against IRs232_Settings.PortIndex to find this port's entry in the configuration
        /// list.
        /// </summary>
        private readonly int _portIndex;
        /// <summary>
        /// Read only when the device is prepared, to decide whether the VDO tachograph is offered.
        /// </summary>
        private readonly IFeatureMap _featureMap;

        #endregion

        #region Public properties

        public PortType PortType
        {
            // Constant. The constructor also passes it to CanLogMonitoringViewModel, which is safe
            // there because the getter depends on no field.
            get { return PortType.Rs232; }
        }

        /// <summary>
        /// Номер порта RS-232
        /// </summary>
        public int PortIndex
        {
            get { return _portIndex; }
        }

        /// <summary>
        /// Тип датчика, подключённого к порту
        /// </summary>
        [NotifyConfigurationChanged]
        public Rs232_SensorType SelectedSensorType
        {
            get { return _selectedSensorType; }
            set
            {
                // Skipping equal values suppresses both PropertyChanged and the broadcast, so a
                // load that sets the same type sends no message.
                if (value == _selectedSensorType)
                {
                    return;
                }
                _selectedSensorType = value;
                RaisePropertyChanged("SelectedSensorType");
                // Sent after PropertyChanged. Receivers registered on this token get the new enum
                // value, but not the port index.
                Messenger.Default.Send(_selectedSensorType, "Rs232SensorTypeChanged");
            }
        }

        /// <summary>
        /// Типы датчиков, которые устройство позволяет подключить к порту
        /// </summary>
        public ObservableCollection<Rs232_SensorType> AvailableSensorTypes
        {
            get { return _availableSensorTypes; }
            set
            {
                // ObservableCollection does not override Equals, so this is a reference check. A
                // new collection with the same contents still raises the notification.
                if (Equals(value, _availableSensorTypes))
                {
                    return;
                }
                _availableSensorTypes = value;
                RaisePropertyChanged("AvailableSensorTypes");
            }
        }

        /// <summary>
        /// Показать предупреждение об удалении таблицы CAN-тегов
        /// </summary>
        public bool ShowCanTagTableDeleteWarning
        {
            get { return _showCanTagTableDeleteWarning; }
            set
            {
                if (value == _showCanTagTableDeleteWarning)
                {
                    return;
                }
                _showCanTagTableDeleteWarning = value;
                RaisePropertyChanged("ShowCanTagTableDeleteWarning");
            }
        }

        /// <summary>
        /// Показать предупреждение о том, что к портам RS-232 подключены одинаковые датчики
        /// </summary>
        public bool ShowEqualSensorsWarning
        {
            get { return _showEqualSensorsWarning; }
            set
            {
                if (value == _showEqualSensorsWarning)
                {
                    return;
                }
                _showEqualSensorsWarning = value;
                RaisePropertyChanged("ShowEqualSensorsWarning");
            }
        }

        /// <summary>
        /// Настройки камеры (общие для портов RS-232)
        /// </summary>
        public CameraSettingsViewModel CameraSettingsViewModel { get; private set; }

        /// <summary>
        /// Настройки датчика уровня топлива Omnicom на RS-232 (общие для портов RS-232)
        /// </summary>
        public LLS_Omnicom_Rs232_SettingsViewModel LLS_Omnicom_Rs232_SettingsViewModel { get; private set; }

        /// <summary>
        /// Настройки датчиков уровня топлива Autotracker (общие для портов RS-232)
        /// </summary>
        public LLS_Common_SettingsViewModel LLS_Autotracker_SettingsViewModel { get; private set; }

        /// <summary>
        /// Настройки тахографа VDO, подключённого к порту
        /// </summary>
        public TachoSettingsViewModel TachoSettingsViewModel { get; private set; }

        /// <summary>
        /// CAN-LOG, подключённый к порту
        /// </summary>
        public CanLogMonitoringViewModel CanLogMonitoringViewModel { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// The base constructor runs first and subscribes this object's PropertyChanged to the
        /// configuration service. configurationService must therefore be non-null here.
        /// </summary>
        public Rs232_ConfigurationViewModel(int portIndex,
                                            IConfigurationService configurationService,
                                            IDeviceService deviceService,
                                            IFeatureMap featureMap,
                                            CameraSettingsViewModel cameraSettingsViewModel,
                                            LLS_Omnicom_Rs232_SettingsViewModel llsOmnicomRs232SettingsViewModel,
                                            LLS_Common_SettingsViewModel llsAutotrackerSettingsViewModel,
                                            IMetroDialogManager metroDialogManager)
            : base(configurationService)
        {
            _portIndex = portIndex;
            _featureMap = featureMap;

            CameraSettingsViewModel = cameraSettingsViewModel;
            LLS_Omnicom_Rs232_SettingsViewModel = llsOmnicomRs232SettingsViewModel;
            LLS_Autotracker_SettingsViewModel = llsAutotrackerSettingsViewModel;
            // Each port gets its own VDO tachograph view model, bound to this port index.
            TachoSettingsViewModel = new TachoSettingsViewModel(TachoType.Vdo, portIndex, deviceService, featureMap,
                configurationService, metroDialogManager);
            CanLogMonitoringViewModel = new CanLogMonitoringViewModel(PortType, configurationService, featureMap);

            // Assigns the field rather than the property, so construction raises neither
            // PropertyChanged nor the Rs232SensorTypeChanged message.
            _selectedSensorType = Rs232_SensorType.LlsOmnicom;
            // Empty until the device-prepared message arrives, so no types are offered before
            // that.
            AvailableSensorTypes = new ObservableCollection<Rs232_SensorType>();

            Messenger.Default.Register<object>(this, "DeviceIsPreparedForWork", o => OnDeviceIsPrepared());
            // The true argument is MvvmLight's receiveDerivedMessagesToo. Messages typed as any
            // IConfiguration implementation still reach the handler.
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationLoading", true, OnConfigurationLoading);
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationSaving", true, OnConfigurationSaving);
            // The token must match the sender's string character for character, including its
            // spelling.
            Messenger.Default.Register<bool>(this, "Rs232IdentiacalSensorsWarning", OnIdenticalSensorsWarning);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Настройки портов RS-232 из конфигурации; null, если их нет
        /// </summary>
        public static List<IRs232_Settings> GetRs232SettingsList(IConfiguration configuration)
        {
            // The null-conditional chain returns null instead of throwing when either the
            // configuration or its SensorSettings is null. The returned list is the
            // configuration's own, so changing an entry changes the configuration.
            return configuration?.SensorSettings?.Rs232_PortSettingsList;
        }

        /// <summary>
        /// The base call unsubscribes from the configuration service and from every Messenger
        /// token. Only the two children created in the constructor are cleaned up here; the camera
        /// and fuel-level view models passed in are left alone.
        /// </summary>
        public override void CleanUp()
        {
            base.CleanUp();
            TachoSettingsViewModel?.CleanUp();
            CanLogMonitoringViewModel?.CleanUp();
        }

        #endregion

        #region Private methods

        private void OnDeviceIsPrepared()
        {
            // These four types are offered on every device, in this order.
            var sensorTypes = new ObservableCollection<Rs232_SensorType>
            {
                Rs232_SensorType.LlsOmnicom,
                Rs232_SensorType.LlsAutotracker,
                Rs232_SensorType.CanLog,
                Rs232_SensorType.Camera
            };
            // A device without the Tacho feature ends up with four entries; one with it gets five,
            // with Tachograph_VDO last.
            if (_featureMap.HasFeature(FeatureType.Tacho))
            {
                sensorTypes.Add(Rs232_SensorType.Tachograph_VDO);
            }
            // A fresh collection replaces the old one, so the reference check in the setter always
            // raises the change.
            AvailableSensorTypes = sensorTypes;
        }

        private void OnIdenticalSensorsWarning(bool needShowWarning)
        {
            ShowEqualSensorsWarning = needShowWarning;
        }

        /// <summary>
        /// Returns the first non-null entry with this port index. With duplicate indices the first
        /// one wins; with no match or no list the result is null.
        /// </summary>
        private IRs232_Settings GetPortSettings(IConfiguration configuration)
        {
            var rs232SettingsList = GetRs232SettingsList(configuration);
            return rs232SettingsList?.FirstOrDefault(settings => settings != null && settings.PortIndex == _portIndex);
        }

        private void OnConfigurationLoading(IConfiguration configuration)
        {
            // With no entry for this port, the current selection is kept unchanged.
            var portSettings = GetPortSettings(configuration);
            if (portSettings == null)
            {
                return;
            }

            // A device value without a case leaves SelectedSensorType unchanged. All three CAN-LOG
            // variants map to the single CanLog type.
            switch (portSettings.SensorType)
            {
                case AdmDevice_Rs232_SensorType.LLS_Omnicom:
                    SelectedSensorType = Rs232_SensorType.LlsOmnicom;
                    break;
                case AdmDevice_Rs232_SensorType.LLS_Autotracker:
                    SelectedSensorType = Rs232_SensorType.LlsAutotracker;
                    break;
                case AdmDevice_Rs232_SensorType.Camera:
                    SelectedSensorType = Rs232_SensorType.Camera;
                    break;
                case AdmDevice_Rs232_SensorType.Tachograph_VDO:
                    SelectedSensorType = Rs232_SensorType.Tachograph_VDO;
                    break;
                case AdmDevice_Rs232_SensorType.CANLog_COM:
                    SelectedSensorType = Rs232_SensorType.CanLog;
                    break;
                case AdmDevice_Rs232_SensorType.CANLog_SH:
                    SelectedSensorType = Rs232_SensorType.CanLog;
                    // For example, a port stored as CANLog_SH shows CanLog, and the CAN-LOG view
                    // model is told the port is in the SH mode.
                    CanLogMonitoringViewModel.SetCanLogDeprecatedModeWarning(CanLogMode.SH);
                    break;
                case AdmDevice_Rs232_SensorType.CANLog_COMPLUS:
                    SelectedSensorType = Rs232_SensorType.CanLog;
                    CanLogMonitoringViewModel.SetCanLogDeprecatedModeWarning(CanLogMode.COMPLUS);
                    break;
            }
        }

        private void OnConfigurationSaving(IConfiguration configuration)
        {
            var portSettings = GetPortSettings(configuration);
            if (portSettings == null)
            {
                return;
            }

            // Round trip: a port loaded as CANLog_COMPLUS becomes CanLog and is saved as
            // CANLog_COM. A selected type without a case leaves the stored value unchanged.
            switch (SelectedSensorType)
            {
                case Rs232_SensorType.LlsOmnicom:
                    portSettings.SensorType = AdmDevice_Rs232_SensorType.LLS_Omnicom;
                    break;
                case Rs232_SensorType.LlsAutotracker:
                    portSettings.SensorType = AdmDevice_Rs232_SensorType.LLS_Autotracker;
                    break;
                case Rs232_SensorType.Camera:
                    portSettings.SensorType = AdmDevice_Rs232_SensorType.Camera;
                    break;
                case Rs232_SensorType.Tachograph_VDO:
                    portSettings.SensorType = AdmDevice_Rs232_SensorType.Tachograph_VDO;
                    break;
                case Rs232_SensorType.CanLog:
                    // Устаревшие режимы CAN-LOG заменяются основным
                    portSettings.SensorType = AdmDevice_Rs232_SensorType.CANLog_COM;
                    break;
            }
        }

        #endregion
    }
}
