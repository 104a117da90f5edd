/*
 * Edits one ADM20 reader: Index and Address, card detection with one of two card modes and
 * optional data input and discrete output ports, tag detection with its data input, the poll
 * period and the output mode. The enable and mode setters keep the ReaderMode flags of a private
 * mode settings object in step, and the port and poll-period properties read and write that object
 * directly. Load copies an IAdm20Settings entry into the properties and then picks the matching
 * preset. Save rebuilds the flags from the enable switches and writes 255 for a disabled port.
 * Choosing a preset loads its mode settings, and the user-change command matches the current
 * settings to a preset again.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using AdmConfigurator.Models;
using AdmConfigurator.Models.Configuration.SensorSettings.Adm20;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Features;
using GalaSoft.MvvmLight.Command;

namespace AdmConfigurator.ViewModels.Sensors.Adm20
{
    class Adm20SettingsViewModel : ViewModelBase
    {
        #region Consts

        /// <summary>
        /// A new reader starts with this poll period; Load replaces it only for a reader in
        /// RfidGarantSending mode.
        /// </summary>
        private const int CardReaderPollPeriodDefault = 5;
        /// <summary>
        /// Port value meaning unused: Load turns it into index 0 with the enable flag off, and Save
        /// writes it for any disabled port.
        /// </summary>
        private const int IoPortNotUsed = 255;

        #endregion

        #region Private fields

        private bool _isCardDetectionInputDataEnabled;
        private bool _isCardDetectionDiscreteOutputEnabled;
        private bool _showCardInputWarning;
        private bool _showTagInputWarning;
        private ActivityState _selectedOutputMode;
        private int _index;
        private byte _address;
        private Adm20ReaderMode _selectedCardDetectionReaderMode;
        private bool _isCardDetectionEnabled;
        private bool _isTagDetectionEnabled;
        /// <summary>
        /// Owned by this view model; its ReaderMode flags follow the card and tag switches and the
        /// card mode, and preset matching compares against it.
        /// </summary>
        private readonly IAdm20ModeSettings _modeSettings;

        private ObservableCollection<Adm20ModeSettingsPresetViewModel> _readerSettingPresetCollection;
        private Adm20ModeSettingsPresetViewModel _selectedPreset;
        private bool _isShowingPresetDetailedDescription;
        /// <summary>
        /// Position 0 of the preset collection, meaning no preset matches; it is assigned before
        /// the first preset selection, which compares against it.
        /// </summary>
        private readonly Adm20ModeSettingsPresetViewModel _noPreset;
        private readonly IFeatureMap _featureMap;
        private ICommand _modeSettingsUserChangedCommand;

        #endregion

        #region Properties

        [NotifyConfigurationChanged]
        public bool IsCardDetectionInputDataEnabled
        {
            get { return _isCardDetectionInputDataEnabled; }
            set
            {
                if (value == _isCardDetectionInputDataEnabled)
                    return;

                _isCardDetectionInputDataEnabled = value;
                RaisePropertyChanged("IsCardDetectionInputDataEnabled");
            }
        }

        [NotifyConfigurationChanged]
        public bool IsCardDetectionDiscreteOutputEnabled
        {
            get { return _isCardDetectionDiscreteOutputEnabled; }
            set
            {
                if (value == _isCardDetectionDiscreteOutputEnabled)
                    return;

                _isCardDetectionDiscreteOutputEnabled = value;
                RaisePropertyChanged("IsCardDetectionDiscreteOutputEnabled");
            }
        }

        public bool ShowCardInputWarning
        {
            get { return _showCardInputWarning; }
            set
            {
                if (value == _showCardInputWarning)
                    return;

                _showCardInputWarning = value;
                RaisePropertyChanged("ShowCardInputWarning");
            }
        }

        public bool ShowTagInputWarning
        {
            get { return _showTagInputWarning; }
            set
            {
                if (value == _showTagInputWarning)
                    return;

                _showTagInputWarning = value;
                RaisePropertyChanged("ShowTagInputWarning");
            }
        }

        [NotifyConfigurationChanged]
        public ActivityState SelectedOutputMode
        {
            get { return _selectedOutputMode; }
            set
            {
                if (value == _selectedOutputMode)
                    return;

                _selectedOutputMode = value;
                RaisePropertyChanged("SelectedOutputMode");
            }
        }

        [NotifyConfigurationChanged]
        public int Index
        {
            get { return _index; }
            set
            {
                if (value == _index)
                    return;

                _index = value;
                RaisePropertyChanged("Index");
            }
        }

        [NotifyConfigurationChanged]
        public byte Address
        {
            get { return _address; }
            set
            {
                if (value == _address)
                    return;

                _address = value;
                RaisePropertyChanged("Address");
            }
        }

        [NotifyConfigurationChanged]
        public Adm20ReaderMode SelectedCardDetectionReaderMode
        {
            get { return _selectedCardDetectionReaderMode; }
            set
            {
                if (value == _selectedCardDetectionReaderMode)
                    return;

                // With card detection on, the old card flag is swapped for the new one and other
                // flags are kept. Example: RfidPeriodicPolling plus Adm21RadioTag becomes
                // RfidGarantSending plus Adm21RadioTag. With it off, only the choice is stored,
                // and enabling later adds it.
                if (IsCardDetectionEnabled)
                {
                    _modeSettings.ReaderMode &= ~_selectedCardDetectionReaderMode;
                    _modeSettings.ReaderMode |= value;
                }

                _selectedCardDetectionReaderMode = value;
                RaisePropertyChanged("SelectedCardDetectionReaderMode");
            }
        }

        [NotifyConfigurationChanged]
        public bool IsCardDetectionEnabled
        {
            get { return _isCardDetectionEnabled; }
            set
            {
                if (value == _isCardDetectionEnabled)
                    return;

                // The field is updated before the flag change and the warning check, which both
                // read it.
                _isCardDetectionEnabled = value;
                RaisePropertyChanged("IsCardDetectionEnabled");

                if (_isCardDetectionEnabled)
                    _modeSettings.ReaderMode |= SelectedCardDetectionReaderMode;
                else
                    _modeSettings.ReaderMode &= ~SelectedCardDetectionReaderMode;

                ShowEqualInputsWarningIfNeed();
            }
        }

        [NotifyConfigurationChanged]
        public bool IsTagDetectionEnabled
        {
            get { return _isTagDetectionEnabled; }
            set
            {
                if (value == _isTagDetectionEnabled)
                    return;

                _isTagDetectionEnabled = value;
                RaisePropertyChanged("IsTagDetectionEnabled");

                // Adds or clears only the tag flag, leaving any card flag in place.
                if (_isTagDetectionEnabled)
                    _modeSettings.ReaderMode |= Adm20ReaderMode.Adm21RadioTag;
                else
                    _modeSettings.ReaderMode &= ~Adm20ReaderMode.Adm21RadioTag;

                ShowEqualInputsWarningIfNeed();
            }
        }

        [NotifyConfigurationChanged]
        public int TagDetectionDataInputIndex
        {
            // Backed directly by the mode settings object, as are the other port and poll-period
            // properties below.
            get { return _modeSettings.TagDetectionDataInputIndex; }
            set
            {
                if (value == _modeSettings.TagDetectionDataInputIndex)
                    return;

                _modeSettings.TagDetectionDataInputIndex = value;
                RaisePropertyChanged("TagDetectionDataInputIndex");

                ShowEqualInputsWarningIfNeed();
            }
        }

        [NotifyConfigurationChanged]
        public int CardDetectionDataInputIndex
        {
            get { return _modeSettings.CardDetectionDataInputIndex; }
            set
            {
                if (value == _modeSettings.CardDetectionDataInputIndex)
                    return;

                _modeSettings.CardDetectionDataInputIndex = value;
                RaisePropertyChanged("CardDetectionDataInputIndex");

                ShowEqualInputsWarningIfNeed();
            }
        }

        [NotifyConfigurationChanged]
        public int CardDetectionOutputIndex
        {
            get { return _modeSettings.CardDetectionDiscreteOutputIndex; }
            set
            {
                if (value == _modeSettings.CardDetectionDiscreteOutputIndex)
                    return;

                _modeSettings.CardDetectionDiscreteOutputIndex = value;
                RaisePropertyChanged("CardDetectionOutputIndex");
            }
        }

        [NotifyConfigurationChanged]
        public int CardReaderPollPeriod
        {
            get { return _modeSettings.CardReaderPollPeriod; }
            set
            {
                if (value == _modeSettings.CardReaderPollPeriod)
                    return;

                _modeSettings.CardReaderPollPeriod = value;
                RaisePropertyChanged("CardReaderPollPeriod");
            }
        }

        public ObservableCollection<Adm20ModeSettingsPresetViewModel> ReaderSettingPresetCollection
        {
            get { return _readerSettingPresetCollection; }
            set
            {
                if (Equals(value, _readerSettingPresetCollection))
                    return;

                _readerSettingPresetCollection = value;
                RaisePropertyChanged("ReaderSettingPresetCollection");
            }
        }

        public Adm20ModeSettingsPresetViewModel SelectedPreset
        {
            get { return _selectedPreset; }
            set
            {
                if (Equals(value, _selectedPreset))
                    return;

                _selectedPreset = value;
                RaisePropertyChanged("SelectedPreset");

                IsShowingPresetDetailedDescription = !ReferenceEquals(_selectedPreset, _noPreset);

                // A preset other than the no-preset entry loads its mode settings. The no-preset
                // entry loads its settings only while the current settings still match some
                // preset, so leaving a preset resets them, while custom settings that SelectPreset
                // matched to nothing are kept.
                if (!ReferenceEquals(_selectedPreset, _noPreset) ||
                    ReaderSettingPresetCollection.Any(
                        (Adm20ModeSettingsPresetViewModel presetViewModel) =>
                        CheckModeSettingsEqualityForPreset(presetViewModel, _modeSettings)))
                {
                    LoadModeSettings(_selectedPreset.ModeSettings);

                    // Both card ports are enabled, which is the state preset matching requires for
                    // card modes.
                    if (IsCardDetectionEnabled)
                    {
                        IsCardDetectionInputDataEnabled = true;
                        IsCardDetectionDiscreteOutputEnabled = true;
                    }
                }
            }
        }

        public bool IsShowingPresetDetailedDescription
        {
            get { return _isShowingPresetDetailedDescription; }
            set
            {
                if (value == _isShowingPresetDetailedDescription)
                    return;

                _isShowingPresetDetailedDescription = value;
                RaisePropertyChanged("IsShowingPresetDetailedDescription");
            }
        }

        /// <summary>
        /// Runs SelectPreset so the shown preset follows manual edits, falling back to the
        /// no-preset entry.
        /// </summary>
        public ICommand ModeSettingsChangedByUserCommand
        {
            get { return _modeSettingsUserChangedCommand ?? (_modeSettingsUserChangedCommand = new RelayCommand(SelectPreset)); }
        }

        #endregion

        #region Constructors

        public Adm20SettingsViewModel(IConfigurationService configurationService,
                                      ObservableCollection<Adm20ModeSettingsPresetViewModel> readerSettingPresetCollection,
                                      IFeatureMap featureMap):this(configurationService, 0, readerSettingPresetCollection, featureMap)
        {
        }

        public Adm20SettingsViewModel(IConfigurationService configurationService, int index,
                                      ObservableCollection<Adm20ModeSettingsPresetViewModel> readerSettingPresetCollection,
                                      IFeatureMap featureMap)
            :base(configurationService)
        {
            // Created first, because the setters below write its flags and fields.
            _modeSettings = new Adm20ModeSettings();
            _featureMap = featureMap;

            Index = index;
            Address = default(byte);
            // Card detection is still off, so this only stores the mode for when it is enabled.
            SelectedCardDetectionReaderMode = Adm20ReaderMode.RfidPeriodicPolling;
            IsCardDetectionEnabled = false;
            IsTagDetectionEnabled = false;
            ShowCardInputWarning = false;
            ShowTagInputWarning = false;
            IsShowingPresetDetailedDescription = false;
            SelectedOutputMode = ActivityState.InActive;

            CardReaderPollPeriod = CardReaderPollPeriodDefault;

            ReaderSettingPresetCollection = readerSettingPresetCollection;

            // Position 0 becomes the no-preset entry, and position 1 is selected at once, which
            // loads its mode settings, so a new reader starts with that preset's settings.
            if (ReaderSettingPresetCollection.Count < 2)
                throw new ArgumentException(string.Format("Слишком маленький размер коллекции предустановок: {0}",
                                                          ReaderSettingPresetCollection.Count));
            _noPreset = ReaderSettingPresetCollection[0];
            SelectedPreset = readerSettingPresetCollection[1];
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Output mode is copied only when the device has the Adm20OutputMode feature; otherwise
        /// the current value stays. SelectPreset runs last so it matches against the loaded
        /// settings.
        /// </summary>
        public void Load(IAdm20Settings readerSettings)
        {
            if (readerSettings == null)
                return;

            Index = readerSettings.Index;
            Address = readerSettings.Address;

            LoadModeSettings(readerSettings.ModeSettings);

            if (_featureMap.HasFeature(FeatureType.Adm20OutputMode))
                SelectedOutputMode = readerSettings.OutputMode;

            SelectPreset();
        }

        /// <summary>
        /// ReaderMode is copied whole, then the properties are set from it. When both card flags
        /// are present RfidPeriodicPolling wins, and Save later writes only that flag. Ports are
        /// read only with a card mode, the poll period only for RfidGarantSending and the tag input
        /// only with the tag flag; otherwise those values stay as they were.
        /// </summary>
        private void LoadModeSettings(IAdm20ModeSettings modeSettings)
        {
            _modeSettings.ReaderMode = modeSettings.ReaderMode;

            if (modeSettings.ReaderMode.HasFlag(Adm20ReaderMode.RfidPeriodicPolling))
            {
                SelectedCardDetectionReaderMode = Adm20ReaderMode.RfidPeriodicPolling;
                IsCardDetectionEnabled = true;
                LoadCardDetectionIoSettings(modeSettings);
            }
            else if (modeSettings.ReaderMode.HasFlag(Adm20ReaderMode.RfidGarantSending))
            {
                SelectedCardDetectionReaderMode = Adm20ReaderMode.RfidGarantSending;
                IsCardDetectionEnabled = true;
                LoadCardDetectionIoSettings(modeSettings);
                CardReaderPollPeriod = modeSettings.CardReaderPollPeriod;
            }
            else
                IsCardDetectionEnabled = false;

            IsTagDetectionEnabled = modeSettings.ReaderMode.HasFlag(Adm20ReaderMode.Adm21RadioTag);

            if (IsTagDetectionEnabled)
                TagDetectionDataInputIndex = modeSettings.TagDetectionDataInputIndex;
        }

        /// <summary>
        /// Each port is mapped separately. Example: input 255 and output 2 give input index 0
        /// disabled and output index 2 enabled.
        /// </summary>
        private void LoadCardDetectionIoSettings(IAdm20ModeSettings modeSettings)
        {
            if (modeSettings.CardDetectionDataInputIndex == IoPortNotUsed)
            {
                CardDetectionDataInputIndex = 0;
                IsCardDetectionInputDataEnabled = false;
            }
            else
            {
                CardDetectionDataInputIndex = modeSettings.CardDetectionDataInputIndex;
                IsCardDetectionInputDataEnabled = true;
            }

            if (modeSettings.CardDetectionDiscreteOutputIndex == IoPortNotUsed)
            {
                CardDetectionOutputIndex = 0;
                IsCardDetectionDiscreteOutputEnabled = false;
            }
            else
            {
                CardDetectionOutputIndex = modeSettings.CardDetectionDiscreteOutputIndex;
                IsCardDetectionDiscreteOutputEnabled = true;
            }
        }

        /// <summary>
        /// A null entry is ignored. ReaderMode is built from the enable switches, not from the kept
        /// flags. Example: card on with RfidGarantSending and tag on gives RfidGarantSending plus
        /// Adm21RadioTag; both off give None.
        /// </summary>
        public void Save(IAdm20Settings readerSettings)
        {
            if (readerSettings == null)
                return;

            readerSettings.Index = Index;
            readerSettings.Address = Address;

            var readerMode = Adm20ReaderMode.None;
            if (IsCardDetectionEnabled)
            {
                readerMode |= SelectedCardDetectionReaderMode;

                // Without card detection or the feature, the entry's output mode is left as it
                // was.
                if (_featureMap.HasFeature(FeatureType.Adm20OutputMode))
                    readerSettings.OutputMode = SelectedOutputMode;
            }

            if (IsTagDetectionEnabled)
                readerMode |= Adm20ReaderMode.Adm21RadioTag;

            var modeSettings = readerSettings.ModeSettings;
            modeSettings.ReaderMode = readerMode;
            // The tag input and poll period are written whatever the switches say, while a
            // disabled card port is written as 255.
            modeSettings.TagDetectionDataInputIndex = TagDetectionDataInputIndex;
            modeSettings.CardDetectionDataInputIndex = IsCardDetectionInputDataEnabled ? CardDetectionDataInputIndex : IoPortNotUsed;
            modeSettings.CardDetectionDiscreteOutputIndex = IsCardDetectionDiscreteOutputEnabled ? CardDetectionOutputIndex : IoPortNotUsed;
            modeSettings.CardReaderPollPeriod = CardReaderPollPeriod;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Takes the first match in collection order, position 0 included, or the no-preset entry;
        /// the SelectedPreset setter then decides whether to load anything.
        /// </summary>
        private void SelectPreset()
        {
            var selectedPreset = ReaderSettingPresetCollection
                .FirstOrDefault(
                    (Adm20ModeSettingsPresetViewModel presetViewModel) =>
                    CheckModeSettingsEqualityForPreset(presetViewModel, _modeSettings));

            SelectedPreset = selectedPreset ?? _noPreset;
        }

        /// <summary>
        /// The mode settings objects must first be equal by Equals. Without a card flag that is
        /// enough; with a card mode both card ports must also be enabled, as loading a preset sets
        /// them. Example: equal RfidPeriodicPolling settings with the output port disabled match no
        /// preset.
        /// </summary>
        private bool CheckModeSettingsEqualityForPreset(Adm20ModeSettingsPresetViewModel presetViewModel, IAdm20ModeSettings modeSettings)
        {
            if (!Equals(presetViewModel.ModeSettings, modeSettings))
                return false;

            var isPresetType = !modeSettings.ReaderMode.HasFlag(Adm20ReaderMode.RfidPeriodicPolling) &&
                               !modeSettings.ReaderMode.HasFlag(Adm20ReaderMode.RfidGarantSending);

            return isPresetType || (IsCardDetectionInputDataEnabled && IsCardDetectionDiscreteOutputEnabled);
        }

        /// <summary>
        /// Both warnings turn on together when card and tag detection are on, the card data input
        /// is enabled and both inputs use the same index. This runs from the two enable setters and
        /// the two data input setters.
        /// </summary>
        private void ShowEqualInputsWarningIfNeed()
        {
            ShowCardInputWarning = CardDetectionDataInputIndex == TagDetectionDataInputIndex
                                     && IsCardDetectionEnabled
                                     && IsTagDetectionEnabled
                                     && IsCardDetectionInputDataEnabled;
            ShowTagInputWarning = ShowCardInputWarning;
        }

        #endregion
    }
}
