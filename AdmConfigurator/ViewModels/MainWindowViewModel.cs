using System;
using System.Windows;
using System.Windows.Input;
using AdmConfigurator.Controls.DeviceVisibility;
using AdmConfigurator.Controls.Validation;
using AdmConfigurator.Models;
using AdmConfigurator.Models.Application;
using AdmConfigurator.Models.Application.Service;
using AdmConfigurator.Models.Authorization.Service;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Core;
using AdmConfigurator.Models.Logging;
using AdmConfigurator.Models.Update.Configurator;
using AdmConfigurator.Models.Update.Firmware;
using AdmConfigurator.Models.Update.Service;
using AdmConfigurator.MVVM;
using AdmConfigurator.MVVM.Dialogs;
using AdmConfigurator.ViewModels.CommandShell;
using AdmConfigurator.ViewModels.Device;
using AdmConfigurator.ViewModels.Events;
using AdmConfigurator.ViewModels.Monitoring;
using AdmConfigurator.ViewModels.Notifications;
using AdmConfigurator.ViewModels.PostConnectionWarning;
using AdmConfigurator.ViewModels.Sensors;
using AdmConfigurator.ViewModels.Server;
using AdmConfigurator.ViewModels.Status;
using AdmConfigurator.ViewModels.Timers;
using AdmConfigurator.ViewModels.Track;
using AdmConfigurator.ViewModels.Update;
using GalaSoft.MvvmLight.Messaging;

namespace AdmConfigurator.ViewModels
{
	/// <summary>
	/// Класс главного окна приложения.
	/// </summary>
	internal class MainWindowViewModel : ViewModelBase
	{
		/// <summary>
		/// Открыто ли боковое всплывающее меню уведомлений.
		/// </summary>
		private bool _notificationFlyoutIsOpen;

		/// <summary>
		/// Координата верхнего края окна.
		/// </summary>
		private double _windowTop;

		/// <summary>
		/// Координата левого края окна.
		/// </summary>
		private double _windowLeft;

		/// <summary>
		/// Ширина окна.
		/// </summary>
		private double _windowWidth;

		/// <summary>
		/// Высота окна.
		/// </summary>
		private double _windowHeight;

		/// <summary>
		/// Разрешены ли анимации интерфейса.
		/// </summary>
		private bool _isAnimationEnabled;

		/// <summary>
		/// Подключено ли устройство.
		/// </summary>
		private bool _isDeviceConnected;

		/// <summary>
		/// Вью-модель информационной панели в нижней части приложения.
		/// </summary>
		private StatusBarViewModel _statusBarViewModel;

		/// <summary>
		/// Вью-модель вкладки видимости параметров устройства.
		/// </summary>
		private SettingsTabViewModel _settingsTabViewModel;

		/// <summary>
		/// Вью-модель вкладки профилей конфигурации.
		/// </summary>
		private ConfigurationMenuViewModel _configurationMenuViewModel;

		/// <summary>
		/// Вью-модель вкладки обновления прошивки устройства по Usb.
		/// </summary>
		private UpdateFirmwareViewModel _updateFirmwareViewModel;

		/// <summary>
		/// Вью-модель отображения рамки ожидания usb-устройства.
		/// </summary>
		private UsbDeviceWaitingViewModel _usbDeviceWaitingViewModel;

		/// <summary>
		/// Заголовок окна.
		/// </summary>
		private string _title;

		/// <summary>
		/// Вью-модель страницы нотификации об наличии обновления прошивки.
		/// </summary>
		private FirmwareUpdateNotificationViewModel _firmwareUpdateNotificationViewModel;

		/// <summary>
		/// Вью-модель страницы нотификации об наличии обновления конфигуратора.
		/// </summary>
		private ConfiguratorUpdateNotificationViewModel _configuratorUpdateNotificationViewModel;

		/// <summary>
		/// Необходимо ли отображать окно взаимодействия с пользователем после подключения устройства.
		/// </summary>
		private bool _needShowPostConnectionWarningView;

		/// <summary>
		/// Вью-модель окна взаимодействия с пользователем после подключения устройства.
		/// </summary>
		private PostConnectionWarningViewModel _postConnectionWarningViewModel;

		/// <summary>
		/// Команда закрытия окна.
		/// </summary>
		private ICommand _onClosingCommand;

		/// <summary>
		/// Команда переключения режима отладки конфигуратора по нажатию соответствующего хоткея.
		/// </summary>
		private ICommand _hotkeyDebugSwitchCommand;

		/// <summary>
		/// Сервис устройства.
		/// </summary>
		private readonly IDeviceService _deviceService;

		/// <summary>
		/// Сервис приложения.
		/// </summary>
		private readonly IApplicationService _applicationService;

		/// <summary>
		/// Обновлятор прошивки.
		/// </summary>
		private readonly IFirmwareUpdater _firmwareUpdater;

		/// <summary>
		/// Открыто ли боковое всплывающее меню уведомлений.
		/// </summary>
		public bool NotificationFlyoutIsOpen
		{
			get
			{
				return _notificationFlyoutIsOpen;
			}
			set
			{
				if (_notificationFlyoutIsOpen == value)
				{
					return;
				}

				_notificationFlyoutIsOpen = value;

				RaisePropertyChanged("NotificationFlyoutIsOpen");
			}
		}

		/// <summary>
		/// Координата верхнего края окна.
		/// </summary>
		public double WindowTop
		{
			get
			{
				return _windowTop;
			}
			set
			{
				// Moves under one unit are ignored, measured against the stored value rather than
				// the previous input. From 100, a value of 100.5 is dropped but 101 is accepted.
				// The same rule applies to WindowLeft, WindowWidth and WindowHeight.
				if (Math.Abs(_windowTop - value) < 1)
				{
					return;
				}

				_windowTop = value;

				RaisePropertyChanged("WindowTop");
			}
		}

		/// <summary>
		/// Координата левого края окна.
		/// </summary>
		public double WindowLeft
		{
			get
			{
				return _windowLeft;
			}
			set
			{
				if (Math.Abs(_windowLeft - value) < 1)
				{
					return;
				}

				_windowLeft = value;

				RaisePropertyChanged("WindowLeft");
			}
		}

		/// <summary>
		/// Ширина окна.
		/// </summary>
		public double WindowWidth
		{
			get
			{
				return _windowWidth;
			}
			set
			{
				if (Math.Abs(_windowWidth - value) < 1)
				{
					return;
				}

				_windowWidth = value;
				RaisePropertyChanged("WindowWidth");
			}
		}

		/// <summary>
		/// Высота окна.
		/// </summary>
		public double WindowHeight
		{
			get
			{
				return _windowHeight;
			}
			set
			{
				if (Math.Abs(_windowHeight - value) < 1)
				{
					return;
				}

				_windowHeight = value;

				RaisePropertyChanged("WindowHeight");
			}
		}

		/// <summary>
		/// Разрешены ли анимации интерфейса.
		/// </summary>
		public bool IsAnimationEnabled
		{
			get
			{
				return _isAnimationEnabled;
			}
			set
			{
				if (value == _isAnimationEnabled)
				{
					return;
				}

				_isAnimationEnabled = value;

				RaisePropertyChanged("IsAnimationEnabled");
			}
		}

		/// <summary>
		/// Подключено ли устройство.
		/// </summary>
		public bool IsDeviceConnected
		{
			get
			{
				return _isDeviceConnected;
			}
			set
			{
				if (value == _isDeviceConnected)
				{
					return;
				}

				_isDeviceConnected = value;

				RaisePropertyChanged("IsDeviceConnected");
			}
		}

		/// <summary>
		/// Вью-модель информационной панели в нижней части приложения.
		/// </summary>
		public StatusBarViewModel StatusBarViewModel
		{
			get
			{
				return _statusBarViewModel;
			}
			set
			{
				// There is no equality check here, so every assignment raises PropertyChanged,
				// even with the same instance.
				_statusBarViewModel = value;

				RaisePropertyChanged("StatusBarViewModel");
			}
		}

		/// <summary>
		/// Вью-модель вкладки видимости параметров устройства.
		/// </summary>
		public SettingsTabViewModel SettingsTabViewModel
		{
			get
			{
				return _settingsTabViewModel;
			}
			set
			{
				_settingsTabViewModel = value;

				RaisePropertyChanged("SettingsTabViewModel");
			}
		}

		/// <summary>
		/// Вью-модель вкладки профилей конфигурации.
		/// </summary>
		public ConfigurationMenuViewModel ConfigurationMenuViewModel
		{
			get
			{
				return _configurationMenuViewModel;
			}
			set
			{
				if (Equals(value, _configurationMenuViewModel))
				{
					return;
				}

				_configurationMenuViewModel = value;

				RaisePropertyChanged("ConfigurationMenuViewModel");
			}
		}

		/// <summary>
		/// Вью-модель вкладки обновления прошивки устройства по Usb.
		/// </summary>
		public UpdateFirmwareViewModel UpdateFirmwareViewModel
		{
			get
			{
				return _updateFirmwareViewModel;
			}
			set
			{
				if (Equals(value, _updateFirmwareViewModel))
				{
					return;
				}

				_updateFirmwareViewModel = value;

				RaisePropertyChanged("UpdateFirmwareViewModel");
			}
		}

		/// <summary>
		/// Вью-модель отображения рамки ожидания usb-устройства.
		/// </summary>
		public UsbDeviceWaitingViewModel UsbDeviceWaitingViewModel
		{
			get
			{
				return _usbDeviceWaitingViewModel;
			}
			set
			{
				// ReferenceEquals bypasses any overridden Equals, so only a different instance
				// raises the notification.
				if (ReferenceEquals(_usbDeviceWaitingViewModel, value))
				{
					return;
				}

				_usbDeviceWaitingViewModel = value;

				RaisePropertyChanged("UsbDeviceWaitingViewModel");
			}
		}

		/// <summary>
		/// Заголовок окна.
		/// </summary>
		public string Title
		{
			get
			{
				return _title;
			}
			set
			{
				if (value == _title)
				{
					return;
				}

				_title = value;

				RaisePropertyChanged("Title");
			}
		}

		/// <summary>
		/// Вью-модель страницы нотификации об наличии обновления прошивки.
		/// </summary>
		public FirmwareUpdateNotificationViewModel FirmwareUpdateNotificationViewModel
		{
			get
			{
				return _firmwareUpdateNotificationViewModel;
			}
			set
			{
				if (ReferenceEquals(_firmwareUpdateNotificationViewModel, value))
				{
					return;
				}

				_firmwareUpdateNotificationViewModel = value;

				RaisePropertyChanged("FirmwareUpdateNotificationViewModel");
			}
		}

		/// <summary>
		/// Вью-модель страницы нотификации об наличии обновления конфигуратора.
		/// </summary>
		public ConfiguratorUpdateNotificationViewModel ConfiguratorUpdateNotificationViewModel
		{
			get
			{
				return _configuratorUpdateNotificationViewModel;
			}
			set
			{
				if (ReferenceEquals(_configuratorUpdateNotificationViewModel, value))
				{
					return;
				}

				_configuratorUpdateNotificationViewModel = value;

				RaisePropertyChanged("ConfiguratorUpdateNotificationViewModel");
			}
		}

		/// <summary>
		/// Необходимо ли отображать окно взаимодействия с пользователем после подключения устройства.
		/// </summary>
		public bool NeedShowPostConnectionWarningView
		{
			get
			{
				return _needShowPostConnectionWarningView;
			}
			set
			{
				if (value == _needShowPostConnectionWarningView)
				{
					return;
				}

				_needShowPostConnectionWarningView = value;

				RaisePropertyChanged("NeedShowPostConnectionWarningView");
			}
		}

		/// <summary>
		/// Вью-модель окна взаимодействия с пользователем после подключения устройства.
		/// </summary>
		public PostConnectionWarningViewModel PostConnectionWarningViewModel
		{
			get
			{
				return _postConnectionWarningViewModel;
			}
			set
			{
				if (Equals(value, _postConnectionWarningViewModel))
				{
					return;
				}

				_postConnectionWarningViewModel = value;

				RaisePropertyChanged("PostConnectionWarningViewModel");
			}
		}

		/// <summary>
		/// Команда закрытия окна.
		/// </summary>
		public ICommand OnClosingCommand
		{
			get
			{
				// Created once, with no can-execute, so the command is always enabled.
				return _onClosingCommand ?? (_onClosingCommand = new RelayCommand(OnClosing));
			}
		}

		/// <summary>
		/// Команда переключения режима отладки конфигуратора по нажатию соответствующего хоткея.
		/// </summary>
		public ICommand HotkeyDebugSwitchCommand
		{
			get
			{
				return _hotkeyDebugSwitchCommand ?? (_hotkeyDebugSwitchCommand = new RelayCommand(SwitchHotkeyDebugMode));
			}
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="applicationService">Сервис приложения.</param>
		/// <param name="dialogService">Сервис диалоговых окон.</param>
		/// <param name="metroDialogManager">Management-объект окон диалогов в стиле Metro.</param>
		/// <param name="deviceService">Сервис устройства.</param>
		/// <param name="configurationService">Сервис конфигураций.</param>
		/// <param name="authorizationService">Сервис авторизации.</param>
		/// <param name="updateService">Сервис обновлений.</param>
		/// <param name="uiUpdateTimer">Таймер обновления пользовательского интерфейса.</param>
		/// <param name="validationService">Сервис валидации.</param>
		/// <param name="logService">Сервис логирования.</param>
		/// <param name="imeiTimer">Таймер обновления imei устройства.</param>
		/// <param name="conditionalVisibilityService">Сервис условного отображения.</param>
		public MainWindowViewModel(IApplicationService applicationService, IDialogService dialogService, IMetroDialogManager metroDialogManager, IDeviceService deviceService, IConfigurationService configurationService, IAuthorizationService authorizationService, IUpdateService updateService, IUserInterfaceTimer uiUpdateTimer, IValidationService validationService, ILogService logService, IUserInterfaceTimer imeiTimer, IConditionalVisibilityService conditionalVisibilityService)
		{
			// The field already defaults to false, so this raises nothing.
			NotificationFlyoutIsOpen = false;

			_applicationService = applicationService;
			// Fetched once, and this same reference is passed to every child view model that needs
			// a firmware updater.
			_firmwareUpdater = updateService.GetFirmwareUpdater();

			_deviceService = deviceService;
			// Through this handler, the device service holds a reference to this view model for as
			// long as the subscription exists.
			_deviceService.DeviceDisconnected += OnDeviceDisconnected;

			IsDeviceConnected = false;

			IsAnimationEnabled = applicationService.IsAnimationEnabled;

			NeedShowPostConnectionWarningView = false;

			Title = GetTitleFromAssemblyVersion();

			// Delivery depends on both the token string and the payload type. A sender must use
			// the exact token and the registered type. For example, Send<bool> under
			// "ChangeNotificationFlyoutState" does not reach the bool? handler.
			Messenger.Default.Register<object>(this, "UpdatingFirmwareToSelected", OnUpdatingFirmwareToSelected);
			Messenger.Default.Register<object>(this, "UpdateFirmwareToActualByUsb", OnUpdateFirmwareToActualByUsb);
			Messenger.Default.Register<object>(this, "DeviceIsPreparedForWork", OnDevicePrepared);
			Messenger.Default.Register<bool?>(this, "ChangeNotificationFlyoutState", OnChangeNotificationFlyoutState);

			// The payload is discarded; only the arrival of the message matters.
			Messenger.Default.Register<object>(this, "DeviceIsNotRespondingToPolling", o => OnDeviceIsNotResponding());

			Messenger.Default.Register<PostConnectionWarningType>(this, "ShowPostConnectionWarning", OnShowPostConnectionWarning);

			Messenger.Default.Register<bool>(this, "AnimationSettingChanged", OnAnimationSettingsChanged);

			// The loaded values pass through the one-unit threshold starting from 0. A stored Left
			// of 0.4 therefore stays 0 and raises nothing.
			InitializeWindowSize();

			IConfiguratorUpdater configuratorUpdater = updateService.GetConfiguratorUpdater();

			// Registrations above come first. Because the messenger delivers synchronously,
			// messages sent while children are constructed already reach this view model. The two
			// timers share one interface and are matched by position, so imeiTimer must come
			// before uiUpdateTimer.
			InitializeChildViewModels(applicationService, dialogService, metroDialogManager, configurationService, authorizationService, configuratorUpdater, validationService, logService, imeiTimer, uiUpdateTimer, conditionalVisibilityService);
		}

		/// <summary>
		/// Открыть-закрыть всплывающую панель уведомлений.
		/// </summary>
		/// <param name="state">Новое состояние открытия всплывающей панели уведомлений.</param>
		private void OnChangeNotificationFlyoutState(bool? state)
		{
			// A null payload toggles the panel, and a value sets it explicitly.
			if (!state.HasValue)
			{
				NotificationFlyoutIsOpen = !NotificationFlyoutIsOpen;
			}
			else
			{
				NotificationFlyoutIsOpen = state.Value;
			}
		}

		/// <summary>
		/// Устройство готово к работе.
		/// </summary>
		/// <param name="obj">Параметр.</param>
		private void OnDevicePrepared(object obj)
		{
			// The connected flag is raised only by this message, not by the physical connection
			// itself.
			IsDeviceConnected = true;
			NotificationFlyoutIsOpen = false;
		}

		/// <summary>
		/// Произошло отключение устройства.
		/// </summary>
		/// <param name="sender">Отправитель события.</param>
		/// <param name="e">Параметры события.</param>
		private void OnDeviceDisconnected(object sender, EventArgs e)
		{
			// The warning view is hidden too, so it appears after the next connection only if a
			// new ShowPostConnectionWarning message arrives.
			IsDeviceConnected = false;
			NotificationFlyoutIsOpen = false;
			NeedShowPostConnectionWarningView = false;
		}

		/// <summary>
		/// Выполняется обновление прошивки устройства до целевой версии по USB.
		/// </summary>
		/// <param name="obj">Параметр.</param>
		private void OnUpdateFirmwareToActualByUsb(object obj)
		{
			/// На момент старта обновления по Usb устройство считается отключенным.
			/// Если процесс перепрошивки прошёл корректно, то система ожидает снова подключения usb-устройства для подключения к ПО конфигуратора.
			IsDeviceConnected = false;
		}

		/// <summary>
		/// Выполняется обновление прошивки устройства до выбранной по списку версии.
		/// </summary>
		/// <param name="obj">Параметр.</param>
		private void OnUpdatingFirmwareToSelected(object obj)
		{
			/// На момент старта обновления прошивки устройство считается отключенным.
			/// Если процесс перепрошивки отработал корректно, то система попытается подключиться к устройству для работы с ПО конфигуратора.
			IsDeviceConnected = false;
		}

		/// <summary>
		/// Устройство не отвечает на запросы приложения.
		/// </summary>
		private void OnDeviceIsNotResponding()
		{
			/// В случае ошибки взаимодействия сервиса устройства с Embedded-частью отметим, что устройство было отключено,
			/// чтобы весь UI обновился по этому признаку и программа перешла в режим ожидания подлючения нового usb-устройства.
			IsDeviceConnected = false;
		}

		/// <summary>
		/// Выполнить завершающие операции при закрытии приложения.
		/// </summary>
		/// <param name="obj">Параметры.</param>
		private void OnClosing(object obj)
		{
			/// Тут нужно сохранить состояние окна: размер и положение.

			Size size = new Size(WindowWidth, WindowHeight);
			// These are the stored values, which can lag the real window by less than one unit
			// because of the setter threshold.
			Point location = new Point(WindowLeft, WindowTop);

			_applicationService.SaveWindowSize(size, location);
		}

		/// <summary>
		/// Отобразить предупреждение пользователю после подключения устройства.
		/// </summary>
		/// <param name="postConnectionWarningType">Требуемый для отображения тип предупреждения.</param>
		private void OnShowPostConnectionWarning(PostConnectionWarningType postConnectionWarningType)
		{
			// Any type other than None shows the view. The type itself is not stored here.
			NeedShowPostConnectionWarningView = postConnectionWarningType != PostConnectionWarningType.None;
		}

		/// <summary>
		/// Инициализировать дочерние вью-модели.
		/// </summary>
		/// <param name="applicationService">Сервис приложения.</param>
		/// <param name="dialogService">Сервис диалоговых окон.</param>
		/// <param name="metroDialogManager">Manager-объект Metro диалоговых окон.</param>
		/// <param name="configurationService">Сервис конфигураций.</param>
		/// <param name="authorizationService">Сервис авторизации.</param>
		/// <param name="configuratorUpdater">Обновлятор конфигуратора.</param>
		/// <param name="validationService">Сервис валидации.</param>
		/// <param name="logService">Сервис логирования.</param>
		/// <param name="imeiTimer">Таймер обновления imei устройства.</param>
		/// <param name="uiUpdateTimer">Таймер обновления пользовательского интерфейса.</param>
		/// <param name="conditionalVisibilityService">Сервис условного отображения.</param>
		private void InitializeChildViewModels(IApplicationService applicationService, IDialogService dialogService, IMetroDialogManager metroDialogManager, IConfigurationService configurationService, IAuthorizationService authorizationService, IConfiguratorUpdater configuratorUpdater, IValidationService validationService, ILogService logService, IUserInterfaceTimer imeiTimer, IUserInterfaceTimer uiUpdateTimer, IConditionalVisibilityService conditionalVisibilityService)
		{
			UsbDeviceWaitingViewModel = new UsbDeviceWaitingViewModel(_deviceService, configurationService, authorizationService, metroDialogManager, _firmwareUpdater, imeiTimer, uiUpdateTimer, conditionalVisibilityService, applicationService);

			PostConnectionWarningViewModel = new PostConnectionWarningViewModel(_deviceService, authorizationService, configurationService, metroDialogManager);

			SettingsTabViewModel = new SettingsTabViewModel(metroDialogManager, _deviceService, applicationService, authorizationService, _firmwareUpdater, logService, configurationService, conditionalVisibilityService, dialogService, uiUpdateTimer);
			// If uiUpdateTimer is another IUserInterfaceTimer implementation, the cast yields null
			// and StatusBarViewModel receives null.
			StatusBarViewModel = new StatusBarViewModel(_deviceService, dialogService, metroDialogManager, authorizationService, _firmwareUpdater, configurationService, uiUpdateTimer as UIUpdateTimer, applicationService);

			ConfigurationMenuViewModel = new ConfigurationMenuViewModel(metroDialogManager, _deviceService, configurationService, uiUpdateTimer, conditionalVisibilityService, logService);
			UpdateFirmwareViewModel = new UpdateFirmwareViewModel(_deviceService, _firmwareUpdater, metroDialogManager, uiUpdateTimer);
			FirmwareUpdateNotificationViewModel = new FirmwareUpdateNotificationViewModel(_firmwareUpdater, dialogService, applicationService, metroDialogManager, _deviceService);
			ConfiguratorUpdateNotificationViewModel = new ConfiguratorUpdateNotificationViewModel(applicationService, dialogService, metroDialogManager, configuratorUpdater);
		}

		/// <summary>
		/// Обработать изменение настройки анимаций интерфейса.
		/// </summary>
		/// <param name="isAnimationEnabled">Включены ли анимации интерфейса.</param>
		private void OnAnimationSettingsChanged(bool isAnimationEnabled)
		{
			IsAnimationEnabled = isAnimationEnabled;
		}

		/// <summary>
		/// Инициализировать размер окна.
		/// </summary>
		private void InitializeWindowSize()
		{
			Size windowSize;
			Point windowLocation;

			// Both values come back through out parameters and are applied through the setters
			// below.
			_applicationService.LoadWindowSize(out windowSize, out windowLocation);

			WindowWidth = windowSize.Width;
			WindowHeight = windowSize.Height;

			WindowLeft = windowLocation.X;
			WindowTop = windowLocation.Y;
		}

		/// <summary>
		/// Получить заголовок из версии сборки приложения.
		/// </summary>
		/// <returns>Сформированный заголовок приложения в формате: GalvaTra x.x.x.</returns>
		private string GetTitleFromAssemblyVersion()
		{
			Version applicationVersion = _applicationService.ShortApplicationVersion;

			// Version.ToString prints only the components the version defines, so 1.2.3 stays
			// three parts and 1.2 stays two.
			return string.Format("GalvaTra {0}", applicationVersion);
		}

		/// <summary>
		/// Переключить режим работы отладки конфигуратора по нажатию соответствующей горячей клавиши.
		/// </summary>
		/// <param name="parameter">Целевой строковый режим при нажатии горячей клавиши.</param>
		private void SwitchHotkeyDebugMode(object parameter)
		{
			// The parameter must be a HotkeyDebugMode. Null or an unrelated type throws when
			// unboxed.
			HotkeyDebugMode hotkeyDebugMode = (HotkeyDebugMode)parameter;
			// The payload type is inferred as HotkeyDebugMode, so receivers must register that
			// type under this token.
			Messenger.Default.Send(hotkeyDebugMode, "HotkeyDebugModeSwitched");
		}
	}
}
