/*
 * Keeps a fixed set of three fuel level sensor view models in step with the device configuration,
 * poll results and user settings, all of which arrive as Messenger messages with string tokens. On
 * configuration loading it first works out whether the configured sensor type matches this
 * instance's SettingsFuelSensorType, which sets the warning flag. For the Omnicom type it then
 * copies RS-485 addresses into the sensors, and on saving it copies them back. The feature map
 * decides whether those addresses live in a plain byte list or in unified fuel sensor settings.
 * Commands act on the sensors' calibration tables: add a row, load them from one CSV file or save
 * them to one, and track whether any sensor has calibration enabled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using AdmConfigurator.Models;
using AdmConfigurator.Models.Application;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Commands.Poll;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.SensorSettings.Rs232_Settings;
using AdmConfigurator.Models.Configuration.SensorSettings.Rs485_Settings;
using AdmConfigurator.Models.Configuration.SensorSettings.Rs485_Settings.LLS_Omnicom;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Configuration.SensorSettings;
using AdmConfigurator.Models.Configuration.SensorSettings.FuelUnited;
using AdmConfigurator.MVVM;
using AdmConfigurator.MVVM.Dialogs;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Win32;
using MahApps.Metro.Controls.Dialogs;
using Peldevio.Localization.Properties;

namespace AdmConfigurator.ViewModels.Sensors.LLS
{
    class LLS_Common_SettingsViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Number of sensor view models the constructor creates; loading throws if the
        /// configuration's address list holds more entries than this.
        /// </summary>
        private const int MaxFuelSensorsCount = 3;

        /// <summary>
        /// Default name offered by the save dialog: the localized base name plus the .csv
        /// extension.
        /// </summary>
        private static readonly string FuelSensorsCalibrationTableDefaultFileName =
              string.Format("{0}.csv", Resources.Sensors_LLS_Omnicom_Rs485_CalibrationTableFileDefaultName);

        /// <summary>
        /// Filter in the "description|pattern" form that file dialogs expect, so only *.csv files
        /// are listed.
        /// </summary>
        private static readonly string FuelSensorsCalibrationTableFileFilter =
            string.Format("{0} (*.csv)|*.csv",
            Resources.Sensors_LLS_Omnicom_Rs485_CalibrationFileFilter);


        /// <summary>
        /// Sensor type this instance edits; compared with the type found in the configuration to
        /// raise the warning, and only Omnicom enables address load and save.
        /// </summary>
        private FuelSensorType _settingsFuelSensorType;
        private ObservableCollection<LLS_Common_SensorViewModel> _fuelSensors;
        /// <summary>
        /// True when no sensor has calibration enabled; starts true and is recomputed by
        /// CheckSelectedSensorsListIsEmpty.
        /// </summary>
        private bool _isSelectedSensorListEmpty;
        private bool _needShowNotConfiguredSensorWarning;

        private ICommand _switchOnOmnicomFuelSensorsCommand;
        private ICommand _checkSelectedSensorsListIsEmptyCommand;
        private ICommand _addValuesCommand;
        private ICommand _openCsvFileCommand;
        private ICommand _saveToCsvCommand;

        private readonly IConfigurationService _configurationService;
        private readonly IMetroDialogManager _metroDialogManager;
        /// <summary>
        /// Initial location for both calibration file dialogs; it comes from user application
        /// settings on loading and is written back to them on saving.
        /// </summary>
        private string _calibrationTablePath;

        /// <summary>
        /// Chooses which configuration layout the Omnicom addresses are read from and written to.
        /// </summary>
        private readonly IFeatureMap _featureMap;

        #endregion


        #region Properties

        /// <summary>
        /// Тип датчика уровня топлива
        /// </summary>
        public FuelSensorType SettingsFuelSensorType
        {
            get { return _settingsFuelSensorType; }
            set
            {
                // Equality guard so bindings are notified only on a real change.
                if (value == _settingsFuelSensorType) return;
                _settingsFuelSensorType = value;
                RaisePropertyChanged(nameof(SettingsFuelSensorType));
            }
        }

        /// <summary>
        /// Датчики уровня топлива
        /// </summary>
        public ObservableCollection<LLS_Common_SensorViewModel> FuelSensors
        {
            get { return _fuelSensors; }
            set
            {
                // Only replacing the collection instance raises notification here; adding or
                // removing items is reported by ObservableCollection itself.
                if (ReferenceEquals(_fuelSensors, value)) return;
                _fuelSensors = value;
                RaisePropertyChanged(nameof(FuelSensors));
            }
        }

        /// <summary>
        /// Сигнализирует наличие выбранных датчиков уровня топлива
        /// </summary>
        public bool IsSelectedSensorListEmpty
        {
            get { return _isSelectedSensorListEmpty; }
            set
            {
                if (_isSelectedSensorListEmpty == value)
                    return;
                _isSelectedSensorListEmpty = value;
                RaisePropertyChanged(nameof(IsSelectedSensorListEmpty));
            }
        }

        /// <summary>
        /// Set on configuration loading when the sensor type detected in the configuration differs
        /// from SettingsFuelSensorType.
        /// </summary>
        public bool NeedShowNotConfiguredSensorWarning
        {
            get { return _needShowNotConfiguredSensorWarning; }
            set
            {
                if (value == _needShowNotConfiguredSensorWarning) return;
                _needShowNotConfiguredSensorWarning = value;
                RaisePropertyChanged(nameof(NeedShowNotConfiguredSensorWarning));
            }
        }
        #endregion


        #region Commands

        public ICommand SwitchOnOmnicomFuelSensorsCommand
        {
            get
            {
                // Created on first access and cached, so every binding gets the same command
                // instance.
                return _switchOnOmnicomFuelSensorsCommand ??
                    (_switchOnOmnicomFuelSensorsCommand = new RelayCommand(o => SwitchOnOmnicomFuelSensors()));
            }
        }

        /// <summary>
        /// Команда проверки, имеются ли в списке выбранные датчики уровня топлива
        /// </summary>
        public ICommand CheckSelectedSensorsListIsEmptyCommand
        {
            get
            {
                return _checkSelectedSensorsListIsEmptyCommand ??
                    (_checkSelectedSensorsListIsEmptyCommand = new RelayCommand(o => CheckSelectedSensorsListIsEmpty()));
            }
        }

        /// <summary>
        /// Команда добавления значений в таблицу тарировки датчиков
        /// </summary>
        public ICommand AddValuesCommand
        {
            get { return _addValuesCommand ?? (_addValuesCommand = new RelayCommand(o => AddValues())); }
        }

        /// <summary>
        /// Команда загрузки таблицы тарировки датчиков из csv файла
        /// </summary>
        public ICommand OpenCsvFileCommand
        {
            get { return _openCsvFileCommand ?? (_openCsvFileCommand = new RelayCommand(o => OpenCsvFile())); }
        }

        /// <summary>
        /// Команда записи таблицы тарировки датчиков в csv файл
        /// </summary>
        public ICommand SaveToCsvCommand
        {
            get { return _saveToCsvCommand ?? (_saveToCsvCommand = new RelayCommand(o => SaveToCsvFile())); }
        }

        #endregion


        #region Constructor

        /// <summary>
        /// Конструктор.
        /// </summary>
        public LLS_Common_SettingsViewModel(FuelSensorType settingsFuelSensorType,
                                        IConfigurationService configurationService,
                                        IMetroDialogManager metroDialogManager,
                                        IFeatureMap featureMap)
            : base(configurationService)
        {
            _configurationService = configurationService;
            _metroDialogManager = metroDialogManager;
            _featureMap = featureMap;
            // Assigned through the property so the default-value guard applies and bindings are
            // notified.
            SettingsFuelSensorType = settingsFuelSensorType;
            NeedShowNotConfiguredSensorWarning = false;
            IsSelectedSensorListEmpty = true;
            FuelSensors = new ObservableCollection<LLS_Common_SensorViewModel>();
            // Each sensor gets its position 0..2 as constructor argument; positions line up with
            // poll data entries and with the address list on load and save.
            for (int i = 0; i < MaxFuelSensorsCount; i++)
            {
                FuelSensors.Add(new LLS_Common_SensorViewModel(i, configurationService));
            }

            // обработка сообщений от других ViewModel
            Messenger.Default.Register<IPollData>(this, "DevicePolled", true, OnDevicePolled);
            // Each registration pairs a token with a handler, so only messages sent with the same
            // token arrive; the true argument also delivers messages whose type derives from the
            // registered one.
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationLoading", true, OnConfigurationLoading);
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationSaving", true, OnConfigurationSaving);
            Messenger.Default.Register<IUserApplicationSettings>
                (this, "UserApplicationSettingsLoading", true, OnUserApplicationSettingsLoading);
            Messenger.Default.Register<IUserApplicationSettings>
                (this, "UserApplicationSettingsSaving", true, OnUserApplicationSettingsSaving);
        }
        #endregion


        #region Methods

        /// <summary>
        /// After the children are cleaned up the collection is empty, so later handlers iterate
        /// nothing and the empty-list check yields true.
        /// </summary>
        public override void CleanUp()
        {
            base.CleanUp();
            if (FuelSensors != null)
            {
                foreach (LLS_Common_SensorViewModel vm in FuelSensors)
                {
                    vm.CleanUp();
                }
                FuelSensors.Clear();
            }
        }


        /// <summary>
        /// Метод обрабатывает сообщение Messenger.
        /// Метод запускается когда устройство было опрошено (получены данные опроса)
        /// </summary>
        private void OnDevicePolled(IPollData pollData)
        {
            // Entries are read by sensor position, so the poll data list must hold at least
            // FuelSensors.Count entries.
            if (pollData == null || pollData.OmnicomFuelSensorsData == null)
                return;
            for (int i = 0; i < FuelSensors.Count; i++)
            {
                FuelSensors[i].SensorFuelLevel = pollData.OmnicomFuelSensorsData[i].FuelLevel;
                FuelSensors[i].Temperature = pollData.OmnicomFuelSensorsData[i].Temperature;
            }
        }

        /// <summary>
        /// Метод обрабатывает сообщение Messenger.
        /// Метод запускается когда готова прочитанная конфигурация (после открытия файла)
        /// </summary>
        private void OnConfigurationLoading(IConfiguration configuration)
        {
            // Addresses are reset first, so sensors left untouched by the steps below do not keep
            // values from a previously loaded file.
            for (byte i = 0; i < FuelSensors.Count; i++)
            {
                FuelSensors[i].Address = 0;
            }

            // Runs for every type so the warning is refreshed even when this instance does not
            // load addresses.
            LoadDeviceFuelSensorType(configuration);

            // Only the Omnicom instance reads addresses from the configuration.
            if (SettingsFuelSensorType == FuelSensorType.Omnicom)
            {
                LoadOmnicomFuelSensorSettings(configuration);
            }
        }

        /// <summary>
        /// Метод обрабатывает сообщение Messenger.
        /// Метод запускается когда нужно получить текущие параметры (перед сохранением файла)
        /// </summary>
        private void OnConfigurationSaving(IConfiguration configuration)
        {
            // Mirrors loading: only the Omnicom instance writes addresses into the configuration.
            if (SettingsFuelSensorType == FuelSensorType.Omnicom)
            {
                SaveOmnicomFuelSensorSettings(configuration);
            }
        }

        /// <summary>
        /// Метод обрабатывает сообщение Messenger.
        /// Метод запускается когда готовы данные загрузки.
        /// </summary>
        private void OnUserApplicationSettingsLoading(IUserApplicationSettings userApplicationSettings)
        {
            // Stored as is; it is passed to the file dialogs as their initial path.
            _calibrationTablePath = userApplicationSettings.FuelSensorsCalibrationTablePath;
        }

        /// <summary>
        /// Метод обрабатывает сообщение Messenger.
        /// Метод запускается когда готовы данные сохранения.
        /// </summary>
        private void OnUserApplicationSettingsSaving(IUserApplicationSettings userApplicationSettings)
        {
            userApplicationSettings.FuelSensorsCalibrationTablePath = _calibrationTablePath;
        }

        /// <summary>
        /// Добавление значений в таблицу тарировки датчиков
        /// </summary>
        private void AddValues()
        {
            foreach (LLS_Common_SensorViewModel fuelSensor in FuelSensors)
            {

                // Sensors without calibration enabled get no new row.
                if (!fuelSensor.IsCalibrationEnabled)
                    continue;
                // Next row index is the last row's Index plus one, or 0 for an empty table; e.g. a
                // last row with Index 4 gives a new row with Index 5.
                int i = fuelSensor.CalibrationTable.LastOrDefault() == null ? 0 : fuelSensor.CalibrationTable.LastOrDefault().Index + 1;
                fuelSensor.AddCalibrationValue(i);
            }
        }

        /// <summary>
        /// Загрузить в таблицу данные из csv файла
        /// </summary>
        private void OpenCsvFile()
        {
            // A null dialog or an empty file name is treated as cancel and nothing is loaded.
            OpenFileDialog openFileDialog = _metroDialogManager.ShowOpenFileDialog(FuelSensorsCalibrationTableFileFilter,
                _calibrationTablePath);
            if (openFileDialog != null && !string.IsNullOrWhiteSpace(openFileDialog.FileName))
            {
                // One reader is shared by all sensors in order, so each sensor reads from where
                // the previous one stopped; the first sensor that returns false ends the loop and
                // later sensors are not loaded.
                using (var stream = new StreamReader(openFileDialog.FileName))
                {
                    foreach (LLS_Common_SensorViewModel e in FuelSensors)
                    {
                        if (!e.LoadCalibrationTableFromCsv(stream))
                            break;
                    }
                }
                // Refreshes the empty-selection flag after the tables have been loaded.
                CheckSelectedSensorsListIsEmpty();
            }
        }

        /// <summary>
        /// Сохранить файл
        /// </summary>
        private async void SaveToCsvFile()
        {
            // Same cancel rule as opening: null or blank file name means nothing is written.
            SaveFileDialog saveFileDialog = _metroDialogManager.ShowSaveFileDialog(FuelSensorsCalibrationTableFileFilter,
                _calibrationTablePath, FuelSensorsCalibrationTableDefaultFileName);

            if (saveFileDialog != null && !string.IsNullOrWhiteSpace(saveFileDialog.FileName))
            {
                MahApps.Metro.Controls.Dialogs.ProgressDialogController dialog =
                    await _metroDialogManager.ShowProgressDialogAsync(Resources.Sensor_LLS_Common_CalibrationTableSaving_DialogTitle,
                    Resources.Sensor_LLS_Common_CalibrationTableSaving_DialogMessage, false);
                // Shown without progress steps because sensors are written in one pass.
                dialog.SetIndeterminate();

                // The error is kept rather than rethrown so the progress dialog is closed before
                // the result message in both outcomes.
                Exception saveError = null;
                try
                {
                    // Overwrites any existing file and writes Windows-1251 text; the sensors are
                    // written in collection order into one file, the same order OpenCsvFile reads
                    // them back.
                    using (var stream = new StreamWriter(saveFileDialog.FileName, false, Encoding.GetEncoding("Windows-1251")))
                    {
                        foreach (LLS_Common_SensorViewModel sensor in FuelSensors)
                        {
                            sensor.SaveCalibrationTableToCsv(stream);
                        }
                    }
                }
                catch (IOException ex)
                {
                    saveError = ex;
                }
                catch (UnauthorizedAccessException ex)
                {
                    saveError = ex;
                }

                // Progress dialog closes before the result message, which shows either the success
                // text or the caught exception's message.
                await dialog.CloseSafeAsync();

                await _metroDialogManager.ShowMessageDialogAsync(Resources.Sensor_LLS_Common_CalibrationTableSaving_DialogTitle,
                    saveError == null ? Resources.Sensor_LLS_Common_CalibrationTableSavingSucess_DialogMessage : saveError.Message,
                    MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Проверка датчиков, добавлен ли в таблицу тарировки датчиков
        /// </summary>
        private void CheckSelectedSensorsListIsEmpty()
        {
            // All returns true on an empty collection, so after CleanUp the list counts as empty.
            IsSelectedSensorListEmpty = FuelSensors.All(fuelSensor => !fuelSensor.IsCalibrationEnabled);
        }


        /// <summary>
        /// Переключить датчики Omnicom в раздел «РАБОТА»
        /// </summary>
        private async void SwitchOnOmnicomFuelSensors()
        {
            // Broadcast with a null payload; only the token carries meaning for receivers.
            Messenger.Default.Send<object>(null, "OmnicomFuelSensorSwitchOn");
            // Marks the configuration as changed, then tells the user about the switch.
            _configurationService.NotifyConfigurationParameterChanged();
            await _metroDialogManager.ShowMessageDialogAsync
                (Resources.Sensor_LLS_Common_Dialog_Title, Resources.Sensor_LLS_Common_SwitchOmnicomSensors_Dialog_Message, MessageBoxButton.OK);
        }

        /// <summary>
        /// Загружает тип датчика уровня топлива, а также уведомляет об отсутствии настроенного датчика уровня топлива
        /// </summary>
        private void LoadDeviceFuelSensorType(IConfiguration configuration)
        {
            FuelSensorType deviceFuelSensorType;
            // Static helper of the RS-232 view model; a null result means the configuration has no
            // RS-232 list.
            List<IRs232_Settings> rs232SettingsList = Rs232_ConfigurationViewModel.GetRs232SettingsList(configuration);
            if (rs232SettingsList != null)
            {
                // Autotracker if any non-null RS-232 entry has sensor type LLS_Autotracker,
                // otherwise Omnicom; a missing list also counts as Omnicom.
                deviceFuelSensorType = rs232SettingsList.Any(rs232Settings => rs232Settings != null &&
                                                             rs232Settings.SensorType ==
                                                             AdmDevice_Rs232_SensorType.LLS_Autotracker)
                                           ? FuelSensorType.Autotracker
                                           : FuelSensorType.Omnicom;
            }
            else
            {
                deviceFuelSensorType = FuelSensorType.Omnicom;
            }

            // E.g. an RS-232 port set to LLS_Autotracker while this instance is Omnicom sets the
            // warning to true.
            NeedShowNotConfiguredSensorWarning = deviceFuelSensorType != SettingsFuelSensorType;
        }

        /// <summary>
        /// метод загрузки конфигурации датчиков уровня топлива Omnicom в модель представления.
        /// </summary>
        private void LoadOmnicomFuelSensorSettings(IConfiguration configuration)
        {
            // Without the FuelUnitedSensor feature, addresses come from the Omnicom byte list by
            // position; with it, from unified sensor settings matched by sensor index.
            if (!_featureMap.HasFeature(FeatureType.FuelUnitedSensor))
            {
                List<byte> addresses = GetLLSOmnicomAddresses(configuration);
                // No Omnicom section in the configuration: sensors keep the zero addresses set by
                // the caller.
                if (addresses == null)
                {
                    return;
                }
                // More addresses than sensors is an error; fewer are allowed and the remaining
                // sensors get defaults below.
                if (addresses.Count > FuelSensors.Count)
                {
                    throw new IndexOutOfRangeException("Количество датчиков топлива в конфигурации больше " +
                                                                "максимального количества датчиков, поддерживаемого системой.");
                }

                for (byte i = 0; i < FuelSensors.Count; i++)
                {
                    LLS_Common_SensorViewModel fuelSensorVm = FuelSensors[i];
                    // Reset before the branches assign the final address.
                    fuelSensorVm.Address = 0;

                    // With FuelSensorsDisablePoll, 255 marks an unused sensor; e.g. [5, 255] gives
                    // sensor 0 used at 5, sensor 1 unused at 1, sensor 2 unused at 2.
                    if (_featureMap.HasFeature(FeatureType.FuelSensorsDisablePoll))
                    {
                        if (i < addresses.Count)
                        {
                            fuelSensorVm.IsUsed = addresses[i] != 255;
                            fuelSensorVm.Address = fuelSensorVm.IsUsed ? addresses[i] : i;
                        }
                        else
                        {
                            fuelSensorVm.IsUsed = false;
                            fuelSensorVm.Address = i;
                        }
                    }
                    else
                    {
                        // Without that feature every sensor is used and missing entries fall back
                        // to the position; e.g. [5] gives addresses 5, 1, 2.
                        fuelSensorVm.IsUsed = true;
                        fuelSensorVm.Address = i < addresses.Count ? addresses[i] : i;
                    }
                }
            }
            else
            {
                // Null when the configuration, its sensor settings or the unified configuration is
                // missing; then nothing is loaded.
                List<IFuelUnitedSensorSettings> fuelUnitedSensorSettingsList =
                    GetFuelUnitedConfiguration(configuration)?.FuelUnitedSensors;

                if (fuelUnitedSensorSettingsList != null)
                {
                    for (byte i = 0; i < FuelSensors.Count; i++)
                    {
                        LLS_Common_SensorViewModel fuelSensorVm = FuelSensors[i];
                        // Matched by SensorIndex, not list position, so the settings list may be
                        // in any order or lack entries.
                        IFuelUnitedSensorSettings fuelUnitedSensorSettings =
                            fuelUnitedSensorSettingsList.Find(settings => settings.Index == fuelSensorVm.SensorIndex);
                        // A sensor with no matching settings entry is unused with address 0.
                        if (fuelUnitedSensorSettings == null)
                        {
                            fuelSensorVm.Address = 0;
                            fuelSensorVm.IsUsed = false;
                        }
                        else if (fuelUnitedSensorSettings.AddressType != AddressType.RS485)
                        {
                            fuelSensorVm.Address = 0;
                            fuelSensorVm.IsUsed = false;
                        }
                        else
                        {
                            fuelSensorVm.Address = fuelUnitedSensorSettings.Rs485Address;
                            fuelSensorVm.IsUsed = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// метод сохранения конфигурации датчиков уровня топлива Omnicom из модели представления.
        /// </summary>
        private void SaveOmnicomFuelSensorSettings(IConfiguration configuration)
        {
            if (!_featureMap.HasFeature(FeatureType.FuelUnitedSensor))
            {
                // Same null rule as loading: without an Omnicom section nothing is saved.
                List<byte> addresses = GetLLSOmnicomAddresses(configuration);
                if (addresses == null)
                {
                    return;
                }

                // The list from the configuration is cleared and refilled, so it ends with exactly
                // one entry per sensor.
                addresses.Clear();

                foreach (LLS_Common_SensorViewModel fuelSensorVm in FuelSensors)
                {
                    // Unused sensors are written as 255, the value loading treats as unused when
                    // FuelSensorsDisablePoll is present.
                    int address = fuelSensorVm.IsUsed ? fuelSensorVm.Address : 255;
                    addresses.Add((byte)address);
                }
            }
            else
            {
                List<IFuelUnitedSensorSettings> fuelUnitedSensorSettingsList =
                    GetFuelUnitedConfiguration(configuration)?.FuelUnitedSensors;

                if (fuelUnitedSensorSettingsList != null)
                {
                    // Driven by the configuration entries; an entry without a matching sensor view
                    // model is treated as unused.
                    foreach (IFuelUnitedSensorSettings currentFuelSensorSettings in fuelUnitedSensorSettingsList)
                    {
                        LLS_Common_SensorViewModel fuelSensorVm =
                            FuelSensors.FirstOrDefault(vm => vm.SensorIndex == currentFuelSensorSettings.Index);

                        bool isUnused = fuelSensorVm == null || !fuelSensorVm.IsUsed;

                        // For RS-485 entries, unused clears the address and used writes the sensor
                        // address as text.
                        if (currentFuelSensorSettings.AddressType == AddressType.RS485)
                        {
                            if (isUnused)
                            {
                                currentFuelSensorSettings.ClearAddress();
                            }
                            else
                            {
                                currentFuelSensorSettings.SetAddress(AddressType.RS485,
                                    fuelSensorVm.Address.ToString());
                            }
                        }
                        else if (!isUnused)
                        {
                            currentFuelSensorSettings.SetAddress(AddressType.RS485,
                                fuelSensorVm.Address.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// метод получения списка адресов датчиков уровня топлива из конфигурации
        /// </summary>
        private List<byte> GetLLSOmnicomAddresses(IConfiguration configuration)
        {
            // Null at any level of the chain returns null, which both callers treat as nothing to
            // load or save.
            var sensors = configuration.SensorSettings;
            if (sensors == null)
                return null;

            var rs485 = sensors.Rs485_Settings;
            if (rs485 == null)
                return null;

            var llsOmnicom = rs485.LLS_Omnicom_Settings;
            return llsOmnicom == null ? null : llsOmnicom.FuelSensorsAdresses;
        }

        private IFuelUnitedConfiguration GetFuelUnitedConfiguration(IConfiguration configuration)
        {
            // Null-conditional chain: a null configuration or sensor settings returns null instead
            // of throwing.
            return (configuration?.SensorSettings)?.FuelUnitedConfiguration;
        }

        #endregion
    }
}
