/*
 * Represents one analog input: whether the device has it and whether it is in use, its live
 * voltage and derived discrete state, its averaging interval, and a false and a true voltage
 * range. Most updates arrive through messenger tokens. Poll results refresh the live values,
 * configuration loading copies the stored ranges in, and configuration saving writes them back;
 * loading and saving act only while the input is available. A range edit raises a broadcast that
 * makes the input recheck whether its two ranges overlap. A flag set by a load from file keeps
 * file values out of the thresholds that decide the discrete state; device identification and
 * saving clear that flag.
 */
using System;
using System.Linq;
using AdmConfigurator.Models.AnalogInputs;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.IoSettings;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Device.Commands.Poll;
using AdmConfigurator.Models.Device.Features;
using GalaSoft.MvvmLight.Messaging;

namespace AdmConfigurator.ViewModels.IO.AnalogInputs
{
    /// <summary>
    ///     Модель представления данных настройки аналогового входа.
    /// </summary>
    internal class AnalogInputSettingsViewModel : ViewModelBase
    {
        #region Свойства

        private int _index;

        /// <summary>
        /// Position of the input, assigned by the constructor. It selects the entry in the polled
        /// states array and the stored settings whose Index matches.
        /// </summary>
        public int Index
        {
            get
            {
                return _index;
            }

            set
            {
                if (value == _index)
                {
                    return;
                }

                _index = value;
                RaisePropertyChanged("Index");
            }
        }

        private bool _isAvailable;

        /// <summary>
        /// Set per device by the parent view model. While false, configuration loading and saving
        /// skip this input.
        /// </summary>
        public bool IsAvailable
        {
            get
            {
                return _isAvailable;
            }

            set
            {
                if (value == _isAvailable)
                {
                    return;
                }

                _isAvailable = value;
                RaisePropertyChanged("IsAvailable");
            }
        }

        private bool _isUsed;

        /// <summary>
        ///     Признак использования аналогового входа.
        /// </summary>
        [NotifyConfigurationChanged]
        public bool IsUsed
        {
            get
            {
                return _isUsed;
            }

            set
            {
                if (value == _isUsed)
                {
                    return;
                }

                _isUsed = value;
                RaisePropertyChanged("IsUsed");

                // Switching use on fills both ranges with the default presets of the range
                // configuration, and switching it off zeroes them. This runs on every real change,
                // including one made by configuration loading.
                SetPreset(_isUsed);
            }
        }

        private uint _voltageValue;

        /// <summary>
        ///     Текущее напряжение на аналоговом входе.
        /// </summary>
        public uint VoltageValue
        {
            get
            {
                return _voltageValue;
            }

            set
            {
                if (_voltageValue == value)
                {
                    return;
                }

                _voltageValue = value;
                RaisePropertyChanged("VoltageValue");
            }
        }

        private bool _discreteValue;

        /// <summary>
        ///     Дискретное значение показывающее в настоящий момент времени находимся входим в диапазон истиного значения или нет.
        /// </summary>
        public bool DiscreteValue
        {
            get
            {
                return _discreteValue;
            }

            set
            {
                if (_discreteValue == value)
                {
                    return;
                }

                _discreteValue = value;
                RaisePropertyChanged("DiscreteValue");
            }
        }

        private DiscreteRangeViewModel _falseVoltageRangeViewModel;

        /// <summary>
        ///     Нижняя и верхняя граница ложного диапазона конфигурации напряжения аналогового входа для пользовательского интерфейса.
        /// </summary>
        public DiscreteRangeViewModel FalseVoltageRangeViewModel
        {
            get
            {
                return _falseVoltageRangeViewModel;
            }

            set
            {
                if (Equals(value, _falseVoltageRangeViewModel))
                {
                    return;
                }

                _falseVoltageRangeViewModel = value;
                RaisePropertyChanged("FalseVoltageRangeViewModel");
            }
        }

        private DiscreteRangeViewModel _trueVoltageRangeViewModel;

        /// <summary>
        ///     Нижняя и верхняя граница истинного диапазона конфигурации напряжения аналогового входа для пользовательского интерфейса.
        /// </summary>
        public DiscreteRangeViewModel TrueVoltageRangeViewModel
        {
            get
            {
                return _trueVoltageRangeViewModel;
            }

            set
            {
                if (Equals(value, _trueVoltageRangeViewModel))
                {
                    return;
                }

                _trueVoltageRangeViewModel = value;
                RaisePropertyChanged("TrueVoltageRangeViewModel");
            }
        }

        private int _averagingIntervalMilliseconds;
        /// <summary>
        ///     Интервал усреднения сигнала аналогового входа, миллисекунды.
        /// </summary>
        [NotifyConfigurationChanged]
        public int AveragingIntervalMilliseconds
        {
            get
            {
                return _averagingIntervalMilliseconds;
            }

            set
            {
                if (value == _averagingIntervalMilliseconds)
                {
                    return;
                }

                _averagingIntervalMilliseconds = value;
                RaisePropertyChanged("AveragingIntervalMilliseconds");
            }
        }

        private bool _showIntersectionWarning;
        /// <summary>
        ///     Признак необходимости отображения предупреждения о пересечении диапазонов.
        /// </summary>
        public bool ShowIntersectionWarning
        {
            get
            {
                return _showIntersectionWarning;
            }

            set
            {
                if (value == _showIntersectionWarning)
                {
                    return;
                }

                _showIntersectionWarning = value;
                RaisePropertyChanged("ShowIntersectionWarning");
            }
        }

        #endregion

        #region Управление состоянием

        /// <summary>
        /// Конфигурация диапозонов напряжения для измерения.
        /// </summary>
        private IAnalogInputConfiguration _inputConfiguration;

        private readonly IFeatureMap _featureMap;

        /// <summary>
        /// Значение минимального порога напряжения истиного дискретного значения аналогового входа в соответствующии с конфигурацией устройства.
        /// </summary>
        private int _trueMinVoltageFromCurrentDeviceConfig;

        /// <summary>
        /// Значение максимального порога напряжения истиного дискретного значения аналогового входа в соответствующии с конфигурацией устройства.
        /// </summary>
        private int _trueMaxVoltageFromCurrentDeviceConfig;

        /// <summary>
        /// Создает экземпляр <see cref="AnalogInputSettingsViewModel"/>.
        /// </summary>
        public AnalogInputSettingsViewModel(int index, IConfigurationService configurationService, IFeatureMap featureMap)
            : base(configurationService)
        {
            Index = index;
            _featureMap = featureMap;

            // Inputs start unavailable, so nothing is loaded or saved for them until device
            // identification marks them available.
            IsAvailable = false;
            ShowIntersectionWarning = false;

            // Показания
            DiscreteValue = false;
            VoltageValue = 0;
            AveragingIntervalMilliseconds = 0;

            // The first argument records which discrete state each range stands for.
            FalseVoltageRangeViewModel = new DiscreteRangeViewModel(false, configurationService);
            TrueVoltageRangeViewModel = new DiscreteRangeViewModel(true, configurationService);

            // Device identification only clears the load-from-file flag. This registration does
            // not take derived message types.
            Messenger.Default.Register<DeviceIdentificationData>(this, "DeviceIdentificationUpdated", o => OnDeviceIdentificationUpdated());
            Messenger.Default.Register<IPollData>(this, "DevicePolled", true, OnDevicePolled);

            Messenger.Default.Register<IConfiguration>(this, "ConfigurationLoading", true, OnConfigurationLoading);
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationSaving", true, OnConfigurationSaving);

            // The configuration payload is ignored; only the arrival of this message matters.
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationLoadingFromFile", true, o => OnConfigurationLoadingFromFile());
            
            // Every range sends on this shared token, so this also runs when another input's
            // ranges change. The check itself reads only this input's ranges.
            Messenger.Default.Register<object>(this, "VoltageRangeChanged", o => OnVoltageRangeChanged());
        }

        /// <summary>
        /// Устанавливает конфигурация диапозонов напряжения для измерения.
        /// </summary>
        /// <param name="inputConfiguration">Конфигурация диапозонов напряжения для измерения.</param>
        public void SetRangeConfiguration(IAnalogInputConfiguration inputConfiguration)
        {
            // Both ranges get the same allowed limits. The configuration is also kept for
            // SetPreset, so it has to be set before IsUsed becomes true.
            _inputConfiguration = inputConfiguration;

            FalseVoltageRangeViewModel.MinValue = _inputConfiguration.Minimum;
            FalseVoltageRangeViewModel.MaxValue = _inputConfiguration.Maximum;

            TrueVoltageRangeViewModel.MinValue = _inputConfiguration.Minimum;
            TrueVoltageRangeViewModel.MaxValue = _inputConfiguration.Maximum;
        }

        /// <summary>
        /// Сохраняет признак того, что конфигурация была загружена из файла.
        /// </summary>
        private bool _isConfigurationLoadingFromFile;

        /// <summary>
        /// Действия выполняемы после определения версии устройства.
        /// </summary>
        private void OnDeviceIdentificationUpdated()
        {
            // Once the device is identified, later configuration loads update the discrete-state
            // thresholds again.
            _isConfigurationLoadingFromFile = false;
        }

        #region Показания аналоговых сигналов

        private void OnDevicePolled(IPollData pollData)
        {
            if (pollData == null)
            {
                return;
            }

            InputState[] pollDataInputStates = pollData.AnalogInputStates;
            // A missing array, or an array too short for this Index, leaves the live values
            // unchanged.
            if (pollDataInputStates != null && Index < pollDataInputStates.Length)
            {
                InputState inputState = pollDataInputStates[Index];

                VoltageValue = inputState.Voltage;
                // When the device reports the discrete state, its alarm flag is used directly.
                // Otherwise the state is computed from the voltage and the stored true thresholds.
                if (_featureMap.HasFeature(FeatureType.DiscreteInputStatePolling))
                {
                    DiscreteValue = inputState.IsAlarm;
                    return;
                }

                UpdateDiscreteValueUsingThreshold();
            }
        }

        #endregion

        #region Конфигурация

        /// <summary>
        /// Действия выполняемые после загрузки конфигурации.
        /// </summary>
        /// <param name="configuration">Загруженная конфигурация.</param>
        private void OnConfigurationLoading(IConfiguration configuration)
        {
            // Unavailable inputs keep their current values.
            if (!IsAvailable)
            {
                return;
            }

            IAnalogInputSettings settings = GetAnalogInputSettings(configuration);
            if (settings == null)
            {
                return;
            }

            // IsUsed is set before the ranges because its setter applies presets. The stored
            // bounds assigned next overwrite those presets.
            IsUsed = CheckIsInputUsed(settings.FalseMaxVoltage, settings.TrueMaxVoltage);
            AveragingIntervalMilliseconds = settings.AveragingFilterTime;

            // Each bound that actually changes broadcasts a range change, so the overlap warning
            // is recomputed during these four assignments.
            FalseVoltageRangeViewModel.LowerValue = settings.FalseMinVoltage;
            FalseVoltageRangeViewModel.UpperValue = settings.FalseMaxVoltage;
            TrueVoltageRangeViewModel.LowerValue = settings.TrueMinVoltage;
            TrueVoltageRangeViewModel.UpperValue = settings.TrueMaxVoltage;

            // Thresholds for the discrete state are taken only from loads not marked as coming
            // from a file. A configuration loaded from file leaves the thresholds of the previous
            // load in place.
            if (!_isConfigurationLoadingFromFile)
            {
                _trueMinVoltageFromCurrentDeviceConfig = settings.TrueMinVoltage;
                _trueMaxVoltageFromCurrentDeviceConfig = settings.TrueMaxVoltage;
            }
        }

        /// <summary>
        /// действия выполняемые перед сохранением конфигурации.
        /// </summary>
        /// <param name="configuration">Сохраняемая конфигурация.</param>
        private void OnConfigurationSaving(IConfiguration configuration)
        {
            // после загрузки последующих конфигураций считаем что конфигурация загружена с устройства и получен тип
            _isConfigurationLoadingFromFile = false;

            // The flag above is cleared even for unavailable inputs because the reset comes before
            // this check.
            if (!IsAvailable)
            {
                return;
            }

            IAnalogInputSettings settings = GetAnalogInputSettings(configuration);
            if (settings == null)
            {
                return;
            }

            settings.AveragingFilterTime = AveragingIntervalMilliseconds;
            // Bounds are doubles in the view and are converted with Convert.ToInt32. It rounds to
            // the nearest integer with halves going to the even neighbour, so 2500.5 becomes 2500
            // and 2501.5 becomes 2502.
            settings.FalseMinVoltage = Convert.ToInt32(FalseVoltageRangeViewModel.LowerValue);
            settings.FalseMaxVoltage = Convert.ToInt32(FalseVoltageRangeViewModel.UpperValue);
            settings.TrueMinVoltage = Convert.ToInt32(TrueVoltageRangeViewModel.LowerValue);
            settings.TrueMaxVoltage = Convert.ToInt32(TrueVoltageRangeViewModel.UpperValue);
        }

        private void OnConfigurationLoadingFromFile()
        {
            _isConfigurationLoadingFromFile = true;
        }

        #endregion

        /// <summary>
        /// Действия выполняемые после изменения границ аналоговых входов.
        /// </summary>
        private void OnVoltageRangeChanged()
        {
            // Two closed ranges overlap when each starts no later than the other ends. For
            // example, false 0..5000 and true 4000..10000 overlap because 4000 <= 5000 and 0 <=
            // 10000. An input that is not in use never shows the warning.
            ShowIntersectionWarning = IsUsed
                && TrueVoltageRangeViewModel.LowerValue <= FalseVoltageRangeViewModel.UpperValue
                && FalseVoltageRangeViewModel.LowerValue <= TrueVoltageRangeViewModel.UpperValue;
        }

        /// <summary>
        /// Возвращает настройки текущего аналогового входа.
        /// </summary>
        /// <param name="configuration">Текущая конфигурация.</param>
        /// <returns>Настройки текущего аналогового входа.</returns>
        private IAnalogInputSettings GetAnalogInputSettings(IConfiguration configuration)
        {
            if (configuration == null)
            {
                return null;
            }

            IIoSettings ioSettings = configuration.IoSettings;
            if (ioSettings == null)
            {
                return null;
            }

            var analogInputsSettings = ioSettings.AnalogInputs;
            // A missing or empty settings list yields null, and both callers then leave the input
            // untouched.
            if (analogInputsSettings == null || analogInputsSettings.Count == 0)
            {
                return null;
            }

            // Settings are matched by their Index property, not by list position. With no match
            // the result is null as well.
            return analogInputsSettings.FirstOrDefault(settings1 => settings1.Index == Index);
        }

        /// <summary>
        /// Проверяет был ли использован аналоговый вход при последней настройке.
        /// </summary>
        /// <param name="falseUpperValue">Верхняя граница ложного диапазона напряжения.</param>
        /// <param name="trueUpperValue">Верхняя граница истинного диапазона напряжения.</param>
        /// <returns>Признак того, что был ли использован аналоговый вход при последней настройке.</returns>
        private bool CheckIsInputUsed(double falseUpperValue, double trueUpperValue)
        {
            // An input counts as used only when both upper bounds are above zero. For example,
            // false upper 0 with true upper 3000 gives false.
            return falseUpperValue > double.Epsilon && trueUpperValue > double.Epsilon;
        }

        /// <summary>
        /// Устанавливает значения пресетов в соответствии с диапазонами по умолчанию текущей конфигурации.
        /// </summary>
        /// <param name="isUsed">Признак использования аналогового входа.</param>
        private void SetPreset(bool isUsed)
        {
            // Turning use off zeroes all four bounds. After a save, that is the state
            // CheckIsInputUsed reads as unused on the next load.
            if (!isUsed)
            {
                FalseVoltageRangeViewModel.LowerValue = 0d;
                FalseVoltageRangeViewModel.UpperValue = 0d;
                TrueVoltageRangeViewModel.LowerValue = 0d;
                TrueVoltageRangeViewModel.UpperValue = 0d;
                return;
            }

            FalseVoltageRangeViewModel.LowerValue = _inputConfiguration.FalseLowerDefaultValue;
            FalseVoltageRangeViewModel.UpperValue = _inputConfiguration.FalseUpperDefaultValue;
            TrueVoltageRangeViewModel.LowerValue = _inputConfiguration.TrueLowerDefaultValue;
            TrueVoltageRangeViewModel.UpperValue = _inputConfiguration.TrueUpperDefaultValue;
        }

        /// <summary>
        /// Обновляет состояние дискретного значения аналогового входы при помощи порогового значения.
        /// </summary>
        public void UpdateDiscreteValueUsingThreshold()
        {
            // Both thresholds at zero, their initial values and what a zeroed true range loads as,
            // leave the state false instead of matching a voltage of exactly 0.
            if (_trueMinVoltageFromCurrentDeviceConfig == 0 && _trueMaxVoltageFromCurrentDeviceConfig == 0)
            {
                DiscreteValue = false;
                return;
            }

            // The test is inclusive at both ends: with thresholds 3000..5000, a voltage of 5000
            // gives true and 5001 gives false.
            DiscreteValue = VoltageValue >= _trueMinVoltageFromCurrentDeviceConfig && VoltageValue <= _trueMaxVoltageFromCurrentDeviceConfig;
        }


        #endregion
    }
}
