namespace AdmConfigurator.ViewModels.Status
{
    using System;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;
    using GalaSoft.MvvmLight.Messaging;
    using global::Peldevio.Localization.Properties;
    using MahApps.Metro.Controls.Dialogs;
    using MVVM;
    using MVVM.Dialogs;
    using Models.Application;
    using Models.Application.Service;
    using Models.Authorization;
    using Models.Authorization.Service;
    using Models.Configuration.Service;
    using Models.Device;
    using Models.Device.Core;
    using Models.Device.Core.Adapter;
    using Peldevio.UI.Controls;
    using System.Windows.Threading;

    /// <summary>
    /// Вью-модель панели управления кнопками в статусной панели.
    /// </summary>
    internal class StatusButtonPanelViewModel : ViewModelBase
    {
       #region public \ internal 
        
        /// <summary>
        /// Возвращает или задает значение, определяющее доступна ли авторизация.
        /// </summary>
        public bool IsAuthorizationEnabled
        {
            get
            {
                return _isAuthorizationEnabled;
            }

            set
            {
                if (value == _isAuthorizationEnabled)
                {
                    return;
                }
                
                _isAuthorizationEnabled = value;
                RaisePropertyChanged(() => IsAuthorizationEnabled);
            }
        }

        /// <summary>
        /// Возвращает или задает значение, определяющее получен ли доступ к устройству.
        /// </summary>
        public bool IsAuthorized
        {
            get
            {
                return _isAuthorized;
            }

            set
            {
                if (value == _isAuthorized)
                {
                    return;
                }
                
                _isAuthorized = value;
                RaisePropertyChanged(() => IsAuthorized);
            }
        }

        /// <summary>
        /// Возвращает или задает значение, определяющее доступна ли отправка ОС.
        /// </summary>
        public bool CanSendFeedback
        {
            get
            {
                return _canSendFeedback;
            }

            set
            {
                if (_canSendFeedback == value)
                {
                    return;
                }

                _canSendFeedback = value;
                RaisePropertyChanged(() => CanSendFeedback);
            }
        }

        /// <summary>
        /// Возвращает или задает значение, определяющее доступно ли открытие настроек приложения.
        /// </summary>
        public bool CanOpenApplicationSettings
        {
            get
            {
                return _canOpenApplicationSettings;
            }

            set
            {
                if (value == _canOpenApplicationSettings)
                {
                    return;
                }

                _canOpenApplicationSettings = value;
                RaisePropertyChanged(() => CanOpenApplicationSettings);
            }
        }

        /// <summary>
        /// Возвращает или задает значение, определяющее доступно ли открытие окна справки.
        /// </summary>
        public bool CanOpenHelpWindow
        {
            get
            {
                return _canOpenHelpWindow;
            }

            set
            {
                if (value == _canOpenHelpWindow)
                {
                    return;
                }

                _canOpenHelpWindow = value;
                RaisePropertyChanged(() => CanOpenHelpWindow);
            }
        }
        
        /// <summary>
        /// Возвращает или задает тип текущего выбранного адаптера устройства.
        /// </summary>
        public AdapterType SelectedAdapterType
        {
            get
            {
                return _selectedAdapterType;
            }

            set
            {
                if (value == _selectedAdapterType)
                {
                    return;
                }

                _selectedAdapterType = value;
                RaisePropertyChanged(() => SelectedAdapterType);
            }
        }
        
        /// <summary>
        /// Возвращает или устанавливает значение, определяющее разрешен ли опрос устройства, реализующего удаленное конфигурирование.
        /// </summary>
        public bool CanPollRemoteDevice
        {
            get
            {
                return _canPollRemoteDevice;
            }

            set
            {
                if (value == _canPollRemoteDevice)
                {
                    return;
                }

                _canPollRemoteDevice = value;
                RaisePropertyChanged(() => CanPollRemoteDevice);
            }
        }

        /// <summary>
        /// Возвращает или устанавливает значение, определяющее активно ли в данный момент удаленное конфигурирование.
        /// </summary>
        public bool IsRemoteConfigurationActive
        {
            get
            {
                return _isRemoteConfigurationActive;
            }

            set
            {
                if (value == _isRemoteConfigurationActive)
                {
                    return;
                }

                _isRemoteConfigurationActive = value;
                RaisePropertyChanged(() => IsRemoteConfigurationActive);
            }
        }
        
        /// <summary>
        /// Возвращает или задает значение, определяющее показывается ли всплывающая подсказка.
        /// </summary>
        public bool IsPollRemoteButtonTooltipOpened
        {
            get
            {
                return _isPollRemoteButtonTooltipOpened;
            }

            set
            {
                if (value == _isPollRemoteButtonTooltipOpened)
                {
                    return;
                }

                _isPollRemoteButtonTooltipOpened = value;
                RaisePropertyChanged(() => IsPollRemoteButtonTooltipOpened);
            }
        }
                
        /// <summary>
        /// Возвращает команду открытия справки.
        /// </summary>
        public ICommand OpenHelpViewCommand
        {
            get
            {
                // Each command is created on first read and cached, so every binding gets the same
                // instance. The other command properties below follow the same pattern.
                return _openHelpViewCommand ?? (_openHelpViewCommand = new RelayCommand(o => OpenHelpView()));
            }
        }

        /// <summary>
        /// Возвращает команду авторизации.
        /// </summary>
        public ICommand AuthorizeCommand
        {
            get
            {
                return _authorizeCommand ?? (_authorizeCommand = new RelayCommand(o => ProcessAuthorizeButtonClick()));
            }
        }

        /// <summary>
        /// Возвращает команду отправки обратной связи.
        /// </summary>
        public ICommand SendFeedbackCommand
        {
            get
            {
                return _sendFeedbackCommand ?? (_sendFeedbackCommand = new RelayCommand(o => SendFeedback()));
            }
        }

        /// <summary>
        /// Возвращает команду показа окна настроек приложения.
        /// </summary>
        public ICommand OpenApplicationSettingsCommand
        {
            get
            {
                return _openApplicationSettingsCommand ??
                       (_openApplicationSettingsCommand = new RelayCommand(o => OpenApplicationSettings()));
            }
        }

        /// <summary>
        /// Возвращает команду отключения устройства.
        /// </summary>
        public ICommand DisconnectDeviceCommand
        {
            get
            {
                return _disconnectDeviceCommand ??
                       (_disconnectDeviceCommand = new RelayCommand(o => DisconnectDevice()));
            }
        }
        
        /// <summary>
        /// Возвращает команду опроса устройства, реализующего удаленное конфигурирование.
        /// </summary>
        public ICommand PollRemoteDeviceCommand
        {
            get
            {
                return _pollRemoteDeviceCommand ?? (_pollRemoteDeviceCommand = new RelayCommand(o => PollRemoteDevice()));
            }
        }

        /// <summary>
        /// Возвращает команду закрытия всплывающей подсказки.
        /// </summary>
        public ICommand CloseToolTipCommand
        {
            get
            {
                // Unlike the other commands, this one uses the command parameter. Anything that is
                // not an IBalloonToolTip, including null, is ignored.
                return _closeToolTipCommand ?? (_closeToolTipCommand = new RelayCommand(CloseToolTip));
            }
        }
        
        /// <summary>
        /// Создает экземпляр класса <see cref="StatusButtonPanelViewModel" />.
        /// </summary>
        /// <param name="deviceService">Сервис устройства.</param>
        /// <param name="dialogService">Сервис диалогов.</param>
        /// <param name="metroDialogManager"> Манагер метро-диалогов.</param>
        /// <param name="authorizationService">Сервис авторизации на устройстве.</param>
        /// <param name="configurationService">Сервис конфигурации.</param>
        /// <param name="uiUpdateTimer">Таймер обновления интерфейса.</param>
        /// <param name="applicationService">Сервис приложения.</param>
        public StatusButtonPanelViewModel(
            IDeviceService deviceService, IDialogService dialogService, IMetroDialogManager metroDialogManager, 
            IAuthorizationService authorizationService, IConfigurationService configurationService, 
            UIUpdateTimer uiUpdateTimer, IApplicationService applicationService)
        {
            _dialogService = dialogService;
            _metroDialogManager = metroDialogManager;
            _authorizationService = authorizationService;
            _configurationService = configurationService;
            _uiUpdateTimer = uiUpdateTimer;
            
            _deviceService = deviceService;
            // These subscriptions are removed in CleanUp. While they stay attached, the device
            // service holds a reference to this view model.
            _deviceService.DeviceConnected += OnDeviceConnected;
            _deviceService.DeviceDisconnected += OnDeviceDisconnected;

            _applicationService = applicationService;
            _applicationService.AllToolTipsReset += OnAllToolTipsReset;
            
            // Setters raise PropertyChanged only when the value differs. These false assignments
            // match the field defaults and raise nothing, while the true ones below do raise.
            IsAuthorizationEnabled = false;
            IsAuthorized = false;
            IsRemoteConfigurationActive = false;

            CanSendFeedback = true;
            CanOpenApplicationSettings = true;
            CanOpenHelpWindow = true;
            CanPollRemoteDevice = true;

            // Регистрация в месседжинге.
            Messenger.Default.Register<IAuthorizationStatusChangedMessage>(
                this, "AuthorizationStatusChanged", true, OnAuthorizationStatusChanged);

            // The token strings must match the sender's token exactly. A message sent with any
            // other token, or without one, is not delivered here.
            Messenger.Default.Register<AdapterType>(this, "SelectedAdapterTypeChanged", 
                (adapterType) =>
                {
                    SelectedAdapterType = adapterType;
                });

            // This token triggers the delayed poll-button tooltip. StatusFieldsViewModel also
            // listens to it.
            Messenger.Default.Register<object>(this, "DeviceIsPreparedForWork",
                (o) =>
                {
                    OnDeviceIsPrepared();
                });

            // Passing true also delivers messages sent as a concrete type that implements
            // IUserApplicationSettings. With false, only messages sent with exactly this interface
            // type would match.
            Messenger.Default.Register<IUserApplicationSettings>(
                this, "UserApplicationSettingsLoading", true, OnUserApplicationSettingsLoading);

            Messenger.Default.Register<IUserApplicationSettings>(
                this, "UserApplicationSettingsSaving", true, OnUserApplicationSettingsSaving);
        }

        /// <summary>
        /// Выполняет освобождение или сброс для переиспользования экземпляра объекта.
        /// </summary>
        public override void CleanUp()
        {
            base.CleanUp();

            // These unsubscribe from the events attached in the constructor.
            if (_deviceService != null)
            {
                _deviceService.DeviceConnected -= OnDeviceConnected;
                _deviceService.DeviceDisconnected -= OnDeviceDisconnected;
            }

            if (_applicationService != null)
            {
                _applicationService.AllToolTipsReset -= OnAllToolTipsReset;
            }
        }

       #endregion public \ internal

       #region event processing
        
        /// <summary>Обработчик события подключения устройства.</summary>
        private void OnDeviceConnected(object sender, EventArgs eventArgs)
        {
            _isDeviceConnected = true;
    
            // The remote flag is read on every connect. OnDeviceIsPrepared and
            // OnAuthorizationStatusChanged read the device service directly instead of this
            // property.
            IsRemoteConfigurationActive = _deviceService.IsRemoteConfiguration;
        }

        /// <summary>Обработчик события отключения устройства.</summary>
        private void OnDeviceDisconnected(object sender, EventArgs eventArgs)
        {
            _isDeviceConnected = false;

            // Disconnecting disables the authorization button but leaves IsAuthorized unchanged.
            // That flag changes only through an authorization attempt or an
            // AuthorizationStatusChanged message.
            IsAuthorizationEnabled = false;
        }

        /// <summary>
        ///     Обработчик события, если устройство готово для работы.
        /// </summary>
        private void OnDeviceIsPrepared()
        {
            // The tooltip is shown only when the user setting asks for it and the device is in
            // remote configuration. After it is shown, the setting is cleared, so it appears once
            // until AllToolTipsReset sets it again.
            if (_needShowToolTipsUserSetting && _deviceService.IsRemoteConfiguration)
            {
                // The work is queued on the calling thread's dispatcher, so the handler returns
                // immediately. The tooltip opens BalloonToolTipShowDelayMs (400 ms) later.
                Dispatcher
                    .CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(async () =>
                    {
                        await Task.Delay(BalloonToolTipShowDelayMs);
                        IsPollRemoteButtonTooltipOpened = true;
                        // The flag is cleared only after the tooltip is opened.
                        // OnUserApplicationSettingsSaving then writes false back, so the tooltip
                        // stays hidden across restarts.
                        _needShowToolTipsUserSetting = false;
                    }));
            }
        }

        /// <summary>
        ///     Обработчик события загрузки пользовательских настроек приложения.
        /// </summary>
        /// <param name="userSettings"> Пользовательские настройки приложения. </param>
        private void OnUserApplicationSettingsLoading(IUserApplicationSettings userSettings)
        {
            // This overwrites the current flag with the stored value every time settings are
            // loaded.
            _needShowToolTipsUserSetting = userSettings.NeedShowDeviceModeToolTip;
        }

        /// <summary>
        ///     Обработчик события сохранения пользовательских настроек приложения.
        /// </summary>
        /// <param name="userSettings"> Пользовательские настройки приложения. </param>
        private void OnUserApplicationSettingsSaving(IUserApplicationSettings userSettings)
        {
            // This copies the in-memory flag, possibly cleared by OnDeviceIsPrepared or set by
            // OnAllToolTipsReset, into the settings being saved.
            userSettings.NeedShowDeviceModeToolTip = _needShowToolTipsUserSetting;
        }

        /// <summary>
        ///     Обработчик события сброса запоминания закрытия всплывающих подсказок.
        /// </summary>
        /// <param name="sender"> Источник события. </param>
        /// <param name="e"> Данные об событии. </param>
        private void OnAllToolTipsReset(object sender, EventArgs e)
        {
            // This does not open the tooltip now. It only lets the next DeviceIsPreparedForWork
            // message show it.
            _needShowToolTipsUserSetting = true;
        }
        
        #endregion event processing
        
       #region private
        
        /// <summary>
        /// Открывает окно помощи.
        /// </summary>
        private async void OpenHelpView()
        {
            // The button is disabled while the window is open so a second click cannot open
            // another one. Finally re-enables it even if the dialog call throws. Because this is
            // async void, an exception still propagates to the dispatcher.
            try
            {
                CanOpenHelpWindow = false;
                await _dialogService.ShowHelpWindowAsync();
            }
            finally
            {
                CanOpenHelpWindow = true;
            }
        }

        /// <summary>
        /// Выполняет отправку обратной связи.
        /// </summary>
        private async void SendFeedback()
        {
            // This uses the same disable-while-open pattern as OpenHelpView.
            try 
            {
                CanSendFeedback = false;
                await _dialogService.ShowFeedbackSendingDialogAsync();
            } 
            finally 
            {
                CanSendFeedback = true;
            }
        }

        /// <summary>
        /// Выполняет обработку нажатия кнопки для авторизации.
        /// </summary>
        private async void ProcessAuthorizeButtonClick()
        {
            // One button toggles: while authorized it cancels authorization, otherwise it asks for
            // a password.
            if (IsAuthorized)
            {
                await CancelAuthorization();
            }
            else
            {
                await TryAuthorize();
            }
        }

        /// <summary>
        /// Выполняет отмену авторизации.
        /// </summary>
        private async Task CancelAuthorization()
        {
            var currentStateDialog = await _metroDialogManager.ShowProgressDialogAsync(Resources.Authorization_Dialog_Title, 
                Resources.Authorization_ProcessingCancelAuthorization_Message);
            currentStateDialog.SetIndeterminate();

            // Cancelling reuses AuthorizeAsync with the fixed string "0". The result still means
            // "authorized", so true here means cancelling failed.
            var isAuthorized = await _authorizationService.AuthorizeAsync("0");

            // The current IsAuthorizationEnabled is passed through, so the broadcast status leaves
            // enablement unchanged.
            _authorizationService.NotifyAuthorizationStatusChanged(isAuthorized, IsAuthorizationEnabled);
            IsAuthorized = isAuthorized;

            // The progress dialog is closed before either result message is shown.
            await currentStateDialog.CloseSafeAsync();
                
            // The check is inverted relative to TryAuthorize. Not authorized is the success case
            // here.
            if (!isAuthorized)
            {
                await _metroDialogManager.ShowMessageDialogAsync(Resources.Authorization_Dialog_Title, 
                        Resources.Authorization_AuthorizationCancelled_Message, MessageBoxButton.OK);
            }
            else
            {
                await _metroDialogManager.ShowMessageDialogAsync(Resources.Authorization_Dialog_Title,
                        Resources.Authorization_AuthorizationCancellingFailed_Message, MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Выполняет попытку авторизации.
        /// </summary>
        private async Task TryAuthorize()
        {
            // получение пароля
            var loginData = await _metroDialogManager.ShowAuthorizationDialog();
            // Null means the user dismissed the password dialog. In that case nothing is sent and
            // no progress dialog is opened.
            if (loginData == null)
            {
                return;
            }
            
            // непосредственно авторизация
            var currentStateDialog = await _metroDialogManager.ShowProgressDialogAsync(Resources.Authorization_Dialog_Title,
                   Resources.Authorization_ProcessingAuthorization_Message);
            currentStateDialog.SetIndeterminate();

            var password = loginData.Password;
            // A null password with non-null login data is treated as an error, not as a cancel.
            if (password == null)
            {
                throw new NullReferenceException(
                          "От пользователя получен неинициализированный пароль.");
            }

            var isAuthorized = await _authorizationService.AuthorizeAsync(password);
            // The local flag is updated after the notification, whether the device is connected or
            // not.
            _authorizationService.NotifyAuthorizationStatusChanged(isAuthorized, IsAuthorizationEnabled);
            IsAuthorized = isAuthorized;

            await currentStateDialog.CloseSafeAsync();
         
            // обработка результатов авторизации
            if (_isDeviceConnected)
            {
                if (isAuthorized)
                {
                    // A configuration read is requested only when none is loaded, so a
                    // configuration already open is not replaced.
                    if (_configurationService.CurrentConfiguration == null)
                    {
                        // если сейчас нет загруженной конфигурации, то загружаем подключенное устройство
                        Messenger.Default.Send<object>(null, "ReadConfigurationAfterSuccessfullAuthorization");
                    }
                }
                else
                {
                    await _metroDialogManager.ShowMessageDialogAsync(Resources.Authorization_Dialog_Title,
                        Resources.Authorization_IncorrectPassword_Message, MessageBoxButton.OK);
                }
            }
        }
        
        /// <summary>
        /// Обработчик события изменения статуса авторизации.
        /// </summary>
        private void OnAuthorizationStatusChanged(IAuthorizationStatusChangedMessage authorizationStatusChangedMessage)
        {
            IsAuthorized = authorizationStatusChangedMessage.IsAuthorized;
            // Authorization stays disabled in remote configuration, whatever the message says.
            IsAuthorizationEnabled = !_deviceService.IsRemoteConfiguration && authorizationStatusChangedMessage.IsAuthorizationEnabled;
        }

        /// <summary>
        /// Открывает окно настроек приложения.
        /// </summary>
        private async void OpenApplicationSettings()
        {
            try
            {
                CanOpenApplicationSettings = false;
                await _dialogService.ShowApplicationSettingsAsync();
            }
            finally
            {
                CanOpenApplicationSettings = true;
            }
        }
        
        /// <summary>
        /// Выполняет отправку сообщения для отключения устройства от приложения.
        /// </summary>
        private void DisconnectDevice()
        {
            // This only broadcasts the request. _isDeviceConnected changes when the
            // DeviceDisconnected event arrives.
            Messenger.Default.Send<object>(null, "DeviceIsDisconnectedFromApplication");
        }

        /// <summary>
        /// Выполняет опрос устройства, реализующего удаленное конфигурирование.
        /// </summary>
        private async void PollRemoteDevice()
        {
            try
            {
                CanPollRemoteDevice = false;

                // Without a timer, the button is only disabled and re-enabled and no poll happens.
                if (_uiUpdateTimer != null)
                {
                    await _uiUpdateTimer.ExecutePollTaskAsync();
                }
            }
            finally
            {
                CanPollRemoteDevice = true;
            }
        }

        /// <summary>
        /// Выполняет закрытие всплывающей подсказки.
        /// </summary>
        /// <param name="parameter">Параметр команды.</param>
        private void CloseToolTip(object parameter)
        {
            (parameter as IBalloonToolTip)?.Hide();
        }

       #endregion private

       #region fields
        
        /// <summary>Сервис авторизации на устройстве.</summary>
        private readonly IAuthorizationService _authorizationService;

        /// <summary>Сервис конфигурации.</summary>
        private readonly IConfigurationService _configurationService;

        /// <summary>Таймер обновления интерфейса.</summary>
        private readonly UIUpdateTimer _uiUpdateTimer;
        
        /// <summary>Сервис приложения.</summary>
        private readonly IApplicationService _applicationService;

        /// <summary>Флаг, указывающий, подключено ли устройство.</summary>
        private bool _isDeviceConnected;

        /// <summary>Флаг, определяющий доступна ли авторизация.</summary>
        private bool _isAuthorizationEnabled;

        /// <summary>Флаг, определяющий получен ли доступ к устройству.</summary>
        private bool _isAuthorized;

        /// <summary>Флаг, определяющий доступна ли отправка ОС.</summary>
        private bool _canSendFeedback;

        /// <summary>Флаг, определяющий доступно ли окно параметров приложения.</summary>
        private bool _canOpenApplicationSettings;

        /// <summary>Флаг, определяющий доступно ли окно окно помощи.</summary>
        private bool _canOpenHelpWindow;

        /// <summary>
        ///     Тип текущего выбранного адаптера устройства.
        /// </summary>
        private AdapterType _selectedAdapterType;

        /// <summary>
        ///     Флаг, определяющий разрешен ли опрос устройства, реализующего удаленное конфигурирование.
        /// </summary>
        private bool _canPollRemoteDevice;
        
        /// <summary>
        ///     Флаг, определяющий активно ли в данный момент удаленное конфигурирование.
        /// </summary>
        private bool _isRemoteConfigurationActive;

        /// <summary>
        ///     Флаг, определяющий показывается ли всплывающая подсказка.
        /// </summary>
        private bool _isPollRemoteButtonTooltipOpened;

        /// <summary>
        ///     Флаг необходимости показа всплывающей подсказки.
        /// </summary>
        private bool _needShowToolTipsUserSetting;
        
        /// <summary>
        /// Задержка перед показом всплыающей подсказки.
        /// </summary>
        private const int BalloonToolTipShowDelayMs = 400;

        /// <summary>Сервис диалогов.</summary>
        private readonly IDialogService _dialogService;

        /// <summary>Команда открытия справки.</summary>
        private ICommand _openHelpViewCommand;

        /// <summary>Команда авторизации.</summary>
        private ICommand _authorizeCommand;

        /// <summary>Команда отправки обратной связи.</summary>
        private ICommand _sendFeedbackCommand;
        
        /// <summary>Команда показа окна настроек приложения.</summary>
        private ICommand _openApplicationSettingsCommand;

        /// <summary>Команда отключения устройства.</summary>
        private ICommand _disconnectDeviceCommand;

        /// <summary>
        ///     Команда опроса устройства, реализующего удаленное конфигурирование.
        /// </summary>
        private ICommand _pollRemoteDeviceCommand;

        /// <summary>
        /// Команда закрытия всплывающей подсказки.
        /// </summary>
        private ICommand _closeToolTipCommand;

        /// <summary>
        /// Сервис устройства.
        /// </summary>
        private readonly IDeviceService _deviceService;
        
        /// <summary>
        /// Мангер метро-диалогов.
        /// </summary>
        private readonly IMetroDialogManager _metroDialogManager;

        #endregion fields
    }
}
