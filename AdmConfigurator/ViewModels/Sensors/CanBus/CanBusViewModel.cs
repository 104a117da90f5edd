/*
 * Backs the CAN bus port page: it keeps an editable table of CAN tags (index, hex id and an
 * eight-bit byte mask), mirrors the device's tag-storage figures, and validates the tag being
 * edited. Configuration load, save, read and write events arrive through the MVVM Light messenger
 * and copy the bus speed and tag table between configuration objects and these properties. Tag
 * edits, deletions, clearing, presets and table refreshes go to the device at once through the
 * device service while a progress dialog is shown, and afterwards the table is copied into both
 * the current and the device configuration. Two flags set by the file load and file save messages
 * change how the next loading and saving messages treat the tag table. The validation flags are
 * combined by CheckCanUpdateTag into CanUpdateTag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using AdmConfigurator.Models;
using AdmConfigurator.Models.Application;
using AdmConfigurator.Models.Application.Service;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.SensorSettings.CanBus;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Device.Commands.CanBus;
using AdmConfigurator.MVVM;
using AdmConfigurator.MVVM.Dialogs;
using GalaSoft.MvvmLight.Messaging;
using MahApps.Metro.Controls.Dialogs;
using Peldevio.Localization.Properties;
using NLog;

namespace AdmConfigurator.ViewModels.Sensors.CanBus
{
    /// <summary>
    /// Port view model reporting PortType.CanBus; the configuration service is passed to the base
    /// class, and the string indexer override supplies validation text for the hex tag id field.
    /// </summary>
    internal class CanBusViewModel : ViewModelBase, IPortViewModel
    {
        /// <summary>
        /// Used only when reading the tag table from the device returns nothing.
        /// </summary>
        private readonly ILogger _errorLogger = LogManager.GetLogger("ErrorLogger");

        /// <summary>
        /// Localised texts are read from resources once, when the type is initialised.
        /// </summary>
        private static readonly string NotEnoughSpaceForTagMessage = Resources.Sensor_CanBus_NotEnoughSpaceForTag_Message;
        private static readonly string CanTagEditErrorMessage = Resources.Sensor_CanBus_CanTagEditError_Message;
        private static readonly string CanTagMaskIsZeroMessage = Resources.Sensor_CanBus_CanTagMaskIsZero_Message;
        private static readonly string UpdateTableErrorMessage = Resources.Sensor_CanBus_UpdateTableError_Message;
        
        private static readonly string CanMessageDialogHeader = Resources.Sensor_CanBus_MessageDialog_Header;

        /// <summary>
        /// Number of mask byte check boxes; byte N of the mask maps to bit N-1, and
        /// CalculateTagMaskSize counts only these low eight bits.
        /// </summary>
        private const int MaxCanTagLength = 8;

        /// <summary>
        /// Maximum tag count restored by ReseCanBusWorkspace until the device reports storage
        /// information.
        /// </summary>
        private const uint DefaultCanTagStorageMaxTagCount = 16;

        #region Props

        private ICommand _switchOnCanBusCommand;

        private bool _isUserManualEnabled;

        private bool _isAnmiationEnabled;

        private ICommand _addCanTagCommand;
        private ICommand _updateCanTagCommand;
        private ICommand _deleteCanTagCommand;
        private ICommand _updateTableCommand;
        private ICommand _clearTableCommand;
        private ICommand _applyTagPresetsCommand;

        /// <summary>
        /// Rows shown in the tag table; rows whose id and mask are both zero are dropped whenever
        /// the table is rebuilt from a configuration or the device.
        /// </summary>
        private ObservableCollection<CantTagViewModel> _canTagTable;

        private ObservableCollection<MaskByteViewModel> _maskBytes;

        private CantTagViewModel _selectedCanTag;

        private readonly IDeviceService _deviceService;
        private readonly IMetroDialogManager _metroDialogManager;

        private readonly IConfigurationService _configurationService;

        private uint _selectedCanTagIndex;

        private string _selectedCanTagIdString;

        private bool _anyTagIsSelected;

        private CanBusSpeed _selectedCanBusSpeed;

        private uint _canTagStorageTotalSize;

        private uint _canTagStorageFreeSpace;

        private uint _canTagStorageMaxTagCount;

        private CanBusScanViewModel _canBusScanViewModel;
        /// <summary>
        /// Set by the file-load message. It makes the next OnConfigurationLoading report a changed
        /// table and the next OnConfigurationSaving write the table; that save clears it.
        /// </summary>
        private bool _configurationWasLoadedFromFile;
        /// <summary>
        /// Set by the save-to-file message so that the next OnConfigurationSaving writes the table
        /// into the configuration; that save clears it.
        /// </summary>
        private bool _configurationIsSavingToFile;
        private bool _canAddTag;
        private bool _canUpdateTag;
        /// <summary>
        /// These five flags are combined by CheckCanUpdateTag: any one of them being true disables
        /// the update of the tag.
        /// </summary>
        private bool _hasCanTagIndexError;
        private bool _canTagIdIsZero;
        private bool _canTagMaskIsZero;
        private string _canTagMaskWarningMessage;
        private bool _notEnoughtSpaceForTag;
        /// <summary>
        /// Storage used by all tags except the selected one. A mask edit adds the edited mask's
        /// byte count to it and compares the sum with the total size.
        /// </summary>
        private uint _canTagStorageSizeWithoutSelectedTag;
        private bool _tagWithSameIndexAlreadyExists;
        private bool _needToSwitchOnCanBus;

        public PortType PortType
        {
            get { return PortType.CanBus; }
        }

        public CanBusScanViewModel CanBusScanViewModel
        {
            get { return _canBusScanViewModel; }
            set
            {
                if (Equals(value, _canBusScanViewModel)) return;
                _canBusScanViewModel = value;
                RaisePropertyChanged("CanBusScanViewModel");
            }
        }

        [NotifyConfigurationChanged]
        public CanBusSpeed SelectedCanBusSpeed
        {
            get { return _selectedCanBusSpeed; }
            set
            {
                if (value == _selectedCanBusSpeed) return;
                _selectedCanBusSpeed = value;
                RaisePropertyChanged("SelectedCanBusSpeed");
            }
        }

        public bool IsUserManualEnabled
        {
            get { return _isUserManualEnabled; }
            set
            {
                if (value == _isUserManualEnabled) return;
                _isUserManualEnabled = value;
                RaisePropertyChanged("IsUserManualEnabled");
            }
        }

        public bool NeedToSwitchOnCanBus
        {
            get { return _needToSwitchOnCanBus; }
            set
            {
                if (value == _needToSwitchOnCanBus) return;
                _needToSwitchOnCanBus = value;
                RaisePropertyChanged("NeedToSwitchOnCanBus");
            }
        }

        public uint CanTagStorageTotalSize
        {
            get { return _canTagStorageTotalSize; }
            set
            {
                if (value == _canTagStorageTotalSize) return;
                _canTagStorageTotalSize = value;
                RaisePropertyChanged("CanTagStorageTotalSize");
            }
        }

        public uint CanTagStorageFreeSpace
        {
            get { return _canTagStorageFreeSpace; }
            set
            {
                if (value == _canTagStorageFreeSpace) return;
                _canTagStorageFreeSpace = value;
                RaisePropertyChanged("CanTagStorageFreeSpace");
            }
        }

        public uint CanTagStorageMaxTagCount
        {
            get { return _canTagStorageMaxTagCount; }
            set
            {
                if (value == _canTagStorageMaxTagCount) return;
                _canTagStorageMaxTagCount = value;
                RaisePropertyChanged("CanTagStorageMaxTagCount");
            }
        }

        /// <summary>
        /// No equality guard, so each assignment raises the change and reruns CheckCanUpdateTag. A
        /// true value also switches the warning text to the zero-mask message; a false value leaves
        /// the current text in place.
        /// </summary>
        public bool CanTagMaskIsZero
        {
            
            get { return _canTagMaskIsZero; }
            set
            {
                _canTagMaskIsZero = value;
                RaisePropertyChanged("CanTagMaskIsZero");
                if (_canTagMaskIsZero)
                {
                    CanTagMaskWarningMessage = CanTagMaskIsZeroMessage;
                }
                CheckCanUpdateTag();
            }
            
        }

        /// <summary>
        /// No equality guard; each assignment reruns CheckCanUpdateTag.
        /// </summary>
        public bool TagWithSameIndexAlreadyExists
        {
            get { return _tagWithSameIndexAlreadyExists; }
            set
            {
                _tagWithSameIndexAlreadyExists = value;
                RaisePropertyChanged("TagWithSameIndexAlreadyExists");
                CheckCanUpdateTag();
            }
        }

        /// <summary>
        /// Only a real change reruns CheckCanUpdateTag and raises the notification.
        /// </summary>
        public bool NotEnoughtSpaceForTag
        {
            get { return _notEnoughtSpaceForTag; }
            set
            {
                if (value == _notEnoughtSpaceForTag) return;
                _notEnoughtSpaceForTag = value;
                RaisePropertyChanged("NotEnoughtSpaceForTag");
                CheckCanUpdateTag();
            }
        }


        /// <summary>
        /// No equality guard; each assignment reruns CheckCanUpdateTag.
        /// </summary>
        public bool CanTagIdIsZero
        {
            get { return _canTagIdIsZero; }
            set
            {
                _canTagIdIsZero = value;
                RaisePropertyChanged("CanTagIdIsZero");
                CheckCanUpdateTag();
            }
        }

        public bool CanUpdateTag
        {
            get { return _canUpdateTag; }
            set
            {
                if (value == _canUpdateTag) return;
                _canUpdateTag = value;
                RaisePropertyChanged("CanUpdateTag");
            }
        }

        public bool CanAddTag
        {
            get { return _canAddTag; }
            set
            {
                if (value == _canAddTag) return;
                _canAddTag = value;
                RaisePropertyChanged("CanAddTag");
            }
        }

        public bool AnyTagIsSelected
        {
            get { return _anyTagIsSelected; }
            set
            {
                if (value == _anyTagIsSelected) return;
                _anyTagIsSelected = value;
                RaisePropertyChanged("AnyTagIsSelected");
            }
        }

        /// <summary>
        /// A change here also clears TagWithSameIndexAlreadyExists, whose setter then recomputes
        /// CanUpdateTag.
        /// </summary>
        public bool HasCanTagIndexError
        {
            get { return _hasCanTagIndexError; }
            set
            {
                if (value == _hasCanTagIndexError) return;
                _hasCanTagIndexError = value;
                RaisePropertyChanged("HasCanTagIndexError");
                TagWithSameIndexAlreadyExists = false;
            }
        }

        public string CanTagMaskWarningMessage
        {
            get { return _canTagMaskWarningMessage; }
            set
            {
                if (value == _canTagMaskWarningMessage) return;
                _canTagMaskWarningMessage = value;
                RaisePropertyChanged("CanTagMaskWarningMessage");
            }
        }

        /// <summary>
        /// No equality guard; each assignment rechecks for a duplicate index while a row is
        /// selected.
        /// </summary>
        public uint SelectedCanTagIndex
        {
            get { return _selectedCanTagIndex; }
            set
            {
                _selectedCanTagIndex = value;
                RaisePropertyChanged("SelectedCanTagIndex");

                if (SelectedCanTag != null)
                {
                    // The duplicate check is true only when the entered index differs from the
                    // selected row's own index and another row already uses it. With rows 0, 1 and
                    // 2 and row 1 selected, entering 2 gives true, entering 1 gives false (its own
                    // index) and entering 5 gives false.
                    TagWithSameIndexAlreadyExists = SelectedCanTag.Index != _selectedCanTagIndex &&
                                                    CanTagTable.Any(vm => vm.Index == _selectedCanTagIndex);
                }
            }
        }

        public string SelectedCanTagIdString
        {
            get { return _selectedCanTagIdString; }
            set
            {
                if (value == _selectedCanTagIdString) return;
                _selectedCanTagIdString = value;
                RaisePropertyChanged("SelectedCanTagIdString");
            }
        }

        /// <summary>
        /// Selecting a row loads its mask, id and index into the editor fields and resets the zero
        /// flags from the row's values.
        /// </summary>
        public CantTagViewModel SelectedCanTag
        {
            get { return _selectedCanTag; }
            set
            {
                if (Equals(value, _selectedCanTag)) return;
                _selectedCanTag = value;
                RaisePropertyChanged("SelectedCanTag");

                // Recomputed before SetMaskValue runs because the mask byte handler reads this
                // figure whenever a byte reports an IsSelected change.
                UpdateStorageSizeWithoutSelectedTag(_selectedCanTag);

                if (_selectedCanTag != null)
                {
                    SetMaskValue(_selectedCanTag.Mask);
                    // The id is shown as eight uppercase hex digits, so 0x18FEF100 becomes
                    // "18FEF100". UpdateCanTag and the validation indexer parse it back as hex.
                    SelectedCanTagIdString = String.Format("{0:X8}", _selectedCanTag.Id);
                    // Set after the row is selected, so the duplicate check compares the row with
                    // its own index and yields false.
                    SelectedCanTagIndex = _selectedCanTag.Index;

                    CanTagIdIsZero = _selectedCanTag.Id == 0;
                    CanTagMaskIsZero = _selectedCanTag.Mask == 0;
                    AnyTagIsSelected = true;
                }
                else
                {
                    // With nothing selected, both zero flags are cleared; the warning text keeps
                    // its last value.
                    CanTagIdIsZero = false;
                    CanTagMaskIsZero = false;
                    AnyTagIsSelected = false;
                }
            }
        }

        public ObservableCollection<CantTagViewModel> CanTagTable
        {
            get { return _canTagTable; }
            set
            {
                if (Equals(value, _canTagTable)) return;
                _canTagTable = value;
                RaisePropertyChanged("CanTagTable");
            }
        }

        public ObservableCollection<MaskByteViewModel> MaskBytes
        {
            get { return _maskBytes; }
            set
            {
                if (Equals(value, _maskBytes))
                {
                    return;
                }
                _maskBytes = value;
                RaisePropertyChanged("MaskBytes");
            }
        }

        public bool IsAnmiationEnabled
        {
            get { return _isAnmiationEnabled; }
            set
            {
                if (value == _isAnmiationEnabled) return;
                _isAnmiationEnabled = value;
                RaisePropertyChanged("IsAnmiationEnabled");
            }
        }

        /// <summary>
        /// Each command is created on first read and reused afterwards.
        /// </summary>
        public ICommand AddCanTagCommand
        {
            get
            {
                return _addCanTagCommand ?? (_addCanTagCommand = new RelayCommand(
                        o => { AddCanTag(); }));
            }
        }

        public ICommand UpdateCanTagCommand
        {
            get
            {
                return _updateCanTagCommand ?? (_updateCanTagCommand = new RelayCommand(
                        o => { UpdateCanTag(); }));
            }
        }

        public ICommand DeleteCanTagCommand
        {
            get
            {
                return _deleteCanTagCommand ?? (_deleteCanTagCommand = new RelayCommand(
                        o => { DeleteCanTag(); }));
            }
        }

        public ICommand UpdateTableCommand
        {
            get
            {
                return _updateTableCommand ?? (_updateTableCommand = new RelayCommand(
                        o => { UpdateTable(); }));
            }
        }

        public ICommand ClearTableCommand
        {
            get
            {
                return _clearTableCommand ?? (_clearTableCommand = new RelayCommand(
                        o => { ClearTable(); }));
            }
        }

        public ICommand ApplyTagPresetsCommand
        {
            get
            {
                return _applyTagPresetsCommand ?? (_applyTagPresetsCommand = new RelayCommand(
                        o => { ApplyTagPresets(); }));
            }
        }

        public ICommand SwitchOnCanBusCommand
        {
            get
            {
                // This command uses MVVM Light's parameterless RelayCommand; the other commands
                // use the project's RelayCommand, whose parameter is ignored.
                return _switchOnCanBusCommand ?? (_switchOnCanBusCommand = new GalaSoft.MvvmLight.Command.RelayCommand(SwitchOnCanBus));
            }
        }

        #endregion Props

        public CanBusViewModel(IDeviceService deviceService, IMetroDialogManager metroDialogManager,
            IConfigurationService configurationService, IApplicationService applicationService) : base(configurationService)
        {
            _deviceService = deviceService;
            _metroDialogManager = metroDialogManager;
            _configurationService = configurationService;
            CanBusScanViewModel = new CanBusScanViewModel(_deviceService, metroDialogManager);

            MaskBytes = new ObservableCollection<MaskByteViewModel>();
            // Mask bytes are numbered 1 to 8, matching the bit mapping in GetMaskValue and
            // SetMaskValue. Each one is watched so that ticking a byte re-validates the mask and
            // the space.
            for (int i = 1; i <= MaxCanTagLength; i++)
            {
                var maskByteViewModel = new MaskByteViewModel(i);
                maskByteViewModel.PropertyChanged += OnMaskByteViewModelPropertyChanged;
                MaskBytes.Add(maskByteViewModel);
            }
            CanTagTable = new ObservableCollection<CantTagViewModel>();
            IsAnmiationEnabled = applicationService.IsAnimationEnabled;
            LoadIsManualEnabledUserSettings(applicationService.UserApplicationSettings);
            // The true argument asks MVVM Light to deliver messages of derived types as well, so
            // any IConfiguration implementation reaches these handlers. The string tokens must
            // match the senders' tokens exactly.
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationLoading", true,
                OnConfigurationLoading);
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationSaving", true,
                OnConfigurationSaving);
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationLoadingFromFile", true,
                OnConfigurationLoadedFromFile);
            Messenger.Default.Register<object>(this, "ConfigurationSavingToFile",
                o => OnConfigurationSavingToFile());
            Messenger.Default.Register<CanTag>(this, "CanBusScanResultSelectedItemChanged",
                OnCanBusScanResultSelectedItemChanged);
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationReadAndLoaded", true,
                OnConfigurationReadAndLoaded);

            Messenger.Default.Register<Tuple<IConfiguration, ConfigurationDiff>>(this, "ConfigurationIsWrittenToDevice", true,
                OnConfigurationIsWrittenToDevice);
            Messenger.Default.Register<DeviceIdentificationData>(this, "DeviceIdentificationUpdated",
                OnIdentificationUpdated);

            Messenger.Default.Register<IUserApplicationSettings>(this, "UserApplicationSettingsSaving", true, OnUserApplicationSettingsSaving);
            Messenger.Default.Register<bool>(this, "AnimationSettingChanged", OnAnimationSettingsChanged);
        }

        /// <summary>
        /// A newly identified device discards all editing state and storage figures.
        /// </summary>
        private void OnIdentificationUpdated(DeviceIdentificationData deviceIdentificationData)
        {
            ReseCanBusWorkspace();
        }

        /// <summary>
        /// A null from CheckNeedToEnableCan leaves NeedToSwitchOnCanBus unchanged. Only when no
        /// switch-on is needed are the speed and storage figures taken from the written
        /// configuration; the tag table is not touched here.
        /// </summary>
        private void OnConfigurationIsWrittenToDevice(Tuple<IConfiguration, ConfigurationDiff> message)
        {
            var configuration = message.Item1;

            var needToEnableCan = CheckNeedToEnableCan(configuration);
            if (needToEnableCan.HasValue)
            {
                NeedToSwitchOnCanBus = needToEnableCan.Value;
            }

            if (!NeedToSwitchOnCanBus)
            {
                ICanBusSettings canBusSettings = GetCanBusSettings(configuration);

                if (canBusSettings == null) return;

                SetGeneralCanBusSettings(canBusSettings);
            }
        }


        /// <summary>
        /// After a read, only the switch-on prompt is updated; the table and speed come through the
        /// loading message.
        /// </summary>
        private void OnConfigurationReadAndLoaded(IConfiguration configuration)
        {
            var needToEnableCan = CheckNeedToEnableCan(configuration);
            if (!needToEnableCan.HasValue) return;

            NeedToSwitchOnCanBus = needToEnableCan.Value;


        }

        /// <summary>
        /// Rebuilds the tag table from the configuration being loaded and selects its first row, or
        /// null if it is empty. If the configuration carries no table, the rows are cleared only
        /// for a file load and kept otherwise. CanAddTag is then recomputed from the row count.
        /// </summary>
        private void OnConfigurationLoading(IConfiguration configuration)
        {
            ICanBusSettings canBusSettings = GetCanBusSettings(configuration);

            if (canBusSettings == null) return;

            SetGeneralCanBusSettings(canBusSettings);

            var currentCanTable = canBusSettings.CanTagTable;
            if (currentCanTable != null)
            {
                // The current row values are captured before Clear empties the collection. This
                // lets a file load that brings a different table report a configuration change.
                var oldCanTable = CanTagTable.Select(vm => vm.TagValue).ToList();
                if (_configurationWasLoadedFromFile && !oldCanTable.SequenceEqual(currentCanTable))
                {
                    _configurationService.NotifyConfigurationParameterChanged();
                }
                CanTagTable.Clear();
                foreach (var canTag in currentCanTable)
                {
                    if (CheckIsCanTagEmpty(canTag))
                    {
                        continue;
                    }
                    CanTagTable.Add(new CantTagViewModel(canTag));
                }
                SelectedCanTag = CanTagTable.FirstOrDefault();
            }
            else if (_configurationWasLoadedFromFile)
            {
                CanTagTable.Clear();
            }
            CanAddTag = CanTagTable.Count < CanTagStorageMaxTagCount;
        }

        /// <summary>
        /// Returns every editing flag, the selection, the storage figures and the mask check boxes
        /// to their starting state. "0" is a valid hex id. Setting HasCanTagIndexError also clears
        /// the duplicate flag, and each flag setter recomputes CanUpdateTag.
        /// </summary>
        private void ReseCanBusWorkspace()
        {
            _configurationWasLoadedFromFile = false;
            _configurationIsSavingToFile = false;

            SelectedCanTag = null;
            SelectedCanTagIdString = "0";
            SelectedCanTagIndex = 0;
            CanTagStorageMaxTagCount = DefaultCanTagStorageMaxTagCount;
            CanTagStorageFreeSpace = 0;
            CanTagStorageTotalSize = 0;
            _canTagStorageSizeWithoutSelectedTag = 0;
            CanAddTag = true;
            CanUpdateTag = true;
            CanTagIdIsZero = false;
            CanTagMaskIsZero = false;
            AnyTagIsSelected = false;
            HasCanTagIndexError = false;
            NotEnoughtSpaceForTag = false;
            TagWithSameIndexAlreadyExists = false;
            CanTagMaskWarningMessage = CanTagMaskIsZeroMessage;
            NeedToSwitchOnCanBus = false;

            SetMaskValue(0);
        }

        /// <summary>
        /// The speed is always copied; the storage figures are copied only when the settings
        /// include them.
        /// </summary>
        private void SetGeneralCanBusSettings(ICanBusSettings canBusSettings)
        {
            SelectedCanBusSpeed = canBusSettings.CanBusSpeed;
            var canStorageInformation = canBusSettings.CanStorageInformation;
            if (canStorageInformation != null)
            {
                UpdateStorageInformation(canStorageInformation);
            }
        }

        /// <summary>
        /// Returns null when sensor settings are missing, or when a server's protocol settings are
        /// missing before any server has produced true. It returns true as soon as a server's
        /// protocol lacks the CAN flag. Otherwise it returns true when CAN logging is on or any
        /// RS232 port uses one of the three CANLog sensor types. For example, with every server on
        /// CAN, log mode None and no CANLog port, the result is false. An empty server list goes
        /// straight to the final check.
        /// </summary>
        private bool? CheckNeedToEnableCan(IConfiguration configuration)
        {
            var sensorSettings = configuration.SensorSettings;
            if (sensorSettings == null) return null;

            foreach (var serverSettings in configuration.ServerSettingsList)
            {
                var protocolSettings = serverSettings.ProtocolSettings;
                if (protocolSettings == null) return null;
                if (!protocolSettings.Protocol.HasFlag(AdmProtocol.CAN))
                {
                    return true;
                }
            }
            return sensorSettings.CanLogMode != CanLogMode.None || sensorSettings.Rs232_PortSettingsList.Any(
                    settings =>
                        settings.SensorType == AdmDevice_Rs232_SensorType.CANLog_COM ||
                        settings.SensorType == AdmDevice_Rs232_SensorType.CANLog_COMPLUS ||
                        settings.SensorType == AdmDevice_Rs232_SensorType.CANLog_SH);
        }

        /// <summary>
        /// The speed is always written. The tag table is written only when a file load or file save
        /// is pending, and both flags are cleared then. Otherwise the configuration keeps the table
        /// that UpdateConfigurationCanTagTables last copied into it. In either case each tag's
        /// Value in the configuration's table is then zeroed.
        /// </summary>
        private void OnConfigurationSaving(IConfiguration configuration)
        {
            ICanBusSettings canBusSettings = GetCanBusSettings(configuration);

            if (canBusSettings == null) return;

            canBusSettings.CanBusSpeed = SelectedCanBusSpeed;
            if (_configurationWasLoadedFromFile || _configurationIsSavingToFile)
            {
                canBusSettings.CanTagTable = CanTagTable
                    .Select(model => model.TagValue).ToList();

                _configurationWasLoadedFromFile = false;
                _configurationIsSavingToFile = false;
            }

            ResetCanTagTableValues(canBusSettings.CanTagTable);
        }

        /// <summary>
        /// Raises the file flag so that the following loading and saving messages treat the file's
        /// table as changed. The Value of each tag in the file's table is zeroed.
        /// </summary>
        private void OnConfigurationLoadedFromFile(IConfiguration configuration)
        {
            _configurationWasLoadedFromFile = true;
            ICanBusSettings canBusSettings = GetCanBusSettings(configuration);
            if(canBusSettings == null) return;
            ResetCanTagTableValues(canBusSettings.CanTagTable);
            
        }

        private void OnConfigurationSavingToFile()
        {
            _configurationIsSavingToFile = true;
        }

        /// <summary>
        /// A scan result whose id already has a row just selects that row. Otherwise the last row
        /// is reused if it is empty (id and mask zero), or a new row is appended. The scanned id
        /// and mask are placed in the editor fields only; the row changes after an update.
        /// </summary>
        private void OnCanBusScanResultSelectedItemChanged(CanTag selectedScanResultCanTag)
        {
            var canTag = CanTagTable.FirstOrDefault(model => model.Id == selectedScanResultCanTag.Id);
            if (canTag != null)
            {
                SelectedCanTag = canTag;
                return;
            }

            var lastCanTag = CanTagTable.LastOrDefault();
            if (lastCanTag == null || !CheckIsCanTagEmpty(lastCanTag.TagValue))
            {
                AddCanTag();
            }

            // The SelectedCanTag setter loads the row's own values, so the scanned values must be
            // written after it or they would be overwritten.
            SelectedCanTag = CanTagTable.Last();
            SelectedCanTagIdString = String.Format("{0:X8}", selectedScanResultCanTag.Id);
            SetMaskValue(selectedScanResultCanTag.Mask);
            CanTagIdIsZero = selectedScanResultCanTag.Id == 0;
            CanTagMaskIsZero = selectedScanResultCanTag.Mask == 0;
        }

        /// <summary>
        /// Only check-box changes matter here. With a total of 80 and 76 used by the other tags,
        /// ticking five bytes gives 76 + 5 = 81 &gt; 80, so NotEnoughtSpaceForTag becomes true and
        /// the space warning replaces the text.
        /// </summary>
        private void OnMaskByteViewModelPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName != "IsSelected") return;

            var mask = GetMaskValue();
            CanTagMaskIsZero = mask == 0;

            var tagMaskSize = CalculateTagMaskSize(mask);
            NotEnoughtSpaceForTag = (_canTagStorageSizeWithoutSelectedTag + tagMaskSize) > CanTagStorageTotalSize;
            if (NotEnoughtSpaceForTag)
            {
                CanTagMaskWarningMessage = NotEnoughSpaceForTagMessage;
            }
        }

        /// <summary>
        /// Counts the set bits among the low eight bits, which is the number of mask bytes. For
        /// example, 0xA5 (10100101) gives 4; higher bits are ignored.
        /// </summary>
        private uint CalculateTagMaskSize(uint mask)
        {
            uint tagMaskSize = 0;
            for (var i = 0; i < MaxCanTagLength; i++)
            {
                if ((mask & 1) == 1)
                {
                    tagMaskSize++;
                }
                mask >>= 1;
            }
            return tagMaskSize;
        }

        /// <summary>
        /// Returns null when the configuration or its sensor settings are missing; callers then
        /// skip their work.
        /// </summary>
        private ICanBusSettings GetCanBusSettings(IConfiguration configuration)
        {
            if (configuration == null) return null;
            var sensorSettings = configuration.SensorSettings;
            if (sensorSettings == null) return null;
            return sensorSettings.CanBusSettings;
        }

        /// <summary>
        /// A tag with both id and mask zero counts as an empty slot and never becomes a table row
        /// when a table is loaded.
        /// </summary>
        private bool CheckIsCanTagEmpty(CanTag canTag)
        {
            return canTag.Id == 0 && canTag.Mask == 0;
        }

        /// <summary>
        /// Picks the new row's index from the existing indices sorted ascending. An empty table
        /// gives 0; a single row gives 1 if that row is 0, or else 0. Two or more rows give one
        /// past the first consecutive run. Indices 0, 1, 2, 5 give 3; 0, 2 give 1; 3, 4 give 5.
        /// </summary>
        private void AddCanTag()
        {
            var newCanTag = new CantTagViewModel();
            var existingTags = CanTagTable.ToArray().OrderBy(vm => vm.Index).ToArray();
            if (existingTags.Length == 0)
            {
                newCanTag.Index = 0;
            }
            else if (existingTags.Length < 2)
            {
                uint existTagIndex = existingTags[0].Index;
                if (existTagIndex == 0)
                {
                    newCanTag.Index = existTagIndex + 1;
                }
                else
                {
                    newCanTag.Index = 0;
                }
            }
            else
            {
                uint maxIndex = FindLastSequentIndex(existingTags);
                newCanTag.Index = maxIndex + 1;
            }

            CanTagTable.Add(newCanTag);
            // The row is selected before its index is written to the editor, so the duplicate
            // check sees the row's own index.
            SelectedCanTag = newCanTag;
            SelectedCanTagIndex = newCanTag.Index;

            // Adding is disabled once the row count equals the storage's maximum tag count.
            if (CanTagTable.Count == CanTagStorageMaxTagCount)
            {
                CanAddTag = false;
            }
        }

        /// <summary>
        /// Expects indices in ascending order. It walks neighbouring pairs, stops at the first gap
        /// larger than one and returns the lower index of that pair; with no gap, it returns the
        /// last index. For 0, 1, 2, 5 it stops at the pair (2, 5) and returns 2.
        /// </summary>
        private static uint FindLastSequentIndex(CantTagViewModel[] orderedCanTable)
        {
            uint maxIndex = 0;
            for (var i = 1; i < orderedCanTable.Length; i++)
            {
                if (orderedCanTable[i].Index - orderedCanTable[i - 1].Index > 1)
                {
                    maxIndex = orderedCanTable[i - 1].Index;
                    break;
                }

                maxIndex = orderedCanTable[i].Index;
            }
            return maxIndex;
        }

        /// <summary>
        /// Writes the editor's mask, index and id into the selected row and to the device. A
        /// changed index first deletes the tag at the old index; if that fails, the dialog closes,
        /// an error naming the old index is shown and the method returns, with the row's mask
        /// already replaced. If the id text does not parse as hex, the row keeps its previous id.
        /// The configurations are refreshed even when the device update fails.
        /// </summary>
        private async void UpdateCanTag()
        {
            MahApps.Metro.Controls.Dialogs.ProgressDialogController progressDialog=null;
            if (SelectedCanTag != null)
            {
                progressDialog = await ShowWaitDialogAsync(
                    Resources.Sensor_CanBus_EditTagProcessing_Message);

                //update selected can tag values
                SelectedCanTag.Mask = GetMaskValue();

                if (SelectedCanTag.Index != SelectedCanTagIndex)
                {
                    var cstFromDelete = await _deviceService.DeleteCanTagAsync(SelectedCanTag.Index);
                    if (cstFromDelete == null)
                    {
                        await CloseWaitDialogAsync(progressDialog);

                        await
                            ShowErrorMessageDialogAsync(string.Format("{0} {1}", CanTagEditErrorMessage,
                                SelectedCanTag.Index));
                        return;
                    }
                    // The delete's reply refreshes the storage figures before the tag is written
                    // at its new index.
                    UpdateStorageInformation(cstFromDelete);
                }
                SelectedCanTag.Index = SelectedCanTagIndex;
                uint parsedTagId;
                if (!string.IsNullOrWhiteSpace(SelectedCanTagIdString) &&
                    uint.TryParse(SelectedCanTagIdString, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out parsedTagId))
                {
                    SelectedCanTag.Id = parsedTagId;
                }
                
                var cstFromUpdate = await _deviceService.UpdateCanTagAsync(SelectedCanTag.Index, SelectedCanTag.Id,
                    SelectedCanTag.Mask);

                // The wait dialog is closed before any error dialog is opened.
                await CloseWaitDialogAsync(progressDialog);

                if (cstFromUpdate != null)
                {
                    UpdateStorageInformation(cstFromUpdate);
                }
                else
                {
                    await
                        ShowErrorMessageDialogAsync(string.Format("{0} {1}", CanTagEditErrorMessage,
                            SelectedCanTag.Index));
                }

                UpdateConfigurationCanTagTables();
            }
        }

        /// <summary>
        /// Sets bit ByteIndex-1 for each ticked byte. Ticking bytes 1, 2 and 8 gives 0x01 | 0x02 |
        /// 0x80 = 0x83.
        /// </summary>
        private uint GetMaskValue()
        {
            int mask = 0;
            foreach (var maskByteViewModel in MaskBytes)
            {
                if (maskByteViewModel.IsSelected)
                {
                    var maskItemShiftSize = maskByteViewModel.ByteIndex - 1;
                    mask |= 1 << maskItemShiftSize;
                }
            }
            return (uint)mask;
        }

        /// <summary>
        /// The inverse of GetMaskValue: 0x83 ticks bytes 1, 2 and 8 and unticks the rest. Bits
        /// beyond the eight check boxes have no effect.
        /// </summary>
        private void SetMaskValue(uint maskValue)
        {
            int mask = (int)maskValue;
            foreach (var maskByteViewModel in MaskBytes)
            {
                var maskItemShiftSize = maskByteViewModel.ByteIndex - 1;
                maskByteViewModel.IsSelected = (mask & (1 << maskItemShiftSize)) != 0;
            }
        }

        /// <summary>
        /// A row counts as saved when its id and mask are both non-zero. A saved row needs
        /// confirmation and is deleted on the device, and it is removed locally only if the device
        /// replies. An unsaved row is just removed from the table. After removal, the selection
        /// moves to the row that preceded it.
        /// </summary>
        private async void DeleteCanTag()
        {
            bool isTagSaved = CheckIsTagSaved(SelectedCanTag);
            if (isTagSaved)
            {
                var deleteRes =
                    await
                        _metroDialogManager.ShowMessageDialogAsync(CanMessageDialogHeader,
                            string.Format("{0} {1}? {2}", Resources.Sensor_CanBus_DeleteTag_Acknowledge_Message,
                                SelectedCanTag.Index, Resources.Sensor_CanBus_ChangesImmidiatelyWritten_Message),
                            MessageBoxButton.YesNo);
                // Only an explicit No cancels; in that case the configurations are not refreshed.
                if (deleteRes == MessageDialogResult.Negative) return;
            }

            // Taken before the row is removed, while its position in the table can still be found.
            uint? previouslySelectedIndex = GetPreviouslySelectedTagIndex(true);
            if (isTagSaved)
            {

                var progressDialog =
                    await
                        ShowWaitDialogAsync(string.Format("{0} {1}...",
                            Resources.Sensor_CanBus_DeleteTagProcessing_Message, SelectedCanTag.Index));

                var canStorageInformation = await _deviceService.DeleteCanTagAsync(SelectedCanTag.Index);

                if (canStorageInformation != null)
                {
                    CanTagTable.Remove(SelectedCanTag);
                    UpdateStorageInformation(canStorageInformation);
                    CanAddTag = true;
                    SmartSelectItemInTable(previouslySelectedIndex);
                }

                await CloseWaitDialogAsync(progressDialog);

                if (canStorageInformation == null)
                {
                    // The removal did not happen, so SelectedCanTag still names the row that
                    // failed.
                    await ShowErrorMessageDialogAsync(string.Format("{0} {1}.", Resources.Sensor_CanBus_DeleteTagError_Message, SelectedCanTag.Index));
                }
            }
            else
            {
                CanTagTable.Remove(SelectedCanTag);
                CanAddTag = true;
                SmartSelectItemInTable(previouslySelectedIndex);
            }
            UpdateConfigurationCanTagTables();
        }

        /// <summary>
        /// If any row is saved, the user must confirm and all tags are deleted on the device; the
        /// rows are cleared only when the device replies. A table holding only unsaved rows is
        /// cleared locally without asking.
        /// </summary>
        private async void ClearTable()
        {
            bool containsSavedTags = CanTagTable.Any(CheckIsTagSaved);
            if (containsSavedTags)
            {
                var clearTableResult = await _metroDialogManager.ShowMessageDialogAsync(CanMessageDialogHeader,
                        string.Format("{0}? {1}", Resources.Sensor_CanBus_ClearTableAcknowledge_Message,
                            Resources.Sensor_CanBus_ChangesImmidiatelyWritten_Message), MessageBoxButton.YesNo);
                if (clearTableResult == MessageDialogResult.Negative) return;
            }
            if (containsSavedTags)
            {
                var progressDialog =
                    await
                        ShowWaitDialogAsync(
                            Resources.Sensor_CanBus_ClearTableProcessing_Message);

                var canStorageInformation = await _deviceService.DeleteAllCanTags();

                if (canStorageInformation != null)
                {
                    CanTagTable.Clear();
                    UpdateStorageInformation(canStorageInformation);
                    CanAddTag = true;
                }

                await CloseWaitDialogAsync(progressDialog);

                if (canStorageInformation == null)
                {
                    await ShowErrorMessageDialogAsync(Resources.Sensor_CanBus_ClearTableError_Message);
                }
            }
            else
            {
                CanTagTable.Clear();
                CanAddTag = true;
            }
            UpdateConfigurationCanTagTables();
        }

        /// <summary>
        /// Asks the device to apply its FMS presets, then rereads the tag table. A missing reply
        /// and a failed reread show different error messages. The configurations are refreshed in
        /// every case.
        /// </summary>
        private async void ApplyTagPresets()
        {
            var progressDialog =
                await
                    ShowWaitDialogAsync(
                        Resources.Sensor_CanBus_SetFmsPresetProcessing_Message);
            
            var canStorageInformation = await _deviceService.SetCanFmsPresetsAsync();
            bool getCanTagsRes = false;
            if (canStorageInformation != null)
            {

                // The reply's maximum count is passed in because CanTagStorageMaxTagCount is
                // updated from this reply only after the reread succeeds.
                getCanTagsRes = await UpdateCanTagTableAsync(canStorageInformation.MaxTagCount);
                if(getCanTagsRes) UpdateStorageInformation(canStorageInformation);

            }
            await CloseWaitDialogAsync(progressDialog);

            if (canStorageInformation == null)
            {
                await ShowErrorMessageDialogAsync(Resources.Sensor_CanBus_SetFmsPresetError_Message);
            }
            else if(!getCanTagsRes)
            {
                await ShowErrorMessageDialogAsync(UpdateTableErrorMessage);
            }
            UpdateConfigurationCanTagTables();
        }

        /// <summary>
        /// Rereads the whole table from the device, asking for the currently known maximum tag
        /// count.
        /// </summary>
        private async void UpdateTable()
        {
            var progressDialog =
                await
                    ShowWaitDialogAsync(
                        Resources.Sensor_CanBus_UpdateTableProcessing_Message);

            var updateResult = await UpdateCanTagTableAsync(CanTagStorageMaxTagCount);

            await CloseWaitDialogAsync(progressDialog);

            if (!updateResult)
            {
                await ShowErrorMessageDialogAsync(UpdateTableErrorMessage);
            }
            UpdateConfigurationCanTagTables();
        }

        /// <summary>
        /// Fetches the table from the device; if nothing arrives, it logs a warning, keeps the
        /// current rows and returns false. Otherwise it rebuilds the rows without empty slots,
        /// reselects the row with the previously selected index or falls back to the first row, and
        /// recomputes CanAddTag.
        /// </summary>
        private async Task<bool> UpdateCanTagTableAsync(uint maxTagCount)
        {
            var previouslySelectedIndex = GetPreviouslySelectedTagIndex(false);
            
            var newCanTagTable = await _deviceService.GetCanTagTableAsync(maxTagCount);
            if (newCanTagTable == null)
            {
                _errorLogger.Warn(UpdateTableErrorMessage);
                return false;
            }

            CanTagTable.Clear();
            foreach (var canTag in newCanTagTable)
            {
                if (!CheckIsCanTagEmpty(canTag))
                {
                    var cantTagViewModel = new CantTagViewModel(canTag);
                    CanTagTable.Add(cantTagViewModel);
                }
            }
            SmartSelectItemInTable(previouslySelectedIndex);
            CanAddTag = CanTagTable.Count < CanTagStorageMaxTagCount;
            return true;
        }

        /// <summary>
        /// Selects the row with the given index; if the index is null, the current selection is
        /// kept. If none is selected afterwards, the first row is selected, which is null for an
        /// empty table.
        /// </summary>
        private void SmartSelectItemInTable(uint? previouslySelectedIndex)
        {
            if (previouslySelectedIndex != null)
            {
                SelectedCanTag =
                    CanTagTable.FirstOrDefault(vm => vm.Index == previouslySelectedIndex);
            }
            if (SelectedCanTag == null)
            {
                SelectedCanTag = CanTagTable.FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns null when nothing is selected. With needItemBeforePrevious it returns the index
        /// of the row just above the selected one. With rows 0, 3, 7 and row 7 selected, that gives
        /// 3; the first row, or a row not found in the table, gives its own index.
        /// </summary>
        private uint? GetPreviouslySelectedTagIndex(bool needItemBeforePrevious)
        {
            uint? selectedIndex = null;
            if (SelectedCanTag != null)
            {
                if (needItemBeforePrevious)
                {
                    var selectedIndexInTable = CanTagTable.FindIndex(vm => vm.Index == SelectedCanTag.Index);
                    selectedIndex = selectedIndexInTable > 0
                        ? CanTagTable[selectedIndexInTable - 1].Index
                        : SelectedCanTag.Index;
                }
                else
                {
                    selectedIndex = SelectedCanTag.Index;
                }
            }
            return selectedIndex;
        }

        /// <summary>
        /// A null reply is ignored. The figures are applied first, because the used-space figure is
        /// derived from them.
        /// </summary>
        private void UpdateStorageInformation(CanStorageInformation canStorageInformation)
        {
            if (canStorageInformation != null)
            {
                CanTagStorageTotalSize = canStorageInformation.TotalSize;
                CanTagStorageFreeSpace = canStorageInformation.FreeSpace;
                CanTagStorageMaxTagCount = canStorageInformation.MaxTagCount;
                UpdateStorageSizeWithoutSelectedTag(SelectedCanTag);
            }
        }

        /// <summary>
        /// Used space is total minus free, less the selected row's mask bytes. With a total of 64,
        /// 40 free and a selected mask of 0x07, that gives 24 - 3 = 21.
        /// </summary>
        private void UpdateStorageSizeWithoutSelectedTag(CantTagViewModel selectedTag)
        {
            _canTagStorageSizeWithoutSelectedTag = CanTagStorageTotalSize - CanTagStorageFreeSpace;
            if (selectedTag != null)
            {
                _canTagStorageSizeWithoutSelectedTag -= CalculateTagMaskSize(selectedTag.Mask);
            }
        }

        /// <summary>
        /// The dialog is switched to indeterminate because these device calls report no progress.
        /// </summary>
        private async Task<ProgressDialogController> ShowWaitDialogAsync(string message)
        {
            var progressDialogController =
                await _metroDialogManager.ShowProgressDialogAsync(Resources.Sensor_CanBus_MessageDialog_Header,
                    message, false);
            progressDialogController.SetIndeterminate();
            return progressDialogController;
        }

        private async Task CloseWaitDialogAsync(ProgressDialogController progressDialogController)
        {
            await progressDialogController.CloseSafeAsync();
        }

        /// <summary>
        /// Shows an error that has only an OK button, under the CAN bus header.
        /// </summary>
        private async Task ShowErrorMessageDialogAsync(string message)
        {
            await _metroDialogManager.ShowMessageDialogAsync(Resources.Sensor_CanBus_MessageDialog_Header, message,
                MessageBoxButton.OK);
        }

        /// <summary>
        /// Supplies validation text only for SelectedCanTagIdString; other names get null.
        /// Evaluating it sets CanUpdateTag from the parse result. For a valid id with a row
        /// selected, it also sets CanTagIdIsZero, whose setter recomputes CanUpdateTag from all the
        /// flags. "1A" passes as 26, while "0x1A", an empty string and nine hex digits all fail.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                string errorMessage = null;
                switch (columnName)
                {
                    case "SelectedCanTagIdString":
                        uint tagIdValue;
                        errorMessage = ValidationSelectedCanTagId(SelectedCanTagIdString, out tagIdValue);
                        CanUpdateTag = errorMessage == null;
                        if (errorMessage == null && SelectedCanTag != null)
                        {
                            CanTagIdIsZero = tagIdValue == 0;
                        }
                        break;
                }
                return errorMessage;
            }
        }

        private string ValidationSelectedCanTagId(string selectedCanTagId, out uint tagIdValue)
        {
            // AllowHexSpecifier accepts only hex digits, without a prefix or sign, and the value
            // must fit in 32 bits.
            if (!uint.TryParse(selectedCanTagId, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out tagIdValue))
            {
                return Resources.Sensor_CanBus_TagIdValidation_Message;
            }
            return null;
        }

        private void CheckCanUpdateTag()
        {
            // Editing is allowed only when none of the five error flags is set.
            CanUpdateTag = (HasCanTagIndexError || CanTagIdIsZero || CanTagMaskIsZero || NotEnoughtSpaceForTag || TagWithSameIndexAlreadyExists) == false;
        }

        private bool CheckIsTagSaved(CantTagViewModel canTagViewModel)
        {
            // A null row counts as unsaved; so does a row whose id or mask is zero.
            return canTagViewModel != null && canTagViewModel.Mask != 0 && canTagViewModel.Id != 0;
        }

        /// <summary>
        /// Broadcasts the switch-on request with the token "CanBusSwitchOn" and a null payload,
        /// then shows an information dialog. NeedToSwitchOnCanBus is not changed here.
        /// </summary>
        private async void SwitchOnCanBus()
        {
            Messenger.Default.Send<object>(null, "CanBusSwitchOn");
            await _metroDialogManager.ShowMessageDialogAsync(CanMessageDialogHeader,
                Resources.Sensor_CanBus_SwitchOnDialog_Message, MessageBoxButton.OK);
        }

        private void LoadIsManualEnabledUserSettings(IUserApplicationSettings userApplicationSettings)
        {
            // Missing settings leave the manual hidden.
            IsUserManualEnabled = userApplicationSettings != null
                                  && userApplicationSettings.IsCanBusUserManualEnabled;
        }

        /// <summary>
        /// Writes the current manual visibility into the settings being saved.
        /// </summary>
        private void OnUserApplicationSettingsSaving(IUserApplicationSettings settings)
        {
            settings.IsCanBusUserManualEnabled = IsUserManualEnabled;
        }
        private void OnAnimationSettingsChanged(bool isAnimationEnabled)
        {
            IsAnmiationEnabled = isAnimationEnabled;
        }

        /// <summary>
        /// Both the current configuration and the device configuration receive the table. The
        /// immediate device writes would otherwise leave either of them out of step with the
        /// device.
        /// </summary>
        private void UpdateConfigurationCanTagTables()
        {
            IConfiguration configuration = _configurationService.CurrentConfiguration;
            UpdateConfiguration(configuration);
            configuration = _configurationService.DeviceConfiguration;
            UpdateConfiguration(configuration);
        }

        private void UpdateConfiguration(IConfiguration configuration)
        {
            ICanBusSettings canBusSettings = GetCanBusSettings(configuration);
            if (canBusSettings != null)
            {
                // Each call builds a new list from the rows' tag values.
                canBusSettings.CanTagTable = CanTagTable
                    .Select(model => model.TagValue).ToList();
            }
        }

        /// <summary>
        /// A null table is ignored; otherwise each tag's Value is set to zero.
        /// </summary>
        private void ResetCanTagTableValues(List<CanTag> canTagTable)
        {
            if(canTagTable == null) return;
            foreach (var canTag in canTagTable)
            {
                canTag.Value = 0;
            }
        }
    }
}
