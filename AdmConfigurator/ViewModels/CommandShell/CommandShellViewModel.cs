/*
 * Builds the command shell panel from three child view models, giving each the services it needs
 * and exposing them as notifying properties for the view to bind. All three receive the same
 * device service instance, so input, printed output and debug messages work on one connection.
 * Only the input view model also gets the dialog, logging, visibility, configuration and timer
 * services.
 */
using AdmConfigurator.Controls.DeviceVisibility;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Logging;
using AdmConfigurator.MVVM;
using AdmConfigurator.MVVM.Dialogs;
using AdmConfigurator.ViewModels.Timers;

namespace AdmConfigurator.ViewModels.CommandShell
{
    /// <summary>
    /// Класс вьюмодели панели команд принтера
    /// </summary>
    internal class CommandShellViewModel : ViewModelBase
    {
        #region Fields
        
        /// <summary>
        /// Backing fields for the child panels, set only through the properties so bindings receive
        /// change notifications.
        /// </summary>
        private CommandShellInputViewModel _commandShellInputViewModel;
        private CommandShellOutputViewModel _commandShellOutputViewModel;
        private CommandShellDebugMessageViewModel _commandShellDebugMessageViewModel;

        #endregion

        #region Interface

        /// <summary>
        /// Вьюмодель панели ввода
        /// </summary>
        public CommandShellInputViewModel CommandShellInputViewModel
        {
            get
            {
                return _commandShellInputViewModel;
            }
            set
            {
                // The equality check skips the notification when the same instance is assigned
                // again; all three setters follow this pattern.
                if (Equals(value, _commandShellInputViewModel))
                {
                    return;
                }
                _commandShellInputViewModel = value;
                RaisePropertyChanged(@"CommandShellInputViewModel");
            }
        }

        /// <summary>
        /// Вьюмодель панели вывода
        /// </summary>
        public CommandShellOutputViewModel CommandShellOutputViewModel
        {
            get
            {
                return _commandShellOutputViewModel;
            }
            set
            {
                if (Equals(value, _commandShellOutputViewModel))
                {
                    return;
                }
                _commandShellOutputViewModel = value;
                RaisePropertyChanged(@"CommandShellOutputViewModel");
            }
        }

        /// <summary>
        /// Вьюмодель панели асинхронных сообщений
        /// </summary>
        public CommandShellDebugMessageViewModel CommandShellDebugMessageViewModel
        {
            get
            {
                return _commandShellDebugMessageViewModel;
            }
            set
            {
                if (Equals(value, _commandShellDebugMessageViewModel))
                {
                    return;
                }
                _commandShellDebugMessageViewModel = value;
                RaisePropertyChanged(@"CommandShellDebugMessageViewModel");
            }
        }

        /// <summary>
        /// Конструктор, устанавливающий зависимости
        /// </summary>
        /// <param name="metroDialogManager">Менеджер диалоговых окон</param>
        /// <param name="deviceService">Сервис устройства</param>
        /// <param name="logService">Журнал</param>
        /// <param name="conditionalVisibilityService">Сервис видимости элементов</param>
        /// <param name="dialogService">Диалоговый сервис</param>
        /// <param name="uiUpdateTimer">Таймер обновления состояния пользовательского интерфейса</param>
        public CommandShellViewModel(IMetroDialogManager metroDialogManager, IDeviceService deviceService, ILogService logService, IConditionalVisibilityService conditionalVisibilityService, IDialogService dialogService, IUserInterfaceTimer uiUpdateTimer, IConfigurationService configurationService)
        {
            // The input view model takes the services in its own parameter order, with
            // configurationService placed before uiUpdateTimer, unlike this constructor's
            // parameter list.
            CommandShellInputViewModel = new CommandShellInputViewModel(metroDialogManager, deviceService, logService, conditionalVisibilityService, dialogService, configurationService, uiUpdateTimer);
            // The output view model subscribes to device service events and messenger tokens in
            // its own constructor, so it starts collecting text as soon as this panel is built.
            CommandShellOutputViewModel = new CommandShellOutputViewModel(deviceService);
            CommandShellDebugMessageViewModel = new CommandShellDebugMessageViewModel(deviceService);
        }
        
        #endregion
    }
}
