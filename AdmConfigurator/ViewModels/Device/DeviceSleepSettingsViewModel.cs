using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.BeaconSettings;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device.Features;
using GalaSoft.MvvmLight.Messaging;

namespace AdmConfigurator.ViewModels.Device
{
    /// <summary>
    /// Модель представления настроек режима сна устройства.
    /// </summary>
    internal class DeviceSleepSettingsViewModel : ViewModelBase
    {
        #region public properties

        /// <summary>
        /// Время сна при удачной отправке пакетов, секунды.
        /// </summary>
        [NotifyConfigurationChanged]
        public uint SuccessSleepTimeSeconds
        {
            get { return _successSleepTimeSeconds; }
            set
            {
                // This setter and the ErrorSleepTimeSeconds one raise PropertyChanged on every
                // assignment, even when the value has not changed.
                _successSleepTimeSeconds = value;
                RaisePropertyChanged("SuccessSleepTimeSeconds");
            }
        }
        /// <summary>
        /// Время сна при неудачной отправке пакетов, секунды.
        /// </summary>
        [NotifyConfigurationChanged]
        public uint ErrorSleepTimeSeconds
        {
            get { return _errorSleepTimeSeconds; }
            set
            {
                _errorSleepTimeSeconds = value;
                RaisePropertyChanged("ErrorSleepTimeSeconds");
            }
        }

        /// <summary>
        /// Включен ли GSM-модуль в режиме сна.
        /// </summary>
        [NotifyConfigurationChanged]
        public bool IsGsmModuleEnabled
        {
            get { return _isGsmModuleEnabled; }
            set
            {
                if (_isGsmModuleEnabled == value)
                {
                    return;
                }

                _isGsmModuleEnabled = value;
                RaisePropertyChanged("IsGsmModuleEnabled");
            }
        }

        /// <summary>
        /// Выбранный режим работы GPS-модуля в режиме сна.
        /// </summary>
        [NotifyConfigurationChanged]
        public GpsModuleMode SelectedGpsModuleMode
        {
            get { return _selectedGpsModuleMode; }
            set
            {
                if (_selectedGpsModuleMode == value)
                {
                    return;
                }

                _selectedGpsModuleMode = value;
                RaisePropertyChanged("SelectedGpsModuleMode");
            }
        }

        #endregion

        #region constructor

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="configurationService">Сервис конфигурации.</param>
        /// <param name="featureMap">Функциональные особенности устройства.</param>
        public DeviceSleepSettingsViewModel(IConfigurationService configurationService, IFeatureMap featureMap)
            : base(configurationService)
        {
            _featureMap = featureMap;

            // Both handlers act only when BeaconSettings is present. When it is null, the view
            // keeps its previous values and nothing is written back.
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationLoading", true, OnConfigurationLoading);
            Messenger.Default.Register<IConfiguration>(this, "ConfigurationSaving", true, OnConfigurationSaving);
        }

        #endregion

        #region private methods

        /// <summary>
        /// Обработчик загрузки конфигурации.
        /// </summary>
        /// <param name="configuration">Конфигурация.</param>
        private void OnConfigurationLoading(IConfiguration configuration)
        {
            // A null configuration or null BeaconSettings leaves every property as it was.
            var settings = configuration != null ? configuration.BeaconSettings : null;
            if (settings != null)
            {
                SuccessSleepTimeSeconds = settings.SuccessSleepTime;
                ErrorSleepTimeSeconds = settings.ErrorSleepTime;

                // The GPS and GSM sleep settings are read and written only for the personal
                // tracker series. For other devices, the view and the configuration keep their own
                // values for these fields.
                if (_featureMap.HasFeature(FeatureType.PersonalTrackerSeries))
                {
                    SelectedGpsModuleMode = settings.GpsModuleModeInSleep;
                    IsGsmModuleEnabled = settings.GsmModuleEnabledInSleep;
                }
            }
        }

        /// <summary>
        /// Обработчик сохранения конфигурации.
        /// </summary>
        /// <param name="configuration">Конфигурация.</param>
        private void OnConfigurationSaving(IConfiguration configuration)
        {
            var settings = configuration.BeaconSettings;
            if (settings != null)
            {
                // Values are copied as whole seconds with no range check, so any uint, including
                // 0, goes into the configuration unchanged.
                settings.SuccessSleepTime = SuccessSleepTimeSeconds;
                settings.ErrorSleepTime = ErrorSleepTimeSeconds;

                if (_featureMap.HasFeature(FeatureType.PersonalTrackerSeries))
                {
                    settings.GpsModuleModeInSleep = SelectedGpsModuleMode;
                    settings.GsmModuleEnabledInSleep = IsGsmModuleEnabled;
                }
            }
        }

        #endregion

        #region private fields

        /// <summary>
        /// Время сна при удачной отправке пакетов, секунды.
        /// </summary>
        uint _successSleepTimeSeconds;

        /// <summary>
        /// Время сна при неудачной отправке пакетов, секунды.
        /// </summary>
        uint _errorSleepTimeSeconds;

        /// <summary>
        /// Включен ли GSM-модуль в режиме сна.
        /// </summary>
        bool _isGsmModuleEnabled;

        /// <summary>
        /// Выбранный режим работы GPS-модуля в режиме сна.
        /// </summary>
        GpsModuleMode _selectedGpsModuleMode;

        /// <summary>
        /// Функциональные особенности устройства.
        /// </summary>
        readonly IFeatureMap _featureMap;

        #endregion
    }
}
