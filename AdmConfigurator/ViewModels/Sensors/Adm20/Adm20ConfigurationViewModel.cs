/*
 * Keeps the editable list of ADM20 readers for the RS-485 sensor settings in step with the
 * configuration through messenger messages. On "ConfigurationLoading" the list is rebuilt from the
 * configuration's reader entries, skipping those whose mode is None. On "ConfigurationSaving" each
 * entry is written from the reader view model with the same Index, or set to None when there is
 * none. The add and delete commands edit the list in place, keep CanAddReader against the feature
 * map's reader limit, and give a new reader the first free Index. One preset collection is built
 * at construction and handed to every reader view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using AdmConfigurator.Models.Adm20Presets;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.SensorSettings.Adm20;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Features;
using Peldevio.Localization.Properties;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

namespace AdmConfigurator.ViewModels.Sensors.Adm20
{
    class Adm20ConfigurationViewModel : ViewModelBase
    {
        #region Private fields

        /// <summary>
        /// Recomputed from the feature map's limit after loading and after adding; both delete
        /// commands reset it to true.
        /// </summary>
        private bool _canAddReader;
        private int _analogInputMaxCount;
        /// <summary>
        /// Stays 0 until the "DeviceIsPreparedForWork" message copies the output count from the
        /// feature map.
        /// </summary>
        private int _outputMaxCount;
        private ObservableCollection<Adm20CardDetectionModeViewModel> _cardDetectionModes;
        private ObservableCollection<Adm20SettingsViewModel> _readerCollection;
        /// <summary>
        /// A position in ReaderCollection, not a reader's Index; DeleteReader removes at this
        /// position and treats a negative value as no selection.
        /// </summary>
        private int _selectedReaderIndex;
        private ICommand _addReaderCommand;
        private ICommand _deleteReaderCommand;
        private ICommand _deleteAllReadersCommand;
        private readonly IFeatureMap _featureMap;
        private readonly IConfigurationService _configurationService;
        /// <summary>
        /// Shared by every reader view model, so all readers pick from the same preset instances;
        /// its order matters because reader view models use position 0 as the no-preset entry and
        /// start on position 1.
        /// </summary>
        private readonly ObservableCollection<Adm20ModeSettingsPresetViewModel> _readerSettingPresetCollection;

        #endregion

        #region Properties

        public bool CanAddReader
        {
            get { return _canAddReader; }
            set
            {
                if (value == _canAddReader)
                    return;

                _canAddReader = value;
                RaisePropertyChanged("CanAddReader");
            }
        }

        public int AnalogInputMaxCount
        {
            get { return _analogInputMaxCount; }
            set
            {
                if (value == _analogInputMaxCount)
                    return;

                _analogInputMaxCount = value;
                RaisePropertyChanged("AnalogInputMaxCount");
            }
        }

        public int OutputMaxCount
        {
            get { return _outputMaxCount; }
            set
            {
                if(value == _outputMaxCount)
                    return;

                _outputMaxCount = value;
                RaisePropertyChanged("OutputMaxCount");
            }
        }

        public ObservableCollection<Adm20CardDetectionModeViewModel> CardDetectionModes
        {
            get { return _cardDetectionModes; }
            set
            {
                if (Equals(value, _cardDetectionModes))
                    return;

                _cardDetectionModes = value;
                RaisePropertyChanged("CardDetectionModes");
            }
        }

        public ObservableCollection<Adm20SettingsViewModel> ReaderCollection
        {
            get { return _readerCollection; }
            set
            {
                if (Equals(value, _readerCollection))
                    return;

                _readerCollection = value;
                RaisePropertyChanged("ReaderCollection");
            }
        }

        public int SelectedReaderIndex
        {
            get { return _selectedReaderIndex; }
            set
            {
                if (value == _selectedReaderIndex)
                    return;

                _selectedReaderIndex = value;
                RaisePropertyChanged("SelectedReaderIndex");
            }
        }

        #endregion

        /// <summary>
        /// Commands are created on first read and then cached; they have no can-execute check, so
        /// AddReader tests CanAddReader itself.
        /// </summary>
        public ICommand AddReaderCommand
        {
            get { return _addReaderCommand ?? (_addReaderCommand = new RelayCommand(AddReader)); }
        }

        public ICommand DeleteReaderCommand
        {
            get { return _deleteReaderCommand ?? (_deleteReaderCommand = new RelayCommand(DeleteReader)); }
        }

        public ICommand DeleteAllReadersCommand
        {
            get { return _deleteAllReadersCommand ?? (_deleteAllReadersCommand = new RelayCommand(DeleteAllReaders)); }
        }

        #region Constructors

        public Adm20ConfigurationViewModel(IConfigurationService configurationService, IFeatureMap featureMap):base(configurationService)
        {
            _configurationService = configurationService;
            _featureMap = featureMap;

            CanAddReader = true;
            AnalogInputMaxCount = 6;

            // Both collections exist before the handlers are registered, because the loading
            // handler fills ReaderCollection with view models built from the presets.
            ReaderCollection = new ObservableCollection<Adm20SettingsViewModel>();
            CardDetectionModes = CreateCardDetectionModes();

            _readerSettingPresetCollection = CreateSettingPresets();

            Messenger.Default.Register<object>(this, "DeviceIsPreparedForWork",
                                                   parameter => OnDeviceIsPrepared());

            // The true argument also delivers messages whose runtime type implements
            // IConfiguration.
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationLoading", true, OnConfigurationLoading);
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationSaving", true, OnConfigurationSaving);
        }

        #endregion

        #region Overrided methods

        public override void CleanUp()
        {
            base.CleanUp();
            foreach (Adm20SettingsViewModel readerViewModel in ReaderCollection)
            {
                readerViewModel.CleanUp();
            }
        }

        #endregion

        #region Event handlers

        private void OnDeviceIsPrepared()
        {
            OutputMaxCount = _featureMap.OutputsCount;
        }

        /// <summary>
        /// A missing ADM20 section returns before Clear, so the current list is kept. Example:
        /// entries with Index 0, 1, 2 where 1 has mode None give readers 0 and 2, and with a limit
        /// of 4 CanAddReader becomes true.
        /// </summary>
        private void OnConfigurationLoading(IConfiguration configuration)
        {
            var adm20Readers = GetAdm20Readers(configuration);

            if (adm20Readers == null)
                return;

            ReaderCollection.Clear();

            foreach (var readerSettings in adm20Readers)
            {
                if (readerSettings.ModeSettings.ReaderMode == Adm20ReaderMode.None)
                    continue;

                // This constructor starts at Index 0; Load then overwrites Index, Address and the
                // modes from the entry.
                var viewModel = new Adm20SettingsViewModel(_configurationService, _readerSettingPresetCollection, _featureMap);
                viewModel.Load(readerSettings);
                ReaderCollection.Add(viewModel);
            }

            CanAddReader = ReaderCollection.Count < _featureMap.Adm20ReaderMaxCount;
        }

        /// <summary>
        /// Writes only into entries already in the configuration. An entry whose Index matches no
        /// view model is turned off with mode None, which loading later skips; a view model whose
        /// Index has no entry is not written.
        /// </summary>
        private void OnConfigurationSaving(IConfiguration configuration)
        {
            var adm20Readers = GetAdm20Readers(configuration);
            if (adm20Readers == null)
                return;

            foreach (var readerSettings in adm20Readers)
            {
                var viewModel = ReaderCollection.FirstOrDefault(vm => vm.Index == readerSettings.Index);

                if (viewModel == null)
                    readerSettings.ModeSettings.ReaderMode = Adm20ReaderMode.None;
                else
                    viewModel.Save(readerSettings);
            }
        }

        #endregion

        #region Command handlers

        private void AddReader()
        {
            if (CanAddReader == false)
                return;

            _configurationService.NotifyConfigurationParameterChanged();

            int newReaderposition, newReaderIndex;
            // Gives the lowest free Index and the list position where it belongs; the Address is
            // then set to the same number.
            FindPlaceForNewReader(out newReaderposition, out newReaderIndex);

            var viewModel = new Adm20SettingsViewModel(_configurationService, newReaderIndex, _readerSettingPresetCollection, _featureMap);
            viewModel.Address = (byte) newReaderIndex;
            ReaderCollection.Insert(newReaderposition, viewModel);
            // Example: with a limit of 4, adding the fourth reader makes CanAddReader false, and
            // later calls return at the guard.
            CanAddReader = ReaderCollection.Count < _featureMap.Adm20ReaderMaxCount;
        }

        private void DeleteReader()
        {
            if (SelectedReaderIndex >= 0)
            {
                // Removal is by list position, and adding is re-enabled without comparing against
                // the limit.
                ReaderCollection.RemoveAt(SelectedReaderIndex);
                CanAddReader = true;

                _configurationService.NotifyConfigurationParameterChanged();
            }
        }

        /// <summary>
        /// After this the next save sets every entry's mode to None, since no Index matches.
        /// </summary>
        private void DeleteAllReaders()
        {
            ReaderCollection.Clear();
            CanAddReader = true;
            _configurationService.NotifyConfigurationParameterChanged();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Walks the list while each reader's Index equals its position, counting from 0, and stops
        /// at the first mismatch or the end; that count is both the new Index and the insertion
        /// position. Example: Indexes 0, 1, 3 stop at position 2, so the new reader gets Index 2 at
        /// position 2; Indexes 1, 2 give Index 0 at position 0; an empty list gives 0 and 0. The
        /// count is the lowest free Index only when the list is in ascending Index order.
        /// </summary>
        private void FindPlaceForNewReader(out int newReaderposition, out int newReaderIndex)
        {
            var position = 0;
            var fieldBusAddress = 0;
            var result = 0;

            while (result == 0 && position < ReaderCollection.Count)
            {
                result = ReaderCollection[position].Index - fieldBusAddress;
                if (result == 0)
                {
                    ++fieldBusAddress;
                    ++position;
                }
            }

            newReaderposition = position;
            newReaderIndex = fieldBusAddress;
        }

        /// <summary>
        /// Returns null as soon as any link in the chain is null; both handlers treat that as
        /// nothing to load or save.
        /// </summary>
        private List<IAdm20Settings> GetAdm20Readers(IConfiguration configuration)
        {
            if (configuration == null)
                return null;

            var sensorSettings = configuration.SensorSettings;
            if (sensorSettings == null)
                return null;

            var rs485Settings = sensorSettings.Rs485_Settings;
            if (rs485Settings == null)
                return null;

            var adm20Configuration = rs485Settings.Adm20Configuration;
            if (adm20Configuration == null)
                return null;

            return adm20Configuration.Adm20Readers;
        }

        /// <summary>
        /// The two card detection modes offered, each paired with its localized description.
        /// </summary>
        private ObservableCollection<Adm20CardDetectionModeViewModel> CreateCardDetectionModes()
        {
            return new ObservableCollection<Adm20CardDetectionModeViewModel>()
                       {
                           new Adm20CardDetectionModeViewModel(
                               Adm20ReaderMode.RfidPeriodicPolling,
                               Resources.Sensor_Adm20_Reader_CardDetection_RfidPeriodicPolling_Description),
                           new Adm20CardDetectionModeViewModel(
                               Adm20ReaderMode.RfidGarantSending,
                               Resources.Sensor_Adm20_Reader_CardDetection_RfidGarantSending_Description)
                       };
        }

        /// <summary>
        /// Keeps the factory's order, which reader view models rely on for positions 0 and 1; fewer
        /// than two presets makes reader construction throw.
        /// </summary>
        private ObservableCollection<Adm20ModeSettingsPresetViewModel> CreateSettingPresets()
        {
            var presets = Adm20ModeSettingsPresetFactory.ConstructPresets();
            var presetCollection = new ObservableCollection<Adm20ModeSettingsPresetViewModel>();

            foreach (var preset in presets)
            {
                presetCollection.Add(new Adm20ModeSettingsPresetViewModel(preset));
            }

            return presetCollection;
        }

        #endregion
    }
}
