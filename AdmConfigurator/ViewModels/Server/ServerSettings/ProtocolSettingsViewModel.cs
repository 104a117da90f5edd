/*
 * Turns a device's protocol bit flags into one checkbox per data group, and turns the checkboxes
 * back into flags when saving. It also estimates how many records the black box flash can hold
 * with the chosen groups and rates that as small, normal or large. It shows a timed progress
 * display while the device formats the black box after a protocol change. Load fills the
 * properties from device settings. Save builds the flags and decides whether a format is about to
 * start. Any later property change recalculates capacity, and messenger events adjust memory
 * geometry, diagnostics and formatting state.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Threading;

using GalaSoft.MvvmLight.Messaging;

using AdmConfigurator.Models;
using AdmConfigurator.Models.Authorization;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Configuration.ServerSettings.ProtocolSettings;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.Models.Device.Features.BlackBoxFlashMemories;

namespace AdmConfigurator.ViewModels.Server.ServerSettings
{
    /// <summary>
    /// Holds the checkbox state, the flash geometry read from the device, and the black box format
    /// progress. The feature map chosen at construction decides which flags are read, written and
    /// counted.
    /// </summary>
    internal class ProtocolSettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// Start with default values and are replaced by the detected flash memory's values once
        /// authorization succeeds, so capacity uses real geometry only after that.
        /// </summary>
        private int BlackBoxGroupHeaderSize = 3;
        private int BlackBoxStorageHeaderSize = 29;
        private int BlackBoxRecordsInGroup = 1000;
        /// <summary>
        /// Stay zero until authorization, so any capacity calculated before then comes out as zero.
        /// </summary>
        private int BlackBoxPageCount;
        private int BlackBoxServicePageCount;
        private int BlackBoxPageSize;
        /// <summary>
        /// Byte counts for each optional data group within one black box record, added up by
        /// GetBlackBoxRecordSize. The navigation chunk is always counted and the end flag is always
        /// added last.
        /// </summary>
        private const int NavigationDataChunkSize = 33;
        private const int OutputDataChunkSize = 3;
        private const int AnalogDataChunkSize = 12;
        private const int LbsDataChunkSize = 4;
        private const int ImpulseInputsChunkSize = 8;
        private const int FuelDataChunkSize = 12;
        private const int Adm3XDataChunkSize = 31;
        private const int BeaconDataChunkSize = 80;
        private const int ModbusDataChunkSize = 40;
        private const int Adm20DataChunkSize = 8;
        private const int OneWireDataChunkSize = 24;
        private const int CanLogDataChunkSize = 45;
        private const int BleDataExistChunkSize = 1;
        private const int OdometerChunkSize = 4;
        private const int EndFlagSize = 1;

        /// <summary>
        /// Maximum format durations in seconds, also the number of one-second timer ticks the
        /// progress bar runs. The general value is the default; the ADM50 and ADM500 values apply
        /// only when the device reports a format already in progress.
        /// </summary>
        private const int BlackBoxFormatMaxTimeConstSec = 20;
        private const int BlackBoxFormatAdm50MaxTimeConstSec = 80;
        private const int BlackBoxFormatAdm500MaxTimeConstSec = 60;

	    /// <summary>
	    /// Pause before the format display closes after the progress reaches its maximum, so the
	    /// user sees it completed.
	    /// </summary>
	    private const int UserWaitDelayMs = 1000;

        #region [Property] IsNavigationDataEnabled

        private bool _isNavigationDataEnabled;

        [NotifyConfigurationChanged]
        public bool IsNavigationDataEnabled
        {
            get => _isNavigationDataEnabled;
            set
            {
                // Every setter in this class returns early on an unchanged value. That matters
                // because each raised change also runs OnPropertyChanged and recalculates the
                // black box capacity.
                if (_isNavigationDataEnabled == value)
                {
                    return;
                }

                _isNavigationDataEnabled = value;
                RaisePropertyChanged(nameof(IsNavigationDataEnabled));
            }
        }

        #endregion

        #region [Property] IsLlsEnabled

        private bool _isLlsEnabled;

        [NotifyConfigurationChanged]
        public bool IsLlsEnabled
        {
            get => _isLlsEnabled;
            set
            {
                if (IsLlsEnabled == value)
                {
                    return;
                }

                _isLlsEnabled = value;
                RaisePropertyChanged(nameof(IsLlsEnabled));
            }
        }

        #endregion

        #region [Property] IsOdometerEnabled

        private bool _isOdometerEnabled;

        [NotifyConfigurationChanged]
        public bool IsOdometerEnabled
        {
            get => _isOdometerEnabled;
            set
            {
                if (IsOdometerEnabled == value)
                {
                    return;
                }

                _isOdometerEnabled = value;
                RaisePropertyChanged(nameof(IsOdometerEnabled));
            }
        }

        #endregion

        #region [Property] IsCanDataEnabled

        private bool _isCanDataEnabled;

        [NotifyConfigurationChanged]
        public bool IsCanDataEnabled
        {
            get => _isCanDataEnabled;
            set
            {
                if (IsCanDataEnabled == value)
                {
                    return;
                }

                _isCanDataEnabled = value;
                RaisePropertyChanged(nameof(IsCanDataEnabled));
            }
        }

        #endregion

        #region [Property] AreAnalogInputsEnabled

        private bool _areAnalogInputsEnabled;

        [NotifyConfigurationChanged]
        public bool AreAnalogInputsEnabled
        {
            get => _areAnalogInputsEnabled;
            set
            {
                // LBS data is tied to analog inputs: clearing analog inputs also clears LBS. This
                // runs before the equality check, so it applies even when analog inputs were
                // already off.
                if (!value)
                {
                    IsLBSEnabled = false;
                }

                // Setting LBS to false cannot set this property again, so the coupling ends here
                // and does not loop.
                if (AreAnalogInputsEnabled == value)
                {
                    return;
                }

                _areAnalogInputsEnabled = value;
                RaisePropertyChanged(nameof(AreAnalogInputsEnabled));
            }
        }

        #endregion

        #region [Property] AreImpulseInputsEnabled

        private bool _areImpulseInputsEnabled;

        [NotifyConfigurationChanged]
        public bool AreImpulseInputsEnabled
        {
            get => _areImpulseInputsEnabled;
            set
            {
                if (AreImpulseInputsEnabled == value)
                {
                    return;
                }

                _areImpulseInputsEnabled = value;
                RaisePropertyChanged(nameof(AreImpulseInputsEnabled));
            }
        }

        #endregion

        #region [Property] AreOutputsEnabled

        private bool _areOutputsAreEnabled;

        [NotifyConfigurationChanged]
        public bool AreOutputsEnabled
        {
            get => _areOutputsAreEnabled;
            set
            {
                if (AreOutputsEnabled == value)
                {
                    return;
                }

                _areOutputsAreEnabled = value;
                RaisePropertyChanged(nameof(AreOutputsEnabled));
            }
        }

        #endregion

        #region [Property] OneWireEnabled

        private bool _isOneWireEnabled;

        [NotifyConfigurationChanged]
        public bool IsOneWireEnabled
        {
            get { return _isOneWireEnabled; }
            set
            {
                if (value == _isOneWireEnabled)
                {
                    return;
                }

                _isOneWireEnabled = value;
                RaisePropertyChanged(nameof(IsOneWireEnabled));
            }
        }

        #endregion

        #region [Property] CanLogEnabled

        private bool _isCanLogEnabled;

        [NotifyConfigurationChanged]
        public bool IsCanLogEnabled
        {
            get { return _isCanLogEnabled; }
            set
            {
                if (value == _isCanLogEnabled)
                {
                    return;
                }

                _isCanLogEnabled = value;
                RaisePropertyChanged(nameof(IsCanLogEnabled));
            }
        }

        #endregion

        #region [Property] ModbusEnabled

        private bool _isModbusEnabled;

        [NotifyConfigurationChanged]
        public bool IsModbusEnabled
        {
            get { return _isModbusEnabled; }
            set
            {
                if (value == _isModbusEnabled)
                {
                    return;
                }

                _isModbusEnabled = value;
                RaisePropertyChanged(nameof(IsModbusEnabled));
            }
        }

        #endregion

        #region [Property] ADM20Enabled

        private bool _isADM20Enabled;

        [NotifyConfigurationChanged]
        public bool IsADM20Enabled
        {
            get { return _isADM20Enabled; }
            set
            {
                if (value == _isADM20Enabled)
                {
                    return;
                }

                _isADM20Enabled = value;
                RaisePropertyChanged(nameof(IsADM20Enabled));
            }
        }

        #endregion

        #region [Property] ADM3XEnabled

        private bool _isADM3XEnabled;

        [NotifyConfigurationChanged]
        public bool IsADM3XEnabled
        {
            get { return _isADM3XEnabled; }
            set
            {
                if (value == _isADM3XEnabled)
                {
                    return;
                }

                _isADM3XEnabled = value;
                RaisePropertyChanged(nameof(IsADM3XEnabled));
            }
        }

        #endregion

        #region [Property] BeaconEnabled

        private bool _isBeaconEnabled;

        [NotifyConfigurationChanged]
        public bool IsBeaconEnabled
        {
            get { return _isBeaconEnabled; }
            set
            {
                if (value == _isBeaconEnabled)
                {
                    return;
                }

                _isBeaconEnabled = value;
                RaisePropertyChanged(nameof(IsBeaconEnabled));
            }
        }

        #endregion

        #region [Property] BeaconIndoorNavigationEnabled

        private bool _isBeaconIndoorNavigationEnabled;

        [NotifyConfigurationChanged]
        public bool IsBeaconIndoorNavigationEnabled
        {
            get { return _isBeaconIndoorNavigationEnabled; }
            set
            {
                if (value == _isBeaconIndoorNavigationEnabled)
                {
                    return;
                }

                _isBeaconIndoorNavigationEnabled = value;
                RaisePropertyChanged(nameof(IsBeaconIndoorNavigationEnabled));
            }
        }

        #endregion

        #region IsLBSEnabled

        private bool _isLBSEnabled;

        [NotifyConfigurationChanged]
        public bool IsLBSEnabled
        {
            get
            {
                return _isLBSEnabled;
            }

            set
            {
                // Turning LBS on forces analog inputs on, the reverse of the rule in
                // AreAnalogInputsEnabled. Setting analog inputs to true does not touch LBS, so the
                // pair cannot recurse.
                if (value)
                {
                    AreAnalogInputsEnabled = true;
                }

                if (value == _isLBSEnabled)
                {
                    return;
                }

                _isLBSEnabled = value;
                RaisePropertyChanged(nameof(IsLBSEnabled));
            }
        }

        #endregion
        
        #region [Property] BlackBoxFlashMemoryType

        private IBlackBoxFlashMemory _blackBoxFlashMemory;
        private string _blackBoxFlashMemoryType;

        public string BlackBoxFlashMemoryType
        {
            get { return _blackBoxFlashMemoryType; }
            set
            {
                if (value == _blackBoxFlashMemoryType)
                {
                    return;
                }

                _blackBoxFlashMemoryType = value;
                RaisePropertyChanged(nameof(BlackBoxFlashMemoryType));
            }
        }

        #endregion

        #region [Property] IsDiagnosticModeEnabled

        private bool _isDiagnosticModeEnabled;

        public bool IsDiagnosticModeEnabled
        {
            get { return _isDiagnosticModeEnabled; }
            set
            {
                if (value == _isDiagnosticModeEnabled)
                {
                    return;
                }

                _isDiagnosticModeEnabled = value;

                RaisePropertyChanged(nameof(IsDiagnosticModeEnabled));
            }
        }

        #endregion

        #region [Property] IsMemTypeInfoAvailable

        /// <summary>
        /// Set only when the device supports flash memory type detection. It gates whether
        /// diagnostic mode may show the memory type.
        /// </summary>
        private bool _isMemTypeInfoAvailable;

        public bool IsMemTypeInfoAvailable
        {
            get { return _isMemTypeInfoAvailable; }
            set
            {
                if (value == _isMemTypeInfoAvailable)
                {
                    return;
                }

                _isMemTypeInfoAvailable = value;
                RaisePropertyChanged(nameof(IsMemTypeInfoAvailable));
            }
        }

        #endregion

        #region [Property] IsNeedToShowMemTypeDiagnosticInfo

        /// <summary>
        /// True only when both memory type info is available and diagnostic mode is on.
        /// </summary>
        private bool _isNeedToShowMemTypeDiagnosticInfo;

        public bool IsNeedToShowMemTypeDiagnosticInfo
        {
            get { return _isNeedToShowMemTypeDiagnosticInfo; }
            set
            {
                if (value == _isNeedToShowMemTypeDiagnosticInfo)
                {
                    return;
                }

                _isNeedToShowMemTypeDiagnosticInfo = value;
                RaisePropertyChanged(nameof(IsNeedToShowMemTypeDiagnosticInfo));
            }
        }

        #endregion

        #region [Property] BlackBoxRecordCapacity

        /// <summary>
        /// Estimated number of records the black box can hold for the current flags, filled only on
        /// DynamicBlackBox devices.
        /// </summary>
        private int _blackBoxRecordCapacity;

        public int BlackBoxRecordCapacity
        {
            get { return _blackBoxRecordCapacity; }
            set
            {
                if (value == _blackBoxRecordCapacity)
                {
                    return;
                }

                _blackBoxRecordCapacity = value;
                RaisePropertyChanged(nameof(BlackBoxRecordCapacity));
            }
        }

        #endregion

        #region [Property] BlackBoxCapacityType

        /// <summary>
        /// Small, Normal or Large, judged against the capacity of a record that holds navigation
        /// data only.
        /// </summary>
        private BlackBoxCapacityType _blackBoxCapacityType;

        public BlackBoxCapacityType BlackBoxCapacityType
        {
            get { return _blackBoxCapacityType; }
            set
            {
                if (value == _blackBoxCapacityType)
                {
                    return;
                }

                _blackBoxCapacityType = value;
                RaisePropertyChanged(nameof(BlackBoxCapacityType));
            }
        }

        #endregion

        #region [Property] BlackBoxFormatProgressSec

        /// <summary>
        /// Seconds elapsed in the format display, incremented once per timer tick and reset to zero
        /// on stop.
        /// </summary>
        private int _blackBoxFormatProgressSec;

        public int BlackBoxFormatProgressSec
        {
            get
            {
                return _blackBoxFormatProgressSec;
            }
            set
            {
                if (value == _blackBoxFormatProgressSec)
                {
                    return;
                }

                _blackBoxFormatProgressSec = value;
                RaisePropertyChanged(nameof(BlackBoxFormatProgressSec));
            }
        }

        #endregion

        #region [Property] BlackBoxFormatMaxTimeSec

        /// <summary>
        /// Upper bound of the format progress. It comes from the flash erase time after
        /// authorization, or from a per-device constant when a format is found already running.
        /// </summary>
        private int _blackBoxFormatMaxTimeSec;

        public int BlackBoxFormatMaxTimeSec
        {
            get
            {
                return _blackBoxFormatMaxTimeSec;
            }
            set
            {
                if (value == _blackBoxFormatMaxTimeSec)
                {
                    return;
                }

                _blackBoxFormatMaxTimeSec = value;
                RaisePropertyChanged(nameof(BlackBoxFormatMaxTimeSec));
            }
        }

        #endregion

        #region [Property] IsBlackBoxFormatting

        private bool _isBlackBoxFormatting;

        public bool IsBlackBoxFormatting
        {
            get { return _isBlackBoxFormatting; }
            set
            {
                if (value == _isBlackBoxFormatting)
                {
                    return;
                }

                _isBlackBoxFormatting = value;
                RaisePropertyChanged(nameof(IsBlackBoxFormatting));
            }
        }

        #endregion

		#region [Property] FlagLabelAdditionParameters

	    private bool _flagLabelAdditionParameters;
	    public bool FlagLabelAdditionParameters
	    {
	        get
	        {
	            return _flagLabelAdditionParameters;
	        }
	        set
	        {
	            if (value == _flagLabelAdditionParameters)
	            {
	                return;
	            }
	            _flagLabelAdditionParameters = value;
	            RaisePropertyChanged(nameof(FlagLabelAdditionParameters));
	        }
	    }

        #endregion

        private readonly IDeviceService _deviceService;
        private readonly IFeatureMap _featureMap;
        private readonly DispatcherTimer _blackBoxFormatUpdateProgressTimer;
        /// <summary>
        /// Set by Save when a changed protocol is written to a DynamicBlackBox device. The next
        /// Load consumes it to decide whether to start the format display.
        /// </summary>
        private bool _isStartingBlackBoxFormat;
        /// <summary>
        /// Protocol last sent or first loaded. Null means no baseline yet, so the next Load records
        /// one. It is cleared when device identification is updated.
        /// </summary>
        private AdmProtocol? _lastSavedProtocolValue;
        private AdmProtocol _previousConfigProtocolValue;
        /// <summary>
        /// Subscribes to the disconnect event, the messenger tokens and its own PropertyChanged. It
        /// then sets the format and diagnostic defaults. The timer is created stopped; only
        /// StartBlackBoxFormatUI starts it.
        /// </summary>
        public ProtocolSettingsViewModel(IConfigurationService configurationService,
            IDeviceService deviceService) : base(configurationService)
        {
            _featureMap = deviceService.GetFeatureMap();
            _deviceService = deviceService;
            _deviceService.DevicePrepareForDisconnect += OnDevicePrepareForDisconnect;

            BlackBoxRecordCapacity = 0;
            BlackBoxCapacityType = BlackBoxCapacityType.Normal;

            // Messages are matched by these string tokens. For the registrations passing true,
            // MvvmLight also delivers messages whose types derive from the given type.
            Messenger.Default.Register<object>(this, "CanBusSwitchOn", OnCanBusSwitchOn);
            Messenger.Default.Register<DeviceIdentificationData>(this, "DeviceIdentificationUpdated", true,
                OnDeviceIdentifiactionUpdated);
            Messenger.Default.Register<IAuthorizationStatusChangedMessage>(this, "AuthorizationStatusChanged", true,
                OnAuthorizationStatusChanged);
            Messenger.Default.Register<bool>(this, "DiagnosticModeStateChanged", OnDiagnosticModeStateChanged);

            // Subscribed after the capacity defaults are set, so changes from here on recalculate
            // capacity. On a DynamicBlackBox device this can replace the Normal default with a
            // value computed from zero geometry.
            PropertyChanged += OnPropertyChanged;

            IsBlackBoxFormatting = false;
            BlackBoxFormatProgressSec = 0;
            // Default until authorization replaces it with the detected flash memory's chip erase
            // time.
            BlackBoxFormatMaxTimeSec = BlackBoxFormatMaxTimeConstSec;

            IsDiagnosticModeEnabled = false;
            BlackBoxFlashMemoryType = string.Empty;

            // A DispatcherTimer raises Tick on the UI thread, so the progress property can be
            // updated directly in the handler.
            _blackBoxFormatUpdateProgressTimer = new DispatcherTimer
            {
                Interval = TimeSpan.FromSeconds(1),
                IsEnabled = false
            };
            _blackBoxFormatUpdateProgressTimer.Tick += OnUpdateBlackBoxFormatProgress;

		}

        /// <summary>
        /// Shows the extra analog input label only on devices with the PersonalTrackerV2Series
        /// feature. Load calls it after filling the flags.
        /// </summary>
        public void DisplayLabelAnalogInputsConfigure()
        {
            FlagLabelAdditionParameters = _featureMap.HasFeature(FeatureType.PersonalTrackerV2Series);
        }

        /// <summary>
        /// Closes the format display at once, without the user delay, before the device
        /// disconnects.
        /// </summary>
        private async void OnDevicePrepareForDisconnect(object sender, EventArgs eventArgs)
        {
            await StopBlackBoxFormatUIAsync(false);
        }

        /// <summary>
        /// The memory type line is shown or hidden only while memory type info is available.
        /// Otherwise it keeps its current state, and only the diagnostic flag is updated.
        /// </summary>
        private void OnDiagnosticModeStateChanged(bool isDiagnosticModeEnabled)
        {
            if (IsMemTypeInfoAvailable)
            {
                IsNeedToShowMemTypeDiagnosticInfo = isDiagnosticModeEnabled;
            }

            IsDiagnosticModeEnabled = isDiagnosticModeEnabled;
        }

        /// <summary>
        /// Runs on every authorization. It picks a flash memory description and copies its geometry
        /// and erase time into the fields that the capacity calculation and format timer use.
        /// Unauthorized messages change nothing.
        /// </summary>
        private async void OnAuthorizationStatusChanged(IAuthorizationStatusChangedMessage message)
        {
            if (!message.IsAuthorized)
            {
                return;
            }

            IBlackBoxFlashMemory blackBoxFlashMemory;

            // Only devices with this feature are asked for their flash type. All others fall back
            // to the 16 Mbit AT45 description and hide the memory type info.
            if (_featureMap.HasFeature(FeatureType.BlackBoxMemoryTypeDeterminationEnabled))
            {
                IsMemTypeInfoAvailable = true;
                if (IsDiagnosticModeEnabled && IsMemTypeInfoAvailable)
                {
                    IsNeedToShowMemTypeDiagnosticInfo = true;
                }

                var commandProcessor = _deviceService.GetCommandProcessor();
                var flashStateCommand = new FlashStatCommand();
                // Asks the device for its flash statistics and waits for the typed answer. Without
                // an answer, the AT45 default below is used.
                var res = await commandProcessor.SendAndReceiveAnswerAsync<FlashStatInfo>(flashStateCommand);

                if (res != null)
                {
                    // Maps the reported chip to a geometry class. The 32 and 64 Mbit ZB25 codes
                    // share one class, and any unlisted code gets the AT45 default.
                    switch (res.flashStatMemoryTypes)
                    {
                        case FlashStatInfo.FlashStatMemoryTypes.AT45_16_MBIT:
                            blackBoxFlashMemory = new At45db161d_16Mbit();
                            break;
                        case FlashStatInfo.FlashStatMemoryTypes.ZB25_32_MBIT:
                        case FlashStatInfo.FlashStatMemoryTypes.ZB25_64_MBIT:
                            blackBoxFlashMemory = new Zb25_32Mbit();
                            break;
                        case FlashStatInfo.FlashStatMemoryTypes.ZB25_128_MBIT:
                            blackBoxFlashMemory = new Zb25_128Mbit();
                            break;
                        default:
                            blackBoxFlashMemory = new At45db161d_16Mbit();
                            break;
                    }
                }
                else
                {
                    blackBoxFlashMemory = new At45db161d_16Mbit();
                }
            }
            else
            {
                IsNeedToShowMemTypeDiagnosticInfo = false;
                IsMemTypeInfoAvailable = false;

                blackBoxFlashMemory = new At45db161d_16Mbit();
            }


            // The chosen flash memory's erase time becomes the progress maximum for formats
            // started after a save.
            BlackBoxFormatMaxTimeSec = blackBoxFlashMemory.EraseChipTimeSec;

            // These assignments do not raise property changes. The capacity shown is therefore
            // refreshed only when some property changes afterwards, for example the
            // BlackBoxFlashMemoryType assignment below when the name differs.
            BlackBoxServicePageCount = blackBoxFlashMemory.ServicePagesCount;
            BlackBoxPageSize = blackBoxFlashMemory.PageSize;
            BlackBoxPageCount = blackBoxFlashMemory.PagesCount;
            BlackBoxGroupHeaderSize = blackBoxFlashMemory.BlackBoxGroupHeaderSize;
            BlackBoxStorageHeaderSize = blackBoxFlashMemory.BlackBoxStorageHeaderSize;
            BlackBoxRecordsInGroup = blackBoxFlashMemory.BlackBoxRecordsInGroup;
            BlackBoxFlashMemoryType = blackBoxFlashMemory.Name;
        }

        /// <summary>
        /// A new device identity invalidates the saved-protocol baseline and any pending format, so
        /// the next Load starts fresh, and any running format display is closed.
        /// </summary>
        private async void OnDeviceIdentifiactionUpdated(DeviceIdentificationData deviceIdentificationData)
        {
            _isStartingBlackBoxFormat = false;
            _lastSavedProtocolValue = null;

            await StopBlackBoxFormatUIAsync(false);
        }

        /// <summary>
        /// Detaches the timer tick and the device service event so this instance stops receiving
        /// them once cleaned up.
        /// </summary>
        public override void CleanUp()
        {
            base.CleanUp();

            if (_blackBoxFormatUpdateProgressTimer != null)
            {
                _blackBoxFormatUpdateProgressTimer.Tick -= OnUpdateBlackBoxFormatProgress;
            }
            if (_deviceService != null)
            {
                _deviceService.DevicePrepareForDisconnect -= OnDevicePrepareForDisconnect;
            }
        }

        /// <summary>
        /// A CAN bus switch-on message turns on the CAN data group.
        /// </summary>
        private void OnCanBusSwitchOn(object parameter)
        {
            IsCanDataEnabled = true;
        }

        /// <summary>
        /// Each one-second tick advances the progress until it equals the maximum. The following
        /// tick stops the display after the user delay. For example, with a maximum of 20, ticks 1
        /// to 20 count up and tick 21 stops it.
        /// </summary>
        private async void OnUpdateBlackBoxFormatProgress(object sender, EventArgs eventArgs)
        {
            if (BlackBoxFormatProgressSec < BlackBoxFormatMaxTimeSec)
            {
                BlackBoxFormatProgressSec++;
            }
            else
            {
                await StopBlackBoxFormatUIAsync(true);
            }
        }

        /// <summary>
        /// Copies device settings into the properties. Flags must be assigned after the format
        /// checks, and the baseline must be recorded before capacity is recalculated. A null
        /// settings object leaves everything unchanged.
        /// </summary>
        public void Load(IProtocolSettings protocolSettings)
        {
            if (protocolSettings == null)
            {
                return;
            }

            var protocol = protocolSettings.Protocol;

            // Format tracking applies only to DynamicBlackBox devices, whose black box layout
            // depends on the protocol.
            if (_featureMap.HasFeature(FeatureType.DynamicBlackBox))
            {
                if (_isStartingBlackBoxFormat)
                {
                    _isStartingBlackBoxFormat = false;

                    // The format display starts only when the protocol read back equals the one
                    // Save just recorded. This confirms the device accepted the change that
                    // triggers a format.
                    if (_lastSavedProtocolValue.HasValue && protocol == _lastSavedProtocolValue.Value)
                    {
                        StartBlackBoxFormatUI();
                    }
                }

                // The device can report a format already in progress. In that case the display
                // resumes with the device-specific maximum and keeps the current progress.
                if (_featureMap.HasFeature(FeatureType.CheckFormattingProcess))
                {
                    if (protocolSettings.IsBbBusy)
                    {
                        StartBlackBoxFormatUI(protocolSettings.IsBbBusy);
                    }
                    // Cleared after use so the same busy report does not restart the display on a
                    // later Load.
                    protocolSettings.IsBbBusy = false;
                }
            }

            // Each assignment may raise a change and recalculate capacity, so capacity passes
            // through intermediate values until UpdateBlackBoxCapacity runs at the end.
            IsNavigationDataEnabled = protocol.HasFlag(AdmProtocol.NavigationData);
            IsLlsEnabled = protocol.HasFlag(AdmProtocol.FuelSensors);
            IsOdometerEnabled = protocol.HasFlag(AdmProtocol.Odometer);
            IsCanDataEnabled = protocol.HasFlag(AdmProtocol.CAN);
            AreAnalogInputsEnabled = protocol.HasFlag(AdmProtocol.AnalogInputs);
            // Reset first, so groups the device does not support stay off when their feature
            // checks below fail.
            AreImpulseInputsEnabled = false;
            IsLBSEnabled = false;
            IsBeaconIndoorNavigationEnabled = false;

            // Newer devices have separate bits for pulse inputs and LBS. On older devices a single
            // DigitalInputs bit is read as pulse inputs if supported, otherwise as LBS.
            if (_featureMap.HasFeature(FeatureType.PulseInputsWithLbsDynamicBbSupported))
            {
                if (_featureMap.HasFeature(FeatureType.ProtocolPulseInputs))
                {
                    AreImpulseInputsEnabled = protocol.HasFlag(AdmProtocol.DigitalInputs);
                }

                if (_featureMap.HasFeature(FeatureType.ProtocolLBS))
                {
                    IsLBSEnabled = protocol.HasFlag(AdmProtocol.LBS);
                }
            }
            else
            {
                if (_featureMap.HasFeature(FeatureType.ProtocolPulseInputs))
                {
                    AreImpulseInputsEnabled = protocol.HasFlag(AdmProtocol.DigitalInputs);
                }
                else if (_featureMap.HasFeature(FeatureType.ProtocolLBS))
                {
                    IsLBSEnabled = protocol.HasFlag(AdmProtocol.DigitalInputs);
                }
            }

            if (_featureMap.HasFeature(FeatureType.BeaconIndoorNavigationFeature))
            {
                IsBeaconIndoorNavigationEnabled = protocol.HasFlag(AdmProtocol.BeaconIndoorNavigation);
            }

            AreOutputsEnabled = protocol.HasFlag(AdmProtocol.Outputs);
            IsOneWireEnabled = protocol.HasFlag(AdmProtocol.OneWire);
            IsCanLogEnabled = protocol.HasFlag(AdmProtocol.CanLog);
            IsModbusEnabled = protocol.HasFlag(AdmProtocol.Modbus);
            IsADM20Enabled = protocol.HasFlag(AdmProtocol.ADM20);
            IsADM3XEnabled = protocol.HasFlag(AdmProtocol.ADM3X);
            IsBeaconEnabled = protocol.HasFlag(AdmProtocol.Beacon);

            // Only the first Load after a reset sets the baseline. Later loads leave it, so Save
            // compares against what was last written.
            if (!_lastSavedProtocolValue.HasValue)
            {
                _lastSavedProtocolValue = protocol;
            }

            // Final recalculation with all flags set, covering devices where no property change
            // fired.
            UpdateBlackBoxCapacity();
            DisplayLabelAnalogInputsConfigure();
        }

        /// <summary>
        /// Writes the current flags into the settings. On DynamicBlackBox devices, a protocol that
        /// differs from the baseline arms the format display for the next Load. A null settings
        /// object is ignored.
        /// </summary>
        public void Save(IProtocolSettings protocolSettings)
        {
            if (protocolSettings == null)
            {
                return;
            }

            protocolSettings.Protocol = GetProtocolValue();

            if (_featureMap.HasFeature(FeatureType.DynamicBlackBox))
            {
                // An unchanged protocol causes no format, so nothing is armed.
                if (_lastSavedProtocolValue.HasValue &&
                    protocolSettings.Protocol == _lastSavedProtocolValue.Value)
                {
                    return;
                }
                
                _isStartingBlackBoxFormat = true;
                _lastSavedProtocolValue = protocolSettings.Protocol;
            }
        }

        /// <summary>
        /// Any property change, including the capacity properties themselves, recalculates
        /// capacity. The recursion ends because the recalculated values are equal and their setters
        /// return early.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            UpdateBlackBoxCapacity();
        }

        /// <summary>
        /// Splits the range from zero to the maximum capacity into thirds, using integer division.
        /// For example, a maximum of 61000 gives limits 20333 and 40666, so 42000 records rate as
        /// Large.
        /// </summary>
        private BlackBoxCapacityType CalculateBlackBoxCapacityType(int blackBoxCapacity)
        {
            var blackBoxMaxCapacity = CalculateBlackBoxMaxCapacity();
            var smallLimit = blackBoxMaxCapacity / 3;
            var normalLimit = smallLimit * 2;

            BlackBoxCapacityType blackBoxCapacityType;

            if (blackBoxCapacity <= smallLimit)
            {
                blackBoxCapacityType = BlackBoxCapacityType.Small;
            }
            else
            {
                if (blackBoxCapacity <= normalLimit)
                {
                    blackBoxCapacityType = BlackBoxCapacityType.Normal;
                }
                else
                {
                    blackBoxCapacityType = BlackBoxCapacityType.Large;
                }
            }

            return blackBoxCapacityType;
        }

        /// <summary>
        /// Usable bytes are the non-service pages minus the storage header. Records are stored in
        /// groups of BlackBoxRecordsInGroup records plus a group header, and only whole groups
        /// count. Example: 8184 usable pages of 256 bytes give 2095104 bytes. A 49-byte record
        /// (navigation, outputs, analog, end flag) gives 49003-byte groups. 2095075 / 49003 = 42
        /// groups, which is 42000 records.
        /// </summary>
        private int CalculateBlackBoxCapacity()
        {
            var protocol = GetProtocolValue();
            var blackBoxRecordSize = GetBlackBoxRecordSize(protocol);

            var totalBbSizeBytes = (BlackBoxPageCount - BlackBoxServicePageCount) * BlackBoxPageSize;
            var groupRecordsSizeBytes = BlackBoxRecordsInGroup * blackBoxRecordSize + BlackBoxGroupHeaderSize;

            // The integer division drops a partial group, and multiplying back gives a whole-group
            // record count. With zero pages the numerator is negative, and the result truncates to
            // zero.
            var capacity = ((totalBbSizeBytes - BlackBoxStorageHeaderSize) / groupRecordsSizeBytes) *
                BlackBoxRecordsInGroup;
            return capacity;
        }

        /// <summary>
        /// Same layout arithmetic, but with a record that holds only the navigation chunk and end
        /// flag, the smallest possible record. The result is the upper bound used for the capacity
        /// rating.
        /// </summary>
        private int CalculateBlackBoxMaxCapacity()
        {
            var protocol = GetProtocolValue();
            var maxBlackBoxRecordSize = GetBlackBoxRecordSize(AdmProtocol.NavigationData);

            var totalBbSizeBytes = (BlackBoxPageCount - BlackBoxServicePageCount) * BlackBoxPageSize;
            var groupRecordsSizeBytes = BlackBoxRecordsInGroup * maxBlackBoxRecordSize + BlackBoxGroupHeaderSize;

            var capacity = ((totalBbSizeBytes - BlackBoxStorageHeaderSize) / groupRecordsSizeBytes) *
                BlackBoxRecordsInGroup;
            return capacity;
        }

        /// <summary>
        /// Sums the byte size of one record for the given flags, starting from the navigation
        /// chunk. The CAN flag adds nothing. Example: fuel sensors plus ADM3X gives 33 + 12 + 31 +
        /// 1 (BLE) + 1 (end) = 78.
        /// </summary>
        private int GetBlackBoxRecordSize(AdmProtocol protocol)
        {
            var blackBoxRecordSize = NavigationDataChunkSize;

            if ((protocol & AdmProtocol.Outputs) != 0)
            {
                blackBoxRecordSize += OutputDataChunkSize;
            }

            if ((protocol & AdmProtocol.AnalogInputs) != 0)
            {
                blackBoxRecordSize += AnalogDataChunkSize;
            }

            // With the ProtocolLBS feature and pulse inputs present, the LBS and DigitalInputs
            // bits are sized separately.
            if (_featureMap.HasFeature(FeatureType.ProtocolLBS))
            {
                if (_featureMap.PulseInputsCount > 0)
                {
                    if ((protocol & AdmProtocol.LBS) != 0)
                    {
                        blackBoxRecordSize += LbsDataChunkSize;
                    }

                    if ((protocol & AdmProtocol.DigitalInputs) != 0)
                    {
                        blackBoxRecordSize += ImpulseInputsChunkSize;
                    }
                }
                else if ((protocol & AdmProtocol.DigitalInputs) != 0)
                {
                    // On devices without pulse inputs, the DigitalInputs bit carries LBS data,
                    // matching how Load reads that bit, so it is sized as an LBS chunk.
                    blackBoxRecordSize += LbsDataChunkSize;
                }
            }

            if (_featureMap.HasFeature(FeatureType.ProtocolOdometer) && (protocol & AdmProtocol.Odometer) != 0)
            {
                blackBoxRecordSize += OdometerChunkSize;
            }

            if ((protocol & AdmProtocol.FuelSensors) != 0)
            {
                blackBoxRecordSize += FuelDataChunkSize;
            }

            if ((protocol & AdmProtocol.ADM3X) != 0)
            {
                blackBoxRecordSize += Adm3XDataChunkSize;
            }

            if ((protocol & AdmProtocol.Beacon) != 0)
            {
                blackBoxRecordSize += BeaconDataChunkSize;
            }

            if ((protocol & AdmProtocol.BeaconIndoorNavigation) != 0)
            {
                blackBoxRecordSize += BeaconDataChunkSize;
            }

            // One byte is added once whenever fuel sensor or ADM3X data is present, not once per
            // group.
            if ((protocol & (AdmProtocol.FuelSensors | AdmProtocol.ADM3X)) != 0)
            {
                blackBoxRecordSize += BleDataExistChunkSize;
            }

            if ((protocol & AdmProtocol.Modbus) != 0)
            {
                blackBoxRecordSize += ModbusDataChunkSize;
            }

            if ((protocol & AdmProtocol.ADM20) != 0)
            {
                blackBoxRecordSize += Adm20DataChunkSize;
            }

            if ((protocol & AdmProtocol.OneWire) != 0)
            {
                blackBoxRecordSize += OneWireDataChunkSize;
            }

            if ((protocol & AdmProtocol.CanLog) != 0)
            {
                blackBoxRecordSize += CanLogDataChunkSize;
            }

            // Every record ends with the end flag.
            blackBoxRecordSize += EndFlagSize;

            return blackBoxRecordSize;
        }

        /// <summary>
        /// Builds the protocol flags from the properties, applying the same feature-dependent
        /// mapping of pulse inputs and LBS that Load reads. Save and the capacity calculations both
        /// use it.
        /// </summary>
        private AdmProtocol GetProtocolValue()
        {
            // The result always contains NavigationData, whatever IsNavigationDataEnabled holds.
            var value = AdmProtocol.NavigationData;

            if (IsNavigationDataEnabled)
            {
                value |= AdmProtocol.NavigationData;
            }

            if (IsLlsEnabled)
            {
                value |= AdmProtocol.FuelSensors;
            }

            if (IsOdometerEnabled)
            {
                value |= AdmProtocol.Odometer;
            }

            if (IsCanDataEnabled)
            {
                value |= AdmProtocol.CAN;
            }

            if (AreAnalogInputsEnabled)
            {
                value |= AdmProtocol.AnalogInputs;
            }

            if (IsBeaconIndoorNavigationEnabled)
            {
                value |= AdmProtocol.BeaconIndoorNavigation;
            }

            if (_featureMap.HasFeature(FeatureType.PulseInputsWithLbsDynamicBbSupported))
            {
                if (AreImpulseInputsEnabled)
                {
                    value |= AdmProtocol.DigitalInputs;
                }

                if (IsLBSEnabled)
                {
                    value |= AdmProtocol.LBS;
                }
            }
            else
            {
                // Older devices have one shared DigitalInputs bit, set if either pulse inputs or
                // LBS is on.
                if (AreImpulseInputsEnabled || IsLBSEnabled)
                {
                    value |= AdmProtocol.DigitalInputs;
                }
            }

            if (AreOutputsEnabled)
            {
                value |= AdmProtocol.Outputs;
            }

            if (IsOneWireEnabled)
            {
                value |= AdmProtocol.OneWire;
            }

            if (IsCanLogEnabled)
            {
                value |= AdmProtocol.CanLog;
            }

            if (IsModbusEnabled)
            {
                value |= AdmProtocol.Modbus;
            }

            if (IsADM20Enabled)
            {
                value |= AdmProtocol.ADM20;
            }

            if (IsADM3XEnabled)
            {
                value |= AdmProtocol.ADM3X;
            }

            if (IsBeaconEnabled)
            {
                value |= AdmProtocol.Beacon;
            }

            return value;
        }

        /// <summary>
        /// Shows the format display and starts the timer. A fresh format starts from zero. A format
        /// found already running keeps the current progress, and on ADM50 and ADM500 its maximum is
        /// replaced. Other listeners are told through the BlackBoxFormatStateChanged message with
        /// true.
        /// </summary>
        private void StartBlackBoxFormatUI(bool IsBbBusy = false)
        {

            if (!IsBbBusy)
            {
                BlackBoxFormatProgressSec = 0;
            }
            else
            {
                // Other device types keep the maximum set from the flash erase time.
                if (_deviceService.DeviceIdentification.DeviceType == DeviceType.AdmP50)
                {
                    BlackBoxFormatMaxTimeSec = BlackBoxFormatAdm50MaxTimeConstSec;
                }
                else if (_deviceService.DeviceIdentification.DeviceType == DeviceType.Adm500)
                {
                    BlackBoxFormatMaxTimeSec = BlackBoxFormatAdm500MaxTimeConstSec;
                }
            }

            IsBlackBoxFormatting = true;
            _blackBoxFormatUpdateProgressTimer.Start();

            Messenger.Default.Send(true, "BlackBoxFormatStateChanged");
        }

        /// <summary>
        /// Stops the timer before any delay so no tick can advance progress meanwhile. It then
        /// hides the display, resets progress, and sends false on BlackBoxFormatStateChanged.
        /// </summary>
        private async Task StopBlackBoxFormatUIAsync(bool needDelay)
        {
            _blackBoxFormatUpdateProgressTimer.Stop();

            if (needDelay)
            {
                // Used only when progress ran out, so the completed bar stays visible for a
                // moment.
                await Task.Delay(UserWaitDelayMs);
            }

            IsBlackBoxFormatting = false;
            BlackBoxFormatProgressSec = 0;

            Messenger.Default.Send(false, "BlackBoxFormatStateChanged");
        }

        /// <summary>
        /// Only DynamicBlackBox devices get a capacity estimate. On other devices the properties
        /// keep their previous values.
        /// </summary>
        private void UpdateBlackBoxCapacity()
        {
            if (_featureMap.HasFeature(FeatureType.DynamicBlackBox))
            {
                BlackBoxRecordCapacity = CalculateBlackBoxCapacity();
                BlackBoxCapacityType = CalculateBlackBoxCapacityType(BlackBoxRecordCapacity);
            }
        }
    }
}
