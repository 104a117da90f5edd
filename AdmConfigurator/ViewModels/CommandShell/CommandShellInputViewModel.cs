using System;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Documents;
using System.Windows.Input;
using System.Text.RegularExpressions;

using MahApps.Metro.Controls.Dialogs;

using Peldevio.Localization.Properties;

using AdmConfigurator.Controls.DeviceVisibility;
using AdmConfigurator.Models;
using AdmConfigurator.Models.Application;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.Models.Logging;
using AdmConfigurator.MVVM;
using AdmConfigurator.MVVM.Dialogs;
using AdmConfigurator.ViewModels.Timers;

using GalaSoft.MvvmLight.Messaging;

namespace AdmConfigurator.ViewModels.CommandShell
{
    /// <summary>
    /// Модель представления, отвечающая за логику ввода
    /// </summary>
    internal class CommandShellInputViewModel : ViewModelBase
    {
        #region Constants

        /// <summary>
        /// Таймаут задержки при выполнении команд по умолчанию.
        /// </summary>
        private const Int32 ExecutionDefaultDelayMilliseconds = 1000;

        private const String OperatorsGetCommandText = "OPSGET";

        private const String OperatorsViewCommand = "OPSVIEW";
        #endregion

        #region Fields

        private readonly NLog.ILogger _errorLogger = NLog.LogManager.GetLogger("ErrorLogger");

        /// <summary>
        /// Сервис для показа кондишинал-вью
        /// </summary>
        private readonly IConditionalVisibilityService _conditionalVisibilityService;

        /// <summary>
        /// Таймер обновления интерфейса пользователя
        /// </summary>
        private readonly IUserInterfaceTimer _uiUpdateTimer;

        /// <summary>
        /// Обработчик диалоговых окон
        /// </summary>
        private readonly IMetroDialogManager _metroDialogManager;

        /// <summary>
        /// Сервис устройства
        /// </summary>
        private readonly IDeviceService _deviceService;

        /// <summary>
        /// Регулярное выражение комманды задержки при выполнении команд
        /// </summary>
        private readonly Regex _exectionDelayCommandRegex = 
            new Regex(@"EXECDELAY\s*(?<delayTime>\d+)?", RegexOptions.IgnoreCase);

        /// <summary>
        /// Сервис для работы с логами
        /// </summary>
        private readonly ILogService _logService;

        /// <summary>
        /// Сервис диалогов
        /// </summary>
        private readonly IDialogService _dialogService;

        /// <summary>
        /// Сервис конфигурации устройства.
        /// </summary>
        private readonly IConfigurationService _configurationService;

        /// <summary>
        /// Карта функций устройства.
        /// </summary>
        private readonly IFeatureMap _featureMap;

        /// <summary>
        /// Комманды при введении которых нужно сбросить устройство.
        /// </summary>
        private readonly String[] _resetNeedCommands;

        /// <summary>
        /// Путь до папки с текущим последним выбраным файлом со скриптом
        /// </summary>
        private String _currentScriptDirectory;

        /// <summary>
        /// Возможность отправлять команды на устройство
        /// </summary>
        private Boolean _canSendCommands;

        /// <summary>
        /// Многострочный режим ввода
        /// </summary>
        private Boolean _isMultiLineInputEnabled;

        /// <summary>
        /// Режим стирания
        /// </summary>
        private Boolean _isEraseModeEnabled;

        /// <summary>
        /// Текст в поле ввода
        /// </summary>
        private String _shellInputText;

        /// <summary>
        /// Отладочный режим включен
        /// </summary>
        private Boolean _isDebugModeEnabled;

        /// <summary>
        /// При закрытии конфигуратора нужно предложить пользователю отправить логи
        /// в техническую поддержку
        /// </summary>
        private Boolean _canSendLogsToSupport;

        /// <summary>
        /// Возможность ввода с клавиатуры
        /// </summary>
        private Boolean _isShellInputFocused;

        /// <summary>
        /// Включен ли диагностический режим?
        /// </summary>
        private Boolean _isDiagnosticModeEnabled;

        /// <summary>
        /// Признак возможности изменения диагностического режима.
        /// 
        /// Нужно запретить включение или выключение отладочного режима, если комманда была отправлена, но не подтверждена.
        /// </summary>
        private Boolean _canUseDebugMode;
        
        /// <summary>
        /// Устройство подготовлено к работе
        /// </summary>
        private Boolean _isDevicePreparedForWork;

        /// <summary>
        /// IMEI устройства, для которого был запрошен список операторов
        /// </summary>
        private String _operatorsRequestedDeviceImei;
        #endregion

        #region Commands

        private ICommand _switchDiagnosticModeCommand;

        /// <summary>
        /// Команда включения/выключения отладочного режима
        /// </summary>
        public ICommand SwitchDiagnosticModeCommand
        {
            get
            {
                return _switchDiagnosticModeCommand 
                    ?? (_switchDiagnosticModeCommand = new RelayCommand(o => SwitchDiagnosticMode()));
            }
        }

        #endregion

        /// <summary>
        /// Возможность отправлять команды на устройство
        /// </summary>
        public Boolean CanSendCommands
        {
            get { return _canSendCommands; }
            set
            {
                if (_canSendCommands == value)
                    return;

                _canSendCommands = value;
                RaisePropertyChanged("CanSendCommands");
            }
        }

        /// <summary>
        /// Признак многострочного режима ввода.
        /// </summary>
        public Boolean IsMultiLineInputEnabled
        {
            get { return _isMultiLineInputEnabled; }
            set
            {
                if (value == _isMultiLineInputEnabled)
                    return;

                _isMultiLineInputEnabled = value;

                // Multi-line mode swaps the keys: Enter inserts a line break and Ctrl+Enter sends.
                if (_isMultiLineInputEnabled)
                {
                    ProcessEnterKey = EditingCommands.EnterLineBreak;
                    ProcessCtrlEnterKey = ProcessShellInputCommand;
                }
                else
                {
                    ProcessEnterKey = ProcessShellInputCommand;
                    ProcessCtrlEnterKey = EditingCommands.EnterLineBreak;
                }

                RaisePropertyChanged("IsMultiLineInputEnabled");
            }
        }

        /// <summary>
        /// Очищать ли окно ввода после ввода команды
        /// </summary>
        public Boolean IsEraseModeEnabled
        {
            get { return _isEraseModeEnabled; }
            set
            {
                if (value == _isEraseModeEnabled)
                    return;

                _isEraseModeEnabled = value;
                RaisePropertyChanged("IsEraseModeEnabled");
            }
        }

        /// <summary>
        /// Текст в поле ввода
        /// </summary>
        public String ShellInputText
        {
            get
            {
                return _shellInputText;
            }
            set
            {
                if (_shellInputText == value)
                    return;

                _shellInputText = value;
                RaisePropertyChanged("ShellInputText");
            }
        }

        /// <summary>
        /// Признак включения отладочного режима
        /// </summary>
        public Boolean IsDebugModeEnabled
        {
            get
            {
                return _isDebugModeEnabled;
            }
            set
            {
                if (value == _isDebugModeEnabled)
                    return;

                _isDebugModeEnabled = value;
                RaisePropertyChanged("IsDebugModeEnabled");

                // Leaving debug mode by any route also clears the hotkey origin flag.
                if (!_isDebugModeEnabled && _isHotkeyDiagnosticEnabled)
                    _isHotkeyDiagnosticEnabled = false;

                // The device is switched only when prepared; otherwise only the flag changes.
                // SwitchDebugMode is async void, so this setter returns before the switch
                // finishes.
                if (_isDevicePreparedForWork)
                    SwitchDebugMode(_isDebugModeEnabled);
            }
        }

        /// <summary>
        /// При закрытии конфигуратора нужно предложить пользователю отправить логи
        /// в техническую поддержку
        /// </summary>
        public Boolean CanSendLogsToSupport
        {
            get { return _canSendLogsToSupport; }
            set
            {
                if (value == _canSendLogsToSupport)
                    return;

                _canSendLogsToSupport = value;
                RaisePropertyChanged("CanSendLogsToSupport");
            }
        }

        /// <summary>
        /// Признак того, что в поле ввода установлен фокус
        /// </summary>
        public Boolean IsShellInputFocused
        {
            get { return _isShellInputFocused; }
            set
            {
                // There is no equality check, so setting true again still raises the notification
                // and can move focus back to the input.
                _isShellInputFocused = value;
                RaisePropertyChanged("IsShellInputFocused");
            }
        }

        /// <summary>
        /// Диагностический режим включен?
        /// </summary>
        public Boolean IsDiagnosticModeEnabled
        {
            get
            {
                return _isDiagnosticModeEnabled;
            }
            set
            {
                if (_isDiagnosticModeEnabled == value)
                    return;

                _isDiagnosticModeEnabled = value;

                RaisePropertyChanged("IsDiagnosticModeEnabled");
            }
        }

        /// <summary>
        /// Признак возможности изменения диагностического режима.
        /// 
        /// Нужно запретить включение или выключение отладочного режима, если комманда была отправлена, но не подтверждена.
        /// </summary>
        public Boolean CanUseDebugMode
        {
            get { return _canUseDebugMode; }
            set
            {
                if (value == _canUseDebugMode)
                    return;

                _canUseDebugMode = value;
                RaisePropertyChanged("CanUseDebugMode");
            }
        }

        #region Key Bindings

        private ICommand _processEnterKey;

        /// <summary>
        /// Обработчик нажатия клавиши Enter в поле ввода
        /// </summary>
        public ICommand ProcessEnterKey
        {
            get
            {
                // Before the multi-line setter ever runs, these fallbacks give single-line
                // behaviour, matching the initial false flag.
                return _processEnterKey ?? ProcessShellInputCommand;
            }
            set
            {
                if (value == _processEnterKey)
                    return;

                _processEnterKey = value;
                RaisePropertyChanged("ProcessEnterKey");
            }
        }

        private ICommand _processCtrlEnterKey;

        /// <summary>
        /// Обработчик нажатия комбинации клавиш Ctrl + Enter в поле ввода
        /// </summary>
        public ICommand ProcessCtrlEnterKey
        {
            get
            {
                return _processCtrlEnterKey ?? EditingCommands.EnterLineBreak;
            }
            set
            {
                if (value == _processCtrlEnterKey)
                    return;

                _processCtrlEnterKey = value;
                RaisePropertyChanged("ProcessCtrlEnterKey");
            }
        }
        #endregion Key Bindings

        #region Commands

        private ICommand _processShellInputCommand;

        /// <summary>
        /// Команда обработки пользовательского ввода
        /// </summary>
        public ICommand ProcessShellInputCommand
        {
            get
            {
                return _processShellInputCommand ??
                    (_processShellInputCommand = new RelayCommand(o => ProcessShellInput()));
            }
        }

        private ICommand _sendStatusCommand;

        /// <summary>
        /// Команда отправки комманды состояния в устройство
        /// </summary>
        public ICommand SendStatusCommand
        {
            get
            {
                return _sendStatusCommand ??
                    (_sendStatusCommand = new RelayCommand(o => SendStatus()));
            }
        }

        private ICommand _openScriptFileCommand;

        /// <summary>
        /// Команда открытия файла со скриптом
        /// </summary>
        public ICommand OpenScriptFileCommand
        {
            get
            {
                return _openScriptFileCommand ??
                    (_openScriptFileCommand = new RelayCommand(o => OpenScriptFile()));
            }
        }

        private ICommand _saveScriptFileCommand;

        /// <summary>
        /// Команда сохранения введеннной комманды в файл
        /// </summary>
        public ICommand SaveScriptFileCommand
        {
            get
            {
                return _saveScriptFileCommand ??
                    (_saveScriptFileCommand = new RelayCommand(o => SaveScriptFile()));
            }
        }

        private ICommand _openLogFolderCommand;

        /// <summary>
        /// Команда открытия папки с последним логами
        /// </summary>
        public ICommand OpenLogFolderCommand
        {
            get
            {
                return _openLogFolderCommand ??
                    (_openLogFolderCommand = new RelayCommand(o => OpenLogFolder()));
            }
        }

        private ICommand _sendLogsToSupportCommand;

        /// <summary>
        /// Команда отправки текущих логов в техболдержку
        /// </summary>
        public ICommand SendLogsToSupportCommand
        {
            get
            {
                return _sendLogsToSupportCommand ??
                    (_sendLogsToSupportCommand = new RelayCommand(o => SendLogsToSupport()));
            }
        } 
        #endregion Commands
        
        /// <summary>
        /// Конструктор модели представления
        /// </summary>
        public CommandShellInputViewModel(
            IMetroDialogManager metroDialogManager,
            IDeviceService deviceService,
            ILogService logService,
            IConditionalVisibilityService conditionalVisibilityService,
            IDialogService dialogService,
            IConfigurationService configurationService,           
            IUserInterfaceTimer uiUpdateTimer)
        {
            IsEraseModeEnabled = true;
            CanSendCommands = true;
            CanSendLogsToSupport = true;
            CanUseDebugMode = true;
            // IsMultiLineInputEnabled is left at false without calling its setter, so the key
            // bindings use the getter fallbacks until it changes.
            _isDevicePreparedForWork = false;
            _isHotkeyDiagnosticEnabled = false;
            _metroDialogManager = metroDialogManager;
            _logService = logService;
            _conditionalVisibilityService = conditionalVisibilityService;
            _uiUpdateTimer = uiUpdateTimer;
            _dialogService = dialogService;
            _configurationService = configurationService;


            _deviceService = deviceService;
            _deviceService.DevicePrepareForDisconnect += OnDevicePrepareForDisconnect;

            // The feature map is taken once here, and every later feature check in this class uses
            // this instance.
            _featureMap = _deviceService.GetFeatureMap();

            _modemDebugMessageTypes = new[] { "MODEM_CTRL", "MODEM_MSG" };
            _navigationDebugMessageTypes = new[] { "GPS_CTRL", "GPS_MSG" };
            _rs485DebugMessageTypes = new[] { "RS485_MSG" };
            _rs232DebugMessageTypes = new[] { "RS232_MSG" };
            _resetNeedCommands = new[] { "RESET", "RELOAD", "ERASE EEPROM", "ERASE FLASH" };

            _operatorsRequestedDeviceImei = null;

            // The true argument makes the handler receive any message type implementing
            // IUserApplicationSettings, not only the interface type itself.
            Messenger.Default.Register<IUserApplicationSettings>(
                this, "UserApplicationSettingsLoading", true, OnUserApplicationSettingsLoading);
            Messenger.Default.Register<IUserApplicationSettings>(
                this, "UserApplicationSettingsSaving", true, OnUserApplicationSettingsSaving);
            Messenger.Default.Register<Object>(this, "DisableDebugModeBecauseUnauthorized", o => OnDisableDebugModeBecauseUnauthorized());
            Messenger.Default.Register<Object>(this, "DeviceIsPreparedForWork", o => OnDeviceIsPreparedForWork());
            Messenger.Default.Register<Boolean>(this, "DiagnosticModeStateChanged", OnDiagnosticModeStateChanged);
            Messenger.Default.Register<HotkeyDebugMode>(this, "HotkeyDebugModeSwitched", OnHotkeyDebugSwitched);
        }

        /// <summary>
        /// Обработчик сообщения "DisableDebugModeBecauseUnauthorized", при работе без авторизации необходимо отключить отладочный режим.
        /// </summary>
        private void OnDisableDebugModeBecauseUnauthorized()
        {
            IsDebugModeEnabled = false;
            // This broadcasts the forced-off state so the shell can print it.
            Messenger.Default.Send(IsDebugModeEnabled, "PrintDebugModeState");
        }

        /// <summary>
        /// Обработчик загрузки пользовательских настроек из конфигурационного файла
        /// </summary>
        /// <param name="settings">Настройки</param>
        private void OnUserApplicationSettingsLoading(IUserApplicationSettings settings)
        {
            _currentScriptDirectory = settings.ScriptDirectoryPath;
            IsEraseModeEnabled = settings.ShellInputEraseModeEnabled;
            IsMultiLineInputEnabled = settings.ShellMuliLineInputEnabled;
            IsDiagnosticModeEnabled = settings.IsDiagnosticModeEnabled;
        }

        /// <summary>
        /// Обработчик события сохранения настроек
        /// </summary>
        /// <param name="settings">Настройки</param>
        private void OnUserApplicationSettingsSaving(IUserApplicationSettings settings)
        {
            // NOTE: Отладочный раджим (IsDebugModeEnabled) не требуется сохранять.
            //       Т.к устройство не будет подключено, а следовательно включение 
            //       отладочного рижима будет не возможно.

            // NOTE: Диагностический режим сохраняется в другом месте, т.к сообщения
            //       по диагностике должны начинать конфигуратор после запуска, а не 
            //       только после подключения к устройству.

            settings.ScriptDirectoryPath = _currentScriptDirectory;
            settings.ShellInputEraseModeEnabled = IsEraseModeEnabled;
            settings.ShellMuliLineInputEnabled = IsMultiLineInputEnabled;
        }
       
        /// <summary>
        /// Обработчик сообщения "DiagnosticModeStateChanged".
        /// 
        /// Состояние диагностического режима устройства изменилось.
        /// </summary>
        /// <param name="isDiagnosticModeEnabled">Диагностический режим включен?</param>
        private void OnDiagnosticModeStateChanged(Boolean isDiagnosticModeEnabled)
        {
            IsDiagnosticModeEnabled = isDiagnosticModeEnabled;
        }

        /// <summary>
        /// Обработка сообщения "DeviceIsPreparedForWork".
        /// 
        /// Устройство подключено, готово к работе.
        /// </summary>
        private void OnDeviceIsPreparedForWork()
        {
            _isDevicePreparedForWork = true;

            // Debug mode is unavailable during remote configuration.
            CanUseDebugMode = !_deviceService.IsRemoteConfiguration;            

            // OPSVIEW is only replayed for the device that received OPSGET. The stored IMEI is
            // cleared either way, so only the next preparation checks it.
            if (!string.IsNullOrWhiteSpace(_operatorsRequestedDeviceImei) && 
                _operatorsRequestedDeviceImei == _deviceService.ImeiString)
            {
                // This overwrites whatever the user had typed. If another input is still running,
                // ProcessShellInput returns at once and OPSVIEW is not sent.
                ShellInputText = OperatorsViewCommand;
                ProcessShellInput();
            }

            _operatorsRequestedDeviceImei = null;
        }

        /// <summary>
        /// Обработчик сообщения об отключении устройства.
        /// </summary>
        /// <param name="sender">Отправитель сообщения.</param>
        /// <param name="eventArgs">Аргументы события.</param>
        private void OnDevicePrepareForDisconnect(Object sender, EventArgs eventArgs)
        {
            _isDevicePreparedForWork = false;
        }

        #region Debug Messages Diagnostic

        /// <summary>
        /// Отладочные сообщения навигации для диагностики
        /// </summary>
        private readonly String[] _navigationDebugMessageTypes;

        /// <summary>
        /// Отладочные сообщения в УМ для диагностики
        /// </summary>
        private readonly String[] _modemDebugMessageTypes;

        /// <summary>
        /// Отладочные сообщения в RS485 для диагностики
        /// </summary>
        private readonly String[] _rs485DebugMessageTypes;

        /// <summary>
        /// Отладочные сообщения в RS232 для диагностики
        /// </summary>
        private readonly String[] _rs232DebugMessageTypes;

        /// <summary>
        /// Горячие клавиши включения отладочного режима включены?
        /// 
        /// Требуется для быстрого выключения отладочного режима, т.к. если включение
        /// совершилось при помощи горячих клавиш, то выключить можно только повторным
        /// использованием горячих клавиш.
        /// </summary>
        private Boolean _isHotkeyDiagnosticEnabled;

        #endregion

        #region Hotkeys Diagnostic

        /// <summary>
        /// Обработчик переключения диагностики через горячие клавиши
        /// </summary>
        private void OnHotkeyDebugSwitched(HotkeyDebugMode hotkeyDebugMode)
        {
            // Hotkeys are ignored during remote configuration, matching CanUseDebugMode being
            // false there.
            if (_deviceService.IsRemoteConfiguration)
            {
                return;
            }

            if (hotkeyDebugMode == HotkeyDebugMode.Disabled)
            {
                QuitDebugMode();
                return;
            }

            // This is captured before the switch below so receivers can tell whether debug mode
            // was already on before the hotkey.
            var isDebuggedEnabled = IsDebugModeEnabled;

            if (!IsDebugModeEnabled)
            {
                // A hotkey turns on diagnostic mode too and marks the hotkey as the origin. The
                // IsDebugModeEnabled setter starts the device switch if the device is prepared.
                IsDiagnosticModeEnabled = true;
                IsDebugModeEnabled = true;
                _isHotkeyDiagnosticEnabled = true;
            }

            String[] types;

            switch (hotkeyDebugMode)
            {
                case HotkeyDebugMode.Navigation:
                    types = _navigationDebugMessageTypes;
                    break;
                case HotkeyDebugMode.Modem:
                    types = _modemDebugMessageTypes;
                    break;
                case HotkeyDebugMode.Rs485:
                    types = _rs485DebugMessageTypes;
                    break;
                case HotkeyDebugMode.Rs232:
                    types = _rs232DebugMessageTypes;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("hotkeyDebugMode", hotkeyDebugMode, null);
            }

            // The tuple carries the message types and whether debug mode was already on before
            // this hotkey.
            var message = new Tuple<String[], Boolean>(types, isDebuggedEnabled);
            Messenger.Default.Send(message, "EnabledDebugMessages");
        }

        #endregion

        /// <summary>
        /// Обработчик пользовательского ввода
        /// </summary>
        private async void ProcessShellInput()
        {
            if (!CanSendCommands)
                return;

            try
            {
                // This flag is the re-entrancy guard. While a script runs, further input,
                // SendStatus and the OPSVIEW replay return at the check above. The finally block
                // restores it even on the blank-input return.
                CanSendCommands = false;

                if (String.IsNullOrWhiteSpace(ShellInputText))
                    return;

                // Only Environment.NewLine separates lines. Any other line break stays inside one
                // command text.
                var buff = Regex.Split(ShellInputText, Environment.NewLine);

                foreach (String shellLine in buff)
                {
                    // The check runs before each line, so once the device stops being prepared
                    // (for example after OnDevicePrepareForDisconnect), the remaining lines are
                    // dropped.
                    if (_isDevicePreparedForWork)
                        await ProcessCommandAsync(shellLine);
                    else
                        break;
                }

                // Input is cleared only when no exception occurred, including when the loop
                // stopped early because the device was no longer prepared.
                if (IsEraseModeEnabled)
                    ShellInputText = String.Empty;
            }
            catch (Exception ex)
            {
                _errorLogger.Error(ex, "Ошибка при обработке пользовательского ввода");
                Messenger.Default.Send(Resources.CommandShell_ProcessingCommand_Error_Message, "ShellOutputReadyToPrint");
            }
            finally
            {
                CanSendCommands = true;
            }
        }

        /// <summary>
        /// Обрабатывает комманду введенную в поле ввода
        /// </summary>
        private async Task ProcessCommandAsync(String commandText)
        {
            // Blank lines are skipped, which also guarantees a first character for
            // CheckIfExecutionDelayCommand.
            if (String.IsNullOrWhiteSpace(commandText))
                return;

            Match executionDelayCommandMatch;

            if (CheckIfExecutionDelayCommand(commandText, out executionDelayCommandMatch))
            {
                await ProcessExecutionDelayCommandAsync(executionDelayCommandMatch);
            }
            else
            {
                await ProcessDeviceCommandAsync(commandText);
            }
        }

        /// <summary>
        /// Обработка комманды, которая должна выполниться на устройстве
        /// </summary>
        /// <param name="commandText">Текст для отправки</param>
        private async Task ProcessDeviceCommandAsync(String commandText)
        {
            var userRequestId = await _deviceService.SendUserCommandAsync(commandText);

            // In debug mode the command is sent and echoed, but no answer is awaited, and reset
            // and operator handling are skipped.
            if (IsDebugModeEnabled)
            {
                Messenger.Default.Send(commandText, "ShellOutputReadyToPrint");                
                return;
            }

            // A null request id means the command could not be sent, so there is nothing to wait
            // for.
            if (userRequestId == null)
            {
                Messenger.Default.Send(Resources.CommandShell_SendingFailed_Message, "ShellOutputReadyToPrint");
                return;
            }

            Messenger.Default.Send(commandText, "ShellOutputReadyToPrint");

            // A null answer is replaced by the timeout message, which then goes through the
            // unrecognized check below like any device answer.
            var answer = await _deviceService.ReceiveUserCommandAnswerAsync(userRequestId.Value) ??
                Resources.CommandShell_AnswerTimeoutExpired_Message;

            Messenger.Default.Send(answer, "ShellOutputReadyToPrint");

            // Если отправленная команда не была распознанна устройством, то не имеет смысла
            // обрабатывать комаду для перезагрузки
            if (CheckIfUnrecognizedCommand(answer))
                return;

            // Нужно перезагрузить и повторно прочитать конфигурацию из контроллера
            commandText = commandText.Trim().ToUpper();
            var needResetCommand = GetResetNeedCommand(commandText);

            if (needResetCommand != null)
            {
                // The UI update timer is stopped before the reset dialog is requested, so no
                // refresh runs against a device that is resetting.
                _uiUpdateTimer.Stop();
                Messenger.Default.Send(needResetCommand, "ResetProgressDialogRequest");
            }

            if (commandText == OperatorsGetCommandText)
            {
                // The IMEI is remembered so OnDeviceIsPreparedForWork can run OPSVIEW
                // automatically when the same device comes back.
                _operatorsRequestedDeviceImei = _deviceService.ImeiString;
            }
        }

        /// <summary>
        /// Определяет является ли комманда задержкой на время выполнения
        /// </summary>
        private Boolean CheckIfExecutionDelayCommand(String commandText, out Match executionDelayCommandMatch)
        {
            executionDelayCommandMatch = null;

            // The caller has already rejected blank lines, so index 0 exists. The pattern is not
            // anchored, so any line starting with E that contains EXECDELAY counts as a delay, and
            // text after the digits is ignored.
            if (commandText[0] == 'E' || commandText[0] == 'e')
            {
                executionDelayCommandMatch = _exectionDelayCommandRegex.Match(commandText);
                return executionDelayCommandMatch.Success;
            }

            return false;
        }

        /// <summary>
        /// Обработка комманды задержки выполнения
        /// </summary>
        /// <param name="match">Обратодан совпадения с комммандой</param>
        private async Task ProcessExecutionDelayCommandAsync(Match match)
        {
            var delayTimeString = match.Groups["delayTime"].Value;
            // For example, "EXECDELAY 250" and "execdelay250" both wait 250 ms, and a bare
            // "EXECDELAY" waits 1000 ms. Digits beyond Int32.MaxValue make Parse throw
            // OverflowException, which ProcessShellInput catches and reports.
            var delayTimeMilliseconds = String.IsNullOrWhiteSpace(delayTimeString) ? ExecutionDefaultDelayMilliseconds : Int32.Parse(delayTimeString);

            Messenger.Default.Send(String.Format("Execution delay: {0} ms...", delayTimeMilliseconds), "ShellOutputReadyToPrint");

            await Task.Delay(delayTimeMilliseconds);
        }

        /// <summary>
        /// Определяет является ли комманда по получившему ответу на запрос
        /// </summary>
        private Boolean CheckIfUnrecognizedCommand(String message)
        {
            // This is a case-insensitive substring test on the whole answer text.
            return message.ToLower().Contains("unrecognized");
        }

        /// <summary>
        /// Подбирает нужную команду для сброса в зависимости от введенной
        /// </summary>
        private String GetResetNeedCommand(String commandText)
        {
            // Only an exact whole-line match counts. Null means no reset is needed.
            var command = _resetNeedCommands.FirstOrDefault(
                commanString => commandText == commanString.ToUpper());

            // RELOAD only counts as needing a reset when the device reports the FullReload
            // feature.
            if (command == "RELOAD" && !_featureMap.HasFeature(FeatureType.FullReload))
                return null;

            return command;
        }

        /// <summary>
        /// Обработчик команды открывающей файл со скриптом
        /// </summary>
        private void OpenScriptFile()
        {
            var ofd = _metroDialogManager.ShowOpenFileDialog(ApplicationGlobalSettings.TextFileFilter, _currentScriptDirectory);

            if (ofd != null)
            {
                // The folder is reused by both file dialogs and saved with the settings. Opening a
                // script switches to multi-line input and turns off erase mode so the script
                // survives a run.
                _currentScriptDirectory = Path.GetDirectoryName(ofd.FileName);
                ShellInputText = File.ReadAllText(ofd.FileName);

                IsEraseModeEnabled = false;
                IsMultiLineInputEnabled = true;
            }
        }

        /// <summary>
        /// Обработчик команды сохранняющей в фай список комманд, введенный пользователем
        /// </summary>
        private void SaveScriptFile()
        {
            var sfd = _metroDialogManager.ShowSaveFileDialog(ApplicationGlobalSettings.TextFileFilter, _currentScriptDirectory, "CommandFile.txt");

            if (sfd != null)
            {
                _currentScriptDirectory = Path.GetDirectoryName(sfd.FileName);
                File.WriteAllText(sfd.FileName, ShellInputText);
            }
        }

        /// <summary>
        /// Обработчик команды открывающей папку со свежими логами
        /// </summary>
        private void OpenLogFolder()
        {
            var logPath = _logService.GetRecentLogDirectory();

            // Nothing happens when there is no recent log directory.
            if (logPath != null) 
                Process.Start(new ProcessStartInfo(logPath) { UseShellExecute = true });
        }

        /// <summary>
        /// Обработчик команды переключения диагностического режима
        /// </summary>
        private void SwitchDiagnosticMode()
        {
            // This changes only the local flag; no device call is made here.
            IsDiagnosticModeEnabled = !IsDiagnosticModeEnabled;
        }

        /// <summary>
        /// Обработчик команды отправки комманды состояния на устройство
        /// </summary>
        private void SendStatus()
        {
            // This also replaces the current input text and is dropped while another input is in
            // progress.
            ShellInputText = "STATUS";
            ProcessShellInput();
        }

        /// <summary>
        /// Включение/выключение отладочного режима
        /// </summary>
        private async void SwitchDebugMode(Boolean isDebugModeEnabled)
        {
            var dialogTitle = Resources.CommandShell_DebugMode_Dialog_Header;

            String dialogMessage;

            if (isDebugModeEnabled)
            {
                dialogMessage = Resources.CommandShell_DebugMode_Enable_DialogProgressMessage;
            }
            else
            {
                dialogMessage = Resources.CommandShell_DebugMode_Disable_DialogProgressMessage;
            }

            // The progress dialog is opened outside the try block and closed after the catch, so
            // it closes even when the switch throws.
            var dialog = await _metroDialogManager.ShowProgressDialogAsync(dialogTitle, dialogMessage, false);
            dialog.SetIndeterminate();

            try
            {

            if (isDebugModeEnabled)
            {
                // Subscribers are told before the device is switched on and only after it is
                // switched off, so their debug state covers the whole time the device is in debug
                // mode.
                Messenger.Default.Send(true, "DebugModeStateSwitched");
                await _deviceService.SwitchDebugModeAsync(true);
            }
            else
            {
                await _deviceService.SwitchDebugModeAsync(false);
                Messenger.Default.Send(false, "DebugModeStateSwitched");
            }

            _conditionalVisibilityService.UpdateVisibilityStrategy(
                isDebugModeEnabled, VisibilityConditionType.DebugMode);
            // This sends the current property, which may differ from the argument if the property
            // changed during the awaits.
            Messenger.Default.Send(IsDebugModeEnabled, "PrintDebugModeState");

            if (IsDebugModeEnabled)
            {
                // NOTE: вывод информации об устройсве
                var deviceModel = "unknown";
                var firmwareVersion = "unknown";

                var identification = _deviceService.DeviceIdentification;
                if (identification != null)
                {
                    deviceModel = identification.DeviceType.ToString().ToUpper();

                    // For example, "ADM700" becomes "ADM700_3G" when the feature map reports 3G
                    // support.
                    if (identification.DeviceType == DeviceType.Adm700 &&
                        _featureMap.Has3GSupport)
                    {
                        deviceModel += "_3G";
                    }

                    // For example, firmware 0x2A with minor version 3 gives "0x2A.3", and with
                    // minor version 0 gives "0x2A". X2 pads to two digits, so 5 gives "0x05".
                    if (identification.MinorFirmwareVersion != 0)
                    {
                        firmwareVersion = String.Format("0x{0:X2}.{1}",
                            identification.FirmwareVersion, identification.MinorFirmwareVersion);
                    }
                    else
                    {
                        firmwareVersion = string.Format("0x{0:X2}", identification.FirmwareVersion);
                    }

                    if (_featureMap.HasFeature(FeatureType.A7672_ModuleVersionRequestSupport))
                    {
                        await _deviceService.GetA7672ModuleVersion();
                    }

                    if (_featureMap.HasFeature(FeatureType.MC60_ModuleVersionRequestSupport))
                    {
                        await _deviceService.GetMC60ModuleVersion();
                    }
                }

                var imeiString = _deviceService.ImeiString;

                if (imeiString == null)
                    imeiString = "null";

                // For example, "ADM700_3G, 0x2A.3 IMEI: null" when the IMEI is unknown.
                var message = String.Concat(deviceModel, ", ", firmwareVersion, " IMEI: ", imeiString);
                Messenger.Default.Send(message, "ShellOutputReadyToPrint");
            }
            }
            catch (Exception ex)
            {
                _errorLogger.Error(ex, "Ошибка при переключении отладочного режима");
            }

            await dialog.CloseSafeAsync();

            // После выключения отладочного режима нужно прочитать конфигурацию, если она ещё не прочитана
            if (_configurationService.CurrentConfiguration == null && !IsDebugModeEnabled && _isDevicePreparedForWork)
                Messenger.Default.Send<Object>(null, "ReadConfigurationAfterSuccessfullAuthorization");                    
                
            IsShellInputFocused = true;
        }

        /// <summary>
        /// Обработчик команда, которая отправляет последние логи в техподдержку
        /// </summary>
        private async void SendLogsToSupport()
        {
            try
            {
                // This disables the command while archiving and sending, and the finally block
                // re-enables it even if a step throws.
                CanSendLogsToSupport = false;

                var archiveLogPath = await ArchiveRecentLogs();

                if (archiveLogPath != null)
                {
                    await SendLogsToSupportInternal(archiveLogPath);
                }
            }
            finally
            {
                CanSendLogsToSupport = true;
            }
        }

        /// <summary>
        /// Помещает последние логи в архив
        /// </summary>
        /// <returns>Имя файла архива с логами или NULL</returns>
        private async Task<String> ArchiveRecentLogs()
        {
            ProgressDialogController progressDialog =
                await _metroDialogManager.ShowProgressDialogAsync(
                    Resources.CommandShell_LogsArchiving_Dialog_Title,
                    Resources.CommandShell_SendLogsToSupport_ArchiveProgress_Dialog_Message,
                    false);

            progressDialog.SetIndeterminate();

            String resultFileName = null;

            try
            {
                // Compression failures are logged and leave the result null, which shows the
                // failure dialog and makes the caller skip sending.
                resultFileName = await _logService.CompressRecentLogDirectoryAsync();
            }
            catch (Exception ex)
            {
                _errorLogger.Error(ex, "Ошибка при архивировании логов перед отправкой в техподдержку");
            }

            // The progress dialog is closed before any message dialog is shown.
            await progressDialog.CloseSafeAsync();

            if (resultFileName == null)
            {
                await _metroDialogManager.ShowMessageDialogAsync(
                    Resources.CommandShell_LogsArchiving_Dialog_Title,
                    Resources.CommandShell_SendLogsToSupport_ArchiveFail_Dialog_Message,
                    System.Windows.MessageBoxButton.OK);
            }

            return resultFileName;
        }

        /// <summary>
        /// Отправляет файл с логами в техподдержку
        /// </summary>
        /// <param name="archiveLogPath">Файл с логами</param>
        private async Task SendLogsToSupportInternal(String archiveLogPath)
        {
            var sent = false;

            try
            {                
                await _dialogService.ShowFeedbackSendingDialogAsync(archiveLogPath, true);

                // The flag means only that the dialog call returned without throwing.
                sent = true;
            }
            catch (Exception ex)
            {
                _errorLogger.Error(ex, "Ошибка при отправке логов в техподдержку");
            }

            if (!sent)
            {
                await _metroDialogManager.ShowMessageDialogAsync(
                    Resources.CommandShell_SendLogsToSupport_Dialog_Title,
                    Resources.CommandShell_SendLogsToSupport_SendFail_Dialog_Message,
                    System.Windows.MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Выход их режима отладки
        /// </summary>
        private void QuitDebugMode()
        {
            // This acts only while debug mode is on. The setter starts the device switch, and all
            // debug message types are then turned off.
            if (IsDebugModeEnabled)
            {
                IsDebugModeEnabled = false;
                Messenger.Default.Send<Object>(null, "DisableAllDebugMessages");
            }
        }
    }
}
