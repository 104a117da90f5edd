/*
 * View model for the RS-485 bus that groups its child view models: Omnicom fuel sensors, ADM20
 * readers in two versions, CAN-LOG and a tachograph. It builds the first four itself and receives
 * the tachograph already built. Its base constructor subscribes it to the configuration service,
 * and CleanUp releases it together with the four children it created.
 */
using AdmConfigurator.Models;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.MVVM.Dialogs;
using AdmConfigurator.ViewModels.Sensors.Adm20;
using AdmConfigurator.ViewModels.Sensors.Adm20V2;
using AdmConfigurator.ViewModels.Sensors.LLS;
using AdmConfigurator.ViewModels.Sensors.Tacho;

namespace AdmConfigurator.ViewModels.Sensors
{
    /// <summary>
    /// Конфигурирование шины RS-485: датчики уровня топлива Omnicom, считыватели ADM20, CAN-LOG и тахограф
    /// </summary>
    internal class Rs485_ConfigurationViewModel : ViewModelBase, IPortViewModel
    {
        #region Public properties

        public PortType PortType
        {
            // Constant, and passed to the CAN-LOG view model at construction so that view model
            // knows it serves the RS-485 bus.
            get { return PortType.Rs485; }
        }

        /// <summary>
        /// Датчики уровня топлива Omnicom на RS-485
        /// </summary>
        public LLS_Common_SettingsViewModel LLS_Omnicom_SettingsViewModel { get; private set; }

        /// <summary>
        /// Считыватели ADM20
        /// </summary>
        public Adm20ConfigurationViewModel Adm20ConfigurationViewModel { get; private set; }

        /// <summary>
        /// Считыватель ADM20 второй версии
        /// </summary>
        public Adm20V2SettingsViewModel Adm20V2SettingsViewModel { get; private set; }

        /// <summary>
        /// CAN-LOG на RS-485
        /// </summary>
        public CanLogMonitoringViewModel CanLogMonitoringViewModel { get; private set; }

        /// <summary>
        /// Тахограф на RS-485 (общий с вкладкой датчиков)
        /// </summary>
        public TachoSettingsViewModel TachoSettingsViewModel { get; private set; }

        #endregion

        #region Constructors

        public Rs485_ConfigurationViewModel(IConfigurationService configurationService,
                                            IMetroDialogManager metroDialogManager,
                                            IFeatureMap featureMap,
                                            IDeviceService deviceService,
                                            TachoSettingsViewModel tachoSettingsViewModel)
            : base(configurationService)
        {
            LLS_Omnicom_SettingsViewModel = new LLS_Common_SettingsViewModel(FuelSensorType.Omnicom,
                configurationService, metroDialogManager, featureMap);
            Adm20ConfigurationViewModel = new Adm20ConfigurationViewModel(configurationService, featureMap);
            Adm20V2SettingsViewModel = new Adm20V2SettingsViewModel(configurationService, featureMap);
            CanLogMonitoringViewModel = new CanLogMonitoringViewModel(PortType, configurationService, featureMap);
            // This tachograph is not created here, so CleanUp below does not release it.
            TachoSettingsViewModel = tachoSettingsViewModel;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// The base call unsubscribes this object from the configuration service and Messenger
        /// first. The null-conditional calls then release each child this class created.
        /// </summary>
        public override void CleanUp()
        {
            base.CleanUp();
            LLS_Omnicom_SettingsViewModel?.CleanUp();
            Adm20ConfigurationViewModel?.CleanUp();
            Adm20V2SettingsViewModel?.CleanUp();
            CanLogMonitoringViewModel?.CleanUp();
        }

        #endregion
    }
}
