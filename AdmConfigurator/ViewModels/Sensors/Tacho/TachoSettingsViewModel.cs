/*
 * Keeps the settings of one tachograph type in sync with the device configuration and shows them
 * to the user: whether it is enabled, whether card numbers and odometer data are transmitted, and
 * which warnings apply. Configuration flows in and out through messenger notifications. On load,
 * LoadTachoEnabledSettings enables the tacho only when the configured type and port match this
 * instance and the device features support that type. On save, the values are written back only
 * while the tacho is enabled. While a configuration is being loaded from a file,
 * _isLoadingFromFile suppresses the unsupported-type warning; the flag is cleared on
 * "ConfigurationReadAndLoaded" or "DeviceIsPreparedForWork". Two commands query the device behind
 * a progress dialog.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

using AdmConfigurator.Models;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.SensorSettings.TachoSettings;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Features;

using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

using MahApps.Metro.Controls.Dialogs;

using NLog;

using Peldevio.Localization.Properties;

using AdmConfigurator.MVVM.Dialogs;

namespace AdmConfigurator.ViewModels.Sensors.Tacho
{
    internal class TachoSettingsViewModel : ViewModelBase
    {

        #region Fields

        /// <summary>
        /// Compared against the lowercased device reply with Contains, so a reply such as "No Card
        /// inserted" in any letter case shows the localized no-card message instead of the raw
        /// text.
        /// </summary>
        private const string NoCardInsertedMarker = "no card";

        private TachoType _tachoSettingsType;
        private bool _isTachoEnabled;
        private bool _cardNumberTransmitEnabled;
        private bool _odometerDataTransmitEnabled;
        private string _driverCardNumberString;
        private ObservableCollection<byte> _availableCardSlotIndexes;
        private byte _selectedCardSlotIndex;
        private ICommand _updateDriverCardNumberCommand;
        private bool _supportsCardNumberAndOdometer;
        private bool _needShowMultipleTachoConfiguredWarning;
        private bool _needShowIncorrectTachoTypeWarning;
        private bool _needShowIncorrectTachoPortWarning;
        private bool _needShowTachoDataTransmissionSettingIncorrectWarning;
        private ICommand _uploadDddFileToServerCommand;

        private readonly IDeviceService _deviceService;
        private readonly IFeatureMap _featureMap;
        private readonly IConfigurationService _configurationService;
        /// <summary>
        /// Port this instance expects: 0 for Vdo and 2 for other types, unless the rs232
        /// constructor replaces it. It is compared with the configured port on load and written on
        /// save only for Vdo.
        /// </summary>
        private readonly int _tachoSettingsPortType;

        private readonly IMetroDialogManager _metroDialogManager;

        /// <summary>
        /// Set between "ConfigurationLoadingFromFile" and either "ConfigurationReadAndLoaded" or
        /// "DeviceIsPreparedForWork"; while set, LoadTachoEnabledSettings does not raise the
        /// unsupported-type warning.
        /// </summary>
        private bool _isLoadingFromFile;

        #endregion //Fields

        #region Constructors

        /// <summary>
        /// The type is assigned first because both the derived port and
        /// SupportsCardNumberAndOdometer read TachoSettingsType; the message handlers are
        /// registered last, with this instance as recipient.
        /// </summary>
        public TachoSettingsViewModel(TachoType tachoSettingsType, 
                                      IDeviceService deviceService, 
                                      IFeatureMap featureMap, 
                                      IConfigurationService configurationService, 
                                      IMetroDialogManager metroDialogManager)
            : base(configurationService)
        {
            TachoSettingsType = tachoSettingsType;

            _tachoSettingsPortType = GetTachoSettingsPortType(TachoSettingsType);

            // Only Vdo lacks card number and odometer support; Shtrih, Atol and any other type get
            // true.
            SupportsCardNumberAndOdometer = TachoSettingsType != TachoType.Vdo;

            _deviceService = deviceService;
            _featureMap = featureMap;
            _configurationService = configurationService;
            _metroDialogManager = metroDialogManager;

            NeedShowMultipleTachoConfiguredWarning = false;
            NeedShowIncorrectTachoPortWarning = false;

            // Two card slots, 0 and 1. Selecting 0 matches the field's default, so the setter
            // returns early and DriverCardNumberString is not touched.
            AvailableCardSlotIndexes = new ObservableCollection<byte> {0, 1};
            SelectedCardSlotIndex = 0;

            Messenger.Default.Register<IConfiguration>(this, "ConfigurationLoading", true, OnConfigurationLoading);
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationSaving", true, OnConfigurationSaving);

            // The configuration payload of this message is ignored; only the fact that reading and
            // loading finished matters.
            Messenger.Default.Register<IConfiguration>(
                this,
                "ConfigurationReadAndLoaded",
                true,
                configuration =>
                {
                    OnConfigurationReadAndLoaded();
                }
            );

            Messenger.Default.Register<IConfiguration>(
                this,
                "ConfigurationLoadingFromFile",
                true,
                o =>
                {
                    OnConfigurationLoadingFromFile();
                }
            );

            Messenger.Default.Register<object>(
                this,
                "DeviceIsPreparedForWork",
                o =>
                {
                    OnDeviceIsPrepared();
                }
            );

            Messenger.Default.Register<object>(
                this,
                "TachoDataTransmissionSettingIsIncorrect",
                o =>
                {
                    OnTachoDataTransmissionSettingIsIncorrect();
                }
            );
        }


        /// <summary>
        /// The chained constructor runs fully first, so this assignment replaces the port derived
        /// from the type; for example, Vdo with rs232PortIndex 1 expects port 1 instead of 0.
        /// </summary>
        public TachoSettingsViewModel(TachoType tachoSettingsType, 
                                      int rs232PortIndex, 
                                      IDeviceService deviceService, 
                                      IFeatureMap featureMap, 
                                      IConfigurationService configurationService,
                                      IMetroDialogManager metroDialogManager)
            : this(tachoSettingsType, deviceService, featureMap, configurationService, metroDialogManager)
        {
            _tachoSettingsPortType = rs232PortIndex;
        }

        #endregion //Constructors

        #region Properties

        public TachoType TachoSettingsType
        {
            get { return _tachoSettingsType; }

            set
            {
                if(value == _tachoSettingsType) { return; }

                _tachoSettingsType = value;
                RaisePropertyChanged("TachoSettingsType");
            }
        }

        [NotifyConfigurationChanged]
        public bool IsTachoEnabled
        {
            get { return _isTachoEnabled; }

            set
            {
                if(value == _isTachoEnabled) { return; }

                // Every real change of the enabled state is broadcast and resets both transmission
                // flags to false, so whoever sets this property must set the flags afterwards, not
                // before.
                _isTachoEnabled = value;
                RaisePropertyChanged("IsTachoEnabled");
                Messenger.Default.Send((object) null, "TachoEnabledStateChanged");

                CardNumberTransmitEnabled = false;
                OdometerDataTransmitEnabled = false;
            }
        }

        [NotifyConfigurationChanged]
        public bool CardNumberTransmitEnabled
        {
            get { return _cardNumberTransmitEnabled; }

            set
            {
                if(value == _cardNumberTransmitEnabled) { return; }

                _cardNumberTransmitEnabled = value;
                RaisePropertyChanged("CardNumberTransmitEnabled");
            }
        }

        [NotifyConfigurationChanged]
        public bool OdometerDataTransmitEnabled
        {
            get { return _odometerDataTransmitEnabled; }

            set
            {
                if(value == _odometerDataTransmitEnabled) { return; }

                _odometerDataTransmitEnabled = value;
                RaisePropertyChanged("OdometerDataTransmitEnabled");
            }
        }

        /// <summary>
        /// Not part of the saved configuration; it is filled only by UpdateDriverCardNumber and
        /// cleared when the slot changes or the device is prepared.
        /// </summary>
        public string DriverCardNumberString
        {
            get { return _driverCardNumberString; }

            set
            {
                if(value == _driverCardNumberString) { return; }

                _driverCardNumberString = value;
                RaisePropertyChanged("DriverCardNumberString");
            }
        }

        public ObservableCollection<byte> AvailableCardSlotIndexes
        {
            get { return _availableCardSlotIndexes; }

            set
            {
                if(Equals(value, _availableCardSlotIndexes)) { return; }

                _availableCardSlotIndexes = value;
                RaisePropertyChanged("AvailableCardSlotIndexes");
            }
        }

        public byte SelectedCardSlotIndex
        {
            get { return _selectedCardSlotIndex; }

            set
            {
                if(value == _selectedCardSlotIndex) { return; }

                _selectedCardSlotIndex = value;
                RaisePropertyChanged("SelectedCardSlotIndex");

                // We need this because user may be confused 
                // with driver card numbers belonging to different driver card slots

                DriverCardNumberString = null;
            }
        }

        public bool SupportsCardNumberAndOdometer
        {
            get { return _supportsCardNumberAndOdometer; }

            set
            {
                if(value == _supportsCardNumberAndOdometer) { return; }

                _supportsCardNumberAndOdometer = value;
                RaisePropertyChanged("SupportsCardNumberAndOdometer");
            }
        }

        public bool NeedShowMultipleTachoConfiguredWarning
        {
            get { return _needShowMultipleTachoConfiguredWarning; }

            set
            {
                if(value == _needShowMultipleTachoConfiguredWarning) { return; }

                _needShowMultipleTachoConfiguredWarning = value;
                RaisePropertyChanged("NeedShowMultipleTachoConfiguredWarning");
            }
        }

        public bool NeedShowIncorrectTachoTypeWarning
        {
            get { return _needShowIncorrectTachoTypeWarning; }

            set
            {
                if(value == _needShowIncorrectTachoTypeWarning) { return; }

                _needShowIncorrectTachoTypeWarning = value;
                RaisePropertyChanged("NeedShowIncorrectTachoTypeWarning");
            }
        }

        public bool NeedShowIncorrectTachoPortWarning
        {
            get { return _needShowIncorrectTachoPortWarning; }

            set
            {
                if(value == _needShowIncorrectTachoPortWarning) { return; }

                _needShowIncorrectTachoPortWarning = value;
                RaisePropertyChanged("NeedShowIncorrectTachoPortWarning");
            }
        }

        public bool NeedShowTachoDataTransmissionSettingIncorrectWarning
        {
            get { return _needShowTachoDataTransmissionSettingIncorrectWarning; }

            set
            {
                if (value == _needShowTachoDataTransmissionSettingIncorrectWarning) { return; }

                _needShowTachoDataTransmissionSettingIncorrectWarning = value;
                RaisePropertyChanged("NeedShowTachoDataTransmissionSettingIncorrectWarning");
            }
        }

        public ICommand UpdateDriverCardNumberCommand
        {
            // The command is created on first access and the same instance is returned afterwards.
            get { return _updateDriverCardNumberCommand ?? (_updateDriverCardNumberCommand = new RelayCommand(UpdateDriverCardNumber)); }
        }

        public ICommand UploadDddFileToServerCommand
        {
            get { return _uploadDddFileToServerCommand ?? (_uploadDddFileToServerCommand = new RelayCommand(UploadDddFileToServer)); }
        }

        #endregion //Properties

        #region Methods

        #region Private

        /// <summary>
        /// Handles "ConfigurationLoading" by copying the configuration's tacho settings into this
        /// view model.
        /// </summary>
        private void OnConfigurationLoading(IConfiguration configuration)
        {
            // Reset on every load; only the "TachoDataTransmissionSettingIsIncorrect" message sets
            // it again.
            NeedShowTachoDataTransmissionSettingIncorrectWarning = false;

            var tachoSettings = GetTachoSettings(configuration);

            // Without tacho settings the current values stay as they are, apart from the cleared
            // warning.
            if (tachoSettings == null) { return; }

            // Must come before the two flag assignments: changing IsTachoEnabled clears both
            // flags, so the loaded flag values would otherwise be lost.
            LoadTachoEnabledSettings(tachoSettings);
            CardNumberTransmitEnabled = tachoSettings.CardNumberTransmitEnabled;
            OdometerDataTransmitEnabled = tachoSettings.OdometerDataTransmitEnabled;
        }

        private void OnConfigurationLoadingFromFile()
        {
            _isLoadingFromFile = true;
        }

        private void OnConfigurationSaving(IConfiguration configuration)
        {
            // A disabled tacho leaves the configuration's tacho settings unchanged rather than
            // writing a disabled state.
            if (!IsTachoEnabled) { return; }

            var tachoSettings = GetTachoSettings(configuration);

            if (tachoSettings == null) { return; }

            tachoSettings.TachoType = (int) _tachoSettingsType;

            // Vdo stores this instance's port (0, or the rs232 index); every other type stores the
            // fixed 2, the same value GetTachoSettingsPortType gives for non-Vdo types.
            switch(_tachoSettingsType)
            {
                case TachoType.Vdo:

                    tachoSettings.TachoPortType = _tachoSettingsPortType;
                    break;

                default:

                    tachoSettings.TachoPortType = 2;
                    break;
            }

            tachoSettings.CardNumberTransmitEnabled = CardNumberTransmitEnabled;
            tachoSettings.OdometerDataTransmitEnabled = OdometerDataTransmitEnabled;
        }

        /// <summary>
        /// Does nothing beyond clearing the file flag unless the device has the Tacho feature. If
        /// any of the three warnings is showing, it calls NotifyConfigurationParameterChanged.
        /// </summary>
        private void OnConfigurationReadAndLoaded()
        {
            _isLoadingFromFile = false;

            if (!_featureMap.HasFeature(FeatureType.Tacho))
            {
                return;
            }

            if (NeedShowIncorrectTachoTypeWarning ||
                NeedShowIncorrectTachoPortWarning ||
                NeedShowTachoDataTransmissionSettingIncorrectWarning)
            {
                _configurationService.NotifyConfigurationParameterChanged();
            }
        }

        /// <summary>
        /// A new device may hold a different card, so the shown number is cleared.
        /// </summary>
        private void OnDeviceIsPrepared()
        {
            DriverCardNumberString = null;

            _isLoadingFromFile = false;
        }

        private void OnTachoDataTransmissionSettingIsIncorrect()
        {
            NeedShowTachoDataTransmissionSettingIncorrectWarning = true;
        }

        /// <summary>
        /// Shows an indeterminate progress dialog naming the slot (slot 1 gives "... 1...") while
        /// the device is asked for the card number in SelectedCardSlotIndex. A null reply means
        /// failure: the dialog is closed first and then an error message naming the slot is shown.
        /// Any other reply is displayed as received, unless it contains the no-card marker.
        /// </summary>
        private async void UpdateDriverCardNumber()
        {    
            var controller = await _metroDialogManager.ShowProgressDialogAsync(
                Resources.Sensor_Tacho_Dialog_Header,
                String.Format("{0} {1}...", Resources.Sensor_Tacho_UpdateCardNumber_ProgressMessage, SelectedCardSlotIndex),
                false
            );

            controller.SetIndeterminate();

            string cardNumber = await _deviceService.GetDriverCardNumber(SelectedCardSlotIndex);

            if(cardNumber != null)
            {
                // Lowercasing is used only for the marker check; the original casing is what gets
                // displayed.
                var cardNumberNormalized = cardNumber.ToLower();

                DriverCardNumberString = 
                    cardNumberNormalized.Contains(NoCardInsertedMarker) ? 
                    Resources.Sensor_Tacho_NoCardInserted_Message : 
                    cardNumber;
            }
            
            // Closed on both the success and the failure path, before any error dialog opens.
            await controller.CloseSafeAsync();

            if(cardNumber == null)
            {
                await _metroDialogManager.ShowMessageDialogAsync(
                    Resources.Sensor_Tacho_Dialog_Header,
                    String.Format("{0} {1}", Resources.Sensor_Tacho_UpdateCardNumber_Error, SelectedCardSlotIndex)
                );
            }
        }

        /// <summary>
        /// Same dialog pattern as UpdateDriverCardNumber; the device returns whether the upload
        /// started, and only false leads to an error message.
        /// </summary>
        private async void UploadDddFileToServer()
        {
            var controller = await _metroDialogManager.ShowProgressDialogAsync(
                Resources.Sensor_Tacho_Dialog_Header,
                Resources.Sensor_Tacho_StartTachoDddFileUpload_ProgressMessage,
                false
            );

            controller.SetIndeterminate();

            var uploadHasBeenStarted = await _deviceService.UploadDddFileToServer();
            
            await controller.CloseSafeAsync();

            if(!uploadHasBeenStarted)
            {
                await _metroDialogManager.ShowMessageDialogAsync(
                    Resources.Sensor_Tacho_Dialog_Header,
                    Resources.Sensor_Tacho_StartTachoDddFileUpload_Error);
            }
        }

        /// <summary>
        /// Decides IsTachoEnabled and the type and port warnings from the loaded settings. Both
        /// warnings start cleared, so only the checks below can set them.
        /// </summary>
        private void LoadTachoEnabledSettings(ITachoSettings tachoSettings)
        {
            NeedShowIncorrectTachoPortWarning = false;
            NeedShowIncorrectTachoTypeWarning = false;

            var tachoType = tachoSettings.TachoType;

            // 0xFF is handled as no type set: the tacho is disabled and no warning is raised.
            if(tachoType != 0xFF)
            {
                var tachoSettingsType = (TachoType) tachoType;

                // A type the device features do not support disables the tacho and, unless loading
                // from a file, raises the type warning, even when the type differs from this
                // instance's type.
                if(!CheckIfTachoSupported(tachoSettingsType))
                {
                    IsTachoEnabled = false;

                    if(!_isLoadingFromFile) { NeedShowIncorrectTachoTypeWarning = true; }
                }
                else if(tachoSettingsType == _tachoSettingsType)
                {
                    // Reached only when the configured type equals this instance's type.
                    var tachoPortType = tachoSettings.TachoPortType;
                    var correctTachoPorts = (tachoPortType == _tachoSettingsPortType);

                    switch(tachoSettingsType)
                    {
                        case TachoType.Vdo:

                            // Vdo example with expected port 0: configured port 0 enables the
                            // tacho with no warning; port 1 disables it silently; port 2 or higher
                            // disables it and raises the port warning.
                            IsTachoEnabled = correctTachoPorts;

                            NeedShowIncorrectTachoPortWarning =
                                !correctTachoPorts &&
                                tachoPortType > 1;

                            break;

                        default:

                            // Non-Vdo types stay enabled even on a wrong port; with expected port
                            // 2, a configured port of 0 keeps the tacho enabled but shows the port
                            // warning.
                            IsTachoEnabled = true;
                            NeedShowIncorrectTachoPortWarning = !correctTachoPorts;
                            break;
                    }
                }
                else
                {
                    // A supported type belonging to a different instance disables this one without
                    // any warning.
                    IsTachoEnabled = false;
                }
            }
            else
            {
                IsTachoEnabled = false;
            }
        }


        /// <summary>
        /// Gives Vdo port 0 and any other type port 2; the same 2 is written on save for non-Vdo
        /// types.
        /// </summary>
        private int GetTachoSettingsPortType(TachoType tachoSettingsType)
        {
            switch(tachoSettingsType)
            {
                case TachoType.Vdo:

                    return 0;

                default:

                    return 2;
            }
        }

        /// <summary>
        /// Vdo needs both the Tacho and Rs232 features; Shtrih needs Tacho only; Atol needs Tacho
        /// plus an embedded-tacho device. Any other value is unsupported.
        /// </summary>
        private bool CheckIfTachoSupported(TachoType devTachoType)
        {
            switch(devTachoType)
            {
                case TachoType.Vdo:

                    return _featureMap.HasFeature(FeatureType.Tacho) && _featureMap.HasFeature(FeatureType.Rs232);

                case TachoType.Shtrih:

                    return _featureMap.HasFeature(FeatureType.Tacho);

                case TachoType.Atol:

                    return _featureMap.HasFeature(FeatureType.Tacho) && _featureMap.IsTachoEmbeddedDevice;

                default:
                    
                    return false;
            }
        }

        #endregion //Private

        #region Public

        /// <summary>
        /// Static and null-tolerant: returns null when the configuration, its sensor settings or
        /// its tacho settings are missing. Both handlers stop early on null.
        /// </summary>
        public static ITachoSettings GetTachoSettings(IConfiguration configuration)
        {
            if (configuration == null) { return null; }

            var sensorSettings = configuration.SensorSettings;

            return sensorSettings != null ? sensorSettings.TachoSettings : null;
        }

        #endregion //Public

        #endregion //Methods

    }
}
