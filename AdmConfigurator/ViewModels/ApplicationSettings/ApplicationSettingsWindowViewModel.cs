/*
 * Holds the application-wide user settings, loads them from and writes them into a shared settings
 * object, and broadcasts changes over the MVVM Light default messenger. The constructor sets
 * defaults and subscribes to three tokens: device readiness, settings loading and settings saving.
 * The loading handler pushes stored values through the property setters, so their change messages
 * go out too, and the saving handler copies current values back. Language is kept as an enum and
 * converted to and from culture strings such as "en-US". Choosing a language other than the stored
 * one sets NeedToRestart, and a command restarts the process.
 */
using System;
using System.Diagnostics;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using System.Windows.Input;
using AdmConfigurator.Models.Application;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.Models.Language;
using AdmConfigurator.MVVM;
using AdmConfigurator.MVVM.Dialogs;
using Peldevio.Localization.Properties;

namespace AdmConfigurator.ViewModels.ApplicationSettings
{
    /// <summary>
    /// ViewModel окна настроек программы
    /// </summary>
    internal class ApplicationSettingsWindowViewModel : ViewModelBase
    {
        /// <summary>
        /// Poll interval in seconds used until loaded settings replace it.
        /// </summary>
        private const int RemoteDeviceAutoPollIntervalDefaultSec = 30;
        
        /// <summary>
        /// Выбранный язык интерфейса
        /// </summary>
        private SupportedLanguage _selectedLanguage;

        /// <summary>
        /// True while the selected language differs from the language read from user settings;
        /// recomputed by the SelectedLanguage setter.
        /// </summary>
        private bool _needToRestart;

        /// <summary>
        /// Доступно открытие ченжлога прошивки
        /// </summary>
        private bool _canOpenFirmwareChangeLog;

        /// <summary>
        /// Доступно открытие ченжлога конфигуратора
        /// </summary>
        private bool _canOpenConfiguratorChangeLog;

        /// <summary>
        /// Включен ли режим диагностики
        /// </summary>
        private bool _isDiagnosticModeEnabled;

        /// <summary>
        /// Включен ли таймер GSM-сигнала
        /// </summary>
        private bool _isGsmSignalPollEnabled;
        
        /// <summary>
        /// Доступна ли настройка таймера GSM-сигнала
        /// </summary>
        private bool _canConfigureGsmSignalPoll;

        /// <summary>
        /// Включены ли анимации
        /// </summary>
        private bool _isAnimationEnabled;

        /// <summary>
        /// Вкладка, которая изначально выбрана по запуске программы
        /// </summary>
        private bool _isCommandTabSelectedAtStartup;

        /// <summary>
        /// Доступно открытие информационного окна приложения
        /// </summary>
        private bool _canOpenApplicationInformationWindow;

        /// <summary>
        /// Включен ли режим работы удалённой конфигурации
        /// </summary>
        private bool _isRemoteConfigurationActive;

        /// <summary>
        /// Включен ли опрос состояния удаленного устройства
        /// </summary>
        private bool _isRemoteDeviceAutoPollEnabled;

        /// <summary>
        /// Интервал опроса состояния устройства
        /// </summary>
        private uint _remoteDeviceAutoPollIntervalSec;
        
        /// <summary>
        /// Команда перезагрузки приложения
        /// </summary>
        private ICommand _restartApplicationCommand;

        /// <summary>
        /// Команда открытия информационного окна приложения
        /// </summary>
        private ICommand _openApplicationInformationWindowCommand;

        /// <summary>
        /// Сохраненный язык интерфейса
        /// </summary>
        private SupportedLanguage _userSettingsLanguage;

        /// <summary>
        /// Служба диалоговых окон
        /// </summary>
        private readonly IDialogService _dialogService;
        
        /// <summary>
        /// Сервис управления устройством
        /// </summary>
        private readonly IDeviceService _deviceService;

        /// <summary>
        /// Карта возможностей устройства
        /// </summary>
        private readonly IFeatureMap _featureMap;
        
        /// <summary>
        /// The constructor stores its dependencies before registering for messages, because the
        /// device-ready handler registered below reads both the device service and the feature map.
        /// </summary>
        public ApplicationSettingsWindowViewModel(IDialogService dialogService, IDeviceService deviceService)
        {
            _dialogService = dialogService;
            _deviceService = deviceService;

            // The feature map is fetched once here and kept; every later feature check queries
            // this same instance.
            _featureMap = deviceService.GetFeatureMap();

            NeedToRestart = false;
            // _userSettingsLanguage still holds its default here, so this setter recomputes
            // NeedToRestart against that default, not against any stored setting.
            SelectedLanguage = SupportedLanguage.Russian;

            // The backing field is already false, so the equality guard makes this a no-op and no
            // DiagnosticModeStateChanged message is sent.
            IsDiagnosticModeEnabled = false;
            // This setter and the interval setter below have no equality guard, so each of these
            // assignments broadcasts its value to receivers already registered, even though
            // nothing changed.
            IsRemoteDeviceAutoPollEnabled = false;
            RemoteDeviceAutoPollIntervalSec = RemoteDeviceAutoPollIntervalDefaultSec;
            
            IsRemoteConfigurationActive = false;

            CanOpenConfiguratorChangeLog = true;
            CanOpenFirmwareChangeLog = true;
            
            CanOpenApplicationInformationWindow = true;

            // Registered with a string token, so only messages sent with exactly this token reach
            // the handler; the message payload is ignored.
            Messenger.Default.Register<object>(this, "DeviceIsPreparedForWork", o => { OnDeviceIsPreparedForWork(); });
            // The true argument is MVVM Light's receiveDerivedMessagesToo flag, so messages whose
            // type derives from IUserApplicationSettings are delivered here as well.
            Messenger.Default.Register<IUserApplicationSettings>(this, "UserApplicationSettingsLoading", true, OnUserSettingsLoading);
            Messenger.Default.Register<IUserApplicationSettings>(this, "UserApplicationSettingsSaving", true, OnUserSettingsSaving);
        }

        /// <summary>
        /// Выбранный язык интерфейса
        /// </summary>
        public SupportedLanguage SelectedLanguage
        {
            get { return _selectedLanguage; }
            set
            {
                if (value == _selectedLanguage) return;
                _selectedLanguage = value;
                // Recomputed before PropertyChanged for the language is raised, so a handler
                // reacting to SelectedLanguage already sees the new restart flag. Example: stored
                // Russian, user picks English, NeedToRestart becomes true; picking Russian again
                // sets it back to false.
                NeedToRestart = _selectedLanguage != _userSettingsLanguage;
                RaisePropertyChanged("SelectedLanguage");
            }
        }

        /// <summary>
        /// Необходимость перезагрузки
        /// </summary>
        public bool NeedToRestart
        {
            get { return _needToRestart; }
            set
            {
                if (value == _needToRestart) return;
                _needToRestart = value;
                RaisePropertyChanged("NeedToRestart");
            }
        }

        /// <summary>
        /// Доступно открытие ченжлога прошивки
        /// </summary>
        public bool CanOpenFirmwareChangeLog
        {
            get { return _canOpenFirmwareChangeLog; }
            set
            {
                if (value == _canOpenFirmwareChangeLog) return;
                _canOpenFirmwareChangeLog = value;
                RaisePropertyChanged("CanOpenFirmwareChangeLog");
            }
        }

        /// <summary>
        /// Доступно открытие ченжлога конфигуратора
        /// </summary>
        public bool CanOpenConfiguratorChangeLog
        {
            get { return _canOpenConfiguratorChangeLog; }
            set
            {
                if (value == _canOpenConfiguratorChangeLog) return;
                _canOpenConfiguratorChangeLog = value;
                RaisePropertyChanged("CanOpenConfiguratorChangeLog");
            }
        }

        /// <summary>
        /// Включен ли режим диагностики
        /// </summary>
        public bool IsDiagnosticModeEnabled
        {
            get { return _isDiagnosticModeEnabled; }
            set
            {
                if (value == _isDiagnosticModeEnabled) return;
                _isDiagnosticModeEnabled = value;
                RaisePropertyChanged("IsDiagnosticModeEnabled");
                // Sent only when the value actually changes, because of the guard above.
                Messenger.Default.Send(_isDiagnosticModeEnabled, "DiagnosticModeStateChanged");
            }
        }

        /// <summary>
        /// Включен ли таймер измерения GSM-сигнала
        /// </summary>
        public bool IsGsmSignalPollEnabled
        {
            get { return _isGsmSignalPollEnabled; }
            set
            {
                // No equality guard: every assignment, including one with the current value,
                // raises PropertyChanged and sends GsmSignalPollSettingChanged.
                _isGsmSignalPollEnabled = value;
                RaisePropertyChanged("IsGsmSignalPollEnabled");
                Messenger.Default.Send(_isGsmSignalPollEnabled, "GsmSignalPollSettingChanged");
            }
        }
        
        /// <summary>
        /// Доступна ли настройка таймера GSM-сигнала
        /// </summary>
        public bool CanConfigureGsmSignalPoll
        {
            get { return _canConfigureGsmSignalPoll; }
            set
            {
                if (value == _canConfigureGsmSignalPoll) return;
                _canConfigureGsmSignalPoll = value;
                RaisePropertyChanged("CanConfigureGsmSignalPoll");
            }
        }

        /// <summary>
        /// Включены ли анимации
        /// </summary>
        public bool IsAnimationEnabled
        {
            get { return _isAnimationEnabled; }
            set
            {
                if (value == _isAnimationEnabled) return;
                _isAnimationEnabled = value;
                RaisePropertyChanged("IsAnimationEnabled");
                Messenger.Default.Send(_isAnimationEnabled, "AnimationSettingChanged");
            }
        }

        /// <summary>
        /// Вкладка настройки команд выбрана по запуску программы
        /// </summary>
        public bool IsCommandTabSelectedAtStartup
        {
            get { return _isCommandTabSelectedAtStartup; }
            set
            {
                if (value == _isCommandTabSelectedAtStartup) return;
                _isCommandTabSelectedAtStartup = value;
                RaisePropertyChanged("IsCommandTabSelectedAtStartup");
            }
        }
        
        /// <summary>
        /// Доступно открытие информационного окна приложения
        /// </summary>
        public bool CanOpenApplicationInformationWindow
        {
            get { return _canOpenApplicationInformationWindow; }
            set
            {
                if (value == _canOpenApplicationInformationWindow) return;
                _canOpenApplicationInformationWindow = value;
                RaisePropertyChanged("CanOpenApplicationInformationWindow");
            }
        }
        
        /// <summary>
        /// Включен ли режим работы удалённой конфигурации
        /// </summary>
        public bool IsRemoteConfigurationActive
        {
            get { return _isRemoteConfigurationActive; }
            set
            {
                if (value == _isRemoteConfigurationActive) return;
                _isRemoteConfigurationActive = value;
                RaisePropertyChanged("IsRemoteConfigurationActive");
            }
        }
        
        /// <summary>
        /// Включен ли опрос состояния удалённого устройства
        /// </summary>
        public bool IsRemoteDeviceAutoPollEnabled
        {
            get { return _isRemoteDeviceAutoPollEnabled; }
            set
            {
                // Like the GSM setting, this has no guard, so every assignment re-sends the state
                // to receivers.
                _isRemoteDeviceAutoPollEnabled = value;
                RaisePropertyChanged("IsRemoteDeviceAutoPollEnabled");
                Messenger.Default.Send(_isRemoteDeviceAutoPollEnabled, "RemoteDeviceAutoPollEnabledSettingChanged");
            }
        }

        /// <summary>
        /// Интервал опроса состояния удалённого устройства
        /// </summary>
        public uint RemoteDeviceAutoPollIntervalSec
        {
            get { return _remoteDeviceAutoPollIntervalSec; }
            set
            {
                // Any uint is stored as given and broadcast on every assignment, with no range
                // check here.
                _remoteDeviceAutoPollIntervalSec = value;
                RaisePropertyChanged("RemoteDeviceAutoPollIntervalSec");
                Messenger.Default.Send(_remoteDeviceAutoPollIntervalSec, "RemoteDeviceAutoPollIntervalSettingsChanged");
            }
        }
        
        /// <summary>
        /// Команда перезагрузки приложения
        /// </summary>
        public ICommand RestartApplicationCommand
        {
            get
            {
                // Created once on first read and then reused for the lifetime of the view model.
                return _restartApplicationCommand ?? (_restartApplicationCommand = new RelayCommand(o =>
                {
                    RestartApplication();
                }));
            }
        }
        
        /// <summary>
        /// Команда открытия информационного окна приложения
        /// </summary>
        public ICommand OpenApplicationInformationWindowCommand
        {
            get
            {
                // Created once on first read and then reused, like the restart command.
                return _openApplicationInformationWindowCommand ?? (_openApplicationInformationWindowCommand = new RelayCommand(o =>
                {
                    OpenApplicationInformationWindow();
                }));
            }
        }

        /// <summary>
        /// Выполняет необходимые действия при готовности устройства к работе
        /// </summary>
        private void OnDeviceIsPreparedForWork()
        {
            // Read from the device service each time the device reports ready, so the flag follows
            // the current connection mode.
            IsRemoteConfigurationActive = _deviceService.IsRemoteConfiguration;
            
            // Either of the two GSM features is enough to allow configuring the poll.
            CanConfigureGsmSignalPoll = _featureMap.HasFeature(FeatureType.GsmSignalLevelUpdate) || 
                                        _featureMap.HasFeature(FeatureType.GsmStateMonitoring);

            // Re-sends the current poll setting so receivers can act on it now that the device is
            // ready; when neither feature is present, nothing is sent.
            if (CanConfigureGsmSignalPoll)
            {
                Messenger.Default.Send(IsGsmSignalPollEnabled, "GsmSignalPollSettingChanged");
            }
        }

        /// <summary>
        /// Выполняет необходимые действия при загрузке настроек программы
        /// </summary>
        private void OnUserSettingsLoading(IUserApplicationSettings userApplicationSettings)
        {
            // The culture is converted before any property is touched, so a null or unsupported
            // culture string throws before any setting is applied.
            _userSettingsLanguage = ConvertCultureStringToEnum(userApplicationSettings.SelectedCultureString);
            // The stored language is saved before the selection is set, so the setter compares
            // equal values and NeedToRestart becomes false. If the selection already equals the
            // loaded value, the setter returns early and NeedToRestart keeps whatever value it
            // had.
            SelectedLanguage = _userSettingsLanguage;

            IsDiagnosticModeEnabled = userApplicationSettings.IsDiagnosticModeEnabled;
            IsGsmSignalPollEnabled = userApplicationSettings.IsGsmSignalPollEnabled;
            
            // A null stored value leaves IsAnimationEnabled unchanged; the saving handler writes a
            // plain bool back, so after the next save the stored value is no longer null.
            if (userApplicationSettings.IsAnimationEnabled != null)
            {
                IsAnimationEnabled = userApplicationSettings.IsAnimationEnabled.Value;
            }

            IsCommandTabSelectedAtStartup = userApplicationSettings.IsCommandTabSelectedAtStartup;
            IsRemoteDeviceAutoPollEnabled = userApplicationSettings.IsRemoteDeviceAutoPollEnabled;
            RemoteDeviceAutoPollIntervalSec = userApplicationSettings.RemoteDeviceAutoPollIntervalSec;
        }

        /// <summary>
        /// Выполняет необходимые действия перед сохранением настроек программы
        /// </summary>
        private void OnUserSettingsSaving(IUserApplicationSettings userApplicationSettings)
        {
            // Writes a culture string that ConvertCultureStringToEnum accepts, so the value
            // round-trips on the next load.
            userApplicationSettings.SelectedCultureString = ConvertEnumToCultureString(_selectedLanguage);
            userApplicationSettings.IsDiagnosticModeEnabled = IsDiagnosticModeEnabled;
            userApplicationSettings.IsGsmSignalPollEnabled = IsGsmSignalPollEnabled;
            userApplicationSettings.IsAnimationEnabled = IsAnimationEnabled;
            userApplicationSettings.IsCommandTabSelectedAtStartup = IsCommandTabSelectedAtStartup;
            userApplicationSettings.IsRemoteDeviceAutoPollEnabled = IsRemoteDeviceAutoPollEnabled;
            userApplicationSettings.RemoteDeviceAutoPollIntervalSec = RemoteDeviceAutoPollIntervalSec;
        }

        /// <summary>
        /// Осуществляет перезагрузку программы
        /// </summary>
        private void RestartApplication()
        {
            // Запускаем приложение повторно
            Process.Start(Environment.ProcessPath);
            // Закрываем уже запущенное приложение
            System.Windows.Application.Current.Shutdown();
        }

        /// <summary>
        /// Выполняет конвертацию кода культуры в перечислитель языков
        /// </summary>
        private SupportedLanguage ConvertCultureStringToEnum(string cultureString)
        {
            // Null is rejected before trimming, with the parameter name in the exception.
            if (cultureString == null) throw new ArgumentNullException("cultureString");

            // Удаляем пробелы в начале и в конце строки
            cultureString = cultureString.Trim();

            // Matching is exact and case-sensitive after trimming: " en-US " maps to English, but
            // "en-us" or "en" throw NotSupportedException.
            switch (cultureString)
            {
                case "ru-RU":
                    return SupportedLanguage.Russian;

                case "en-US":
                    return SupportedLanguage.English;

                case "es-ES":
                    return SupportedLanguage.Spanish;

                // Any other culture string throws rather than falling back to a default language.
                default:
                    throw new NotSupportedException($"Язык не поддерживается: {cultureString}");
            }
        }

        /// <summary>
        /// Выполняет конвертацию перечислителя языка в код культуры
        /// </summary>
        private string ConvertEnumToCultureString(SupportedLanguage language)
        {
            // Inverse of ConvertCultureStringToEnum for the three supported languages; any other
            // enum value throws.
            switch (language)
            {
                case SupportedLanguage.Russian:
                    return "ru-RU";

                case SupportedLanguage.English:
                    return "en-US";

                case SupportedLanguage.Spanish:
                    return "es-ES";

                default:
                    throw new NotSupportedException($"Язык не поддерживается: {language}");
            }
        }
        
        /// <summary>
        /// Открывает информационное окно приложения
        /// </summary>
        private async void OpenApplicationInformationWindow()
        {
            try
            {
                // Cleared while the window is shown; awaiting the dialog service keeps it false
                // until the returned task completes.
                CanOpenApplicationInformationWindow = false;

                await _dialogService.ShowApplicationInformationWindowAsync();
            }
            finally
            {
                // Restored in finally, so it returns to true even if showing the window throws;
                // that exception is not handled in this method.
                CanOpenApplicationInformationWindow = true;
            }
        }
    }
}
