using System;
using System.Windows.Input;
using AdmConfigurator.Controls.DeviceVisibility;
using AdmConfigurator.Models;
using AdmConfigurator.Models.Application;
using AdmConfigurator.Models.Application.Service;
using AdmConfigurator.Models.Authorization;
using AdmConfigurator.Models.Authorization.Service;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Core;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.Models.Logging;
using AdmConfigurator.Models.Update;
using AdmConfigurator.Models.Update.Firmware;
using AdmConfigurator.MVVM;
using AdmConfigurator.MVVM.Dialogs;
using AdmConfigurator.ViewModels.CommandShell;
using AdmConfigurator.ViewModels.Device;
using AdmConfigurator.ViewModels.Events;
using AdmConfigurator.ViewModels.Monitoring;
using AdmConfigurator.ViewModels.Sensors;
using AdmConfigurator.ViewModels.Server;
using AdmConfigurator.ViewModels.Timers;
using AdmConfigurator.ViewModels.Track;
using GalaSoft.MvvmLight.Messaging;

namespace AdmConfigurator.ViewModels
{
	/// <summary>
	/// Клас вью-модели вкладки видимости параметров устройства.
	/// </summary>
	class SettingsTabViewModel : ViewModelBase
	{
		/// <summary>
		/// Разрешены ли анимации интерфейса.
		/// </summary>
		private bool _isAnimationEnabled;

		/// <summary>
		/// Выбранный индекс основной вкладки.
		/// </summary>
		private int _selectedIndex;

		/// <summary>
		/// Выбранный индекс вкладки настроек устройства.
		/// </summary>
		private int _selectedSettingsTabIndex;

		/// <summary>
		/// Вью-модель конфигурации SIM-карт.
		/// </summary>
		private SimConfigurationViewModel _simConfigurationViewModel;

		/// <summary>
		/// Вью-модель конфигурации настроек подключения к серверу.
		/// </summary>
		private ServerConfigurationViewModel _serverConfigurationViewModel;

		/// <summary>
		/// Вью-модель параметров вкладки "Мониторинг".
		/// </summary>
		private MonitoringViewModel _monitoringViewModel;

		/// <summary>
		/// Вью-модель параметров вкладки "Команды".
		/// </summary>
		private CommandShellViewModel _commandShellViewModel;

		/// <summary>
		/// Вью-модель параметров вкладки "Настройка событий".
		/// </summary>
		private EventConfigurationViewModel _eventConfigurationViewModel;

		/// <summary>
		/// Параметры устройства.
		/// </summary>
		private DeviceConfigurationViewModel _deviceConfigurationViewModel;

		/// <summary>
		/// Вью-модель трековых настроек.
		/// </summary>
		private TrackConfigurationViewModel _trackConfigurationViewModel;

		/// <summary>
		/// Вью-модель датчиков и дискретных входов.
		/// </summary>
		private SensorConfigurationViewModel _sensorConfigurationViewModel;

		/// <summary>
		/// Наличие обновлений для устройства.
		/// </summary>
		private bool _isUpdateAvailable;

		/// <summary>
		/// Обновления в режиме отладчика.
		/// </summary>
		private bool _isUpdateInDebugModeEnabled;

		/// <summary>
		/// Команда обновления прошивки через Usb.
		/// </summary>
		private ICommand _updateFirmwareByUsbCommand;

		/// <summary>
		/// Команда переключения состояния пользовательского выезда уведомлений.
		/// </summary>
		private ICommand _changeNotificationFlyoutStateCommand;

		/// <summary>
		/// Выбрана ли вкладка "Команды" основного окна приложения.
		/// </summary>
		private bool _isCommandTabSelected;

		/// <summary>
		/// Сервис устройства.
		/// </summary>
		private readonly IDeviceService _deviceService;

		/// <summary>
		/// Доступность обновления для прошивки на данный момент.
		/// </summary>
		private bool _firmwareUpdateAvailable;

		/// <summary>
		/// Доступность обновления для конфигуратора на данный момент.
		/// </summary>
		private bool _configuratorUpdateAvailable;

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
		/// Выбранный индекс основной вкладки.
		/// </summary>
		public int SelectedIndex
		{
			get
			{
				return _selectedIndex;
			}
			set
			{
				if (_selectedIndex == value)
				{
					return;
				}

				_selectedIndex = value;

				RaisePropertyChanged("SelectedIndex");
			}
		}

		/// <summary>
		/// Выбранный индекс вкладки настроек устройства.
		/// </summary>
		public int SelectedSettingsTabIndex
		{
			get
			{
				return _selectedSettingsTabIndex;
			}
			set
			{
				if (_selectedSettingsTabIndex == value)
				{
					return;
				}

				_selectedSettingsTabIndex = value;

				RaisePropertyChanged("SelectedSettingsTabIndex");
			}
		}

		/// <summary>
		/// Вью-модель конфигурации SIM-карт.
		/// </summary>
		public SimConfigurationViewModel SimConfigurationViewModel
		{
			get
			{
				return _simConfigurationViewModel;
			}
			set
			{
				// This setter has no equality check, unlike most setters here, so assigning the
				// same instance still raises PropertyChanged.
				_simConfigurationViewModel = value;

				RaisePropertyChanged("SimConfigurationViewModel");
			}
		}
		
		/// <summary>
		/// Вью-модель конфигурации настроек подключения к серверу.
		/// </summary>
		public ServerConfigurationViewModel ServerConfigurationViewModel
		{
			get
			{
				return _serverConfigurationViewModel;
			}
			set
			{
				// No equality check here either, so reassigning the same instance still notifies
				// the view.
				_serverConfigurationViewModel = value;

				RaisePropertyChanged("ServerConfigurationViewModel");
			}
		}

		/// <summary>
		/// Вью-модель параметров вкладки "Мониторинг".
		/// </summary>
		public MonitoringViewModel MonitoringViewModel
		{
			get
			{
				return _monitoringViewModel;
			}
			set
			{
				if (Equals(value, _monitoringViewModel))
				{
					return;
				}

				_monitoringViewModel = value;

				RaisePropertyChanged("MonitoringViewModel");
			}
		}

		/// <summary>
		/// Вью-модель параметров вкладки "Команды".
		/// </summary>
		public CommandShellViewModel CommandShellViewModel
		{
			get
			{
				return _commandShellViewModel;
			}
			set
			{
				if (Equals(value, _commandShellViewModel))
				{
					return;
				}

				_commandShellViewModel = value;

				RaisePropertyChanged("CommandShellViewModel");
			}
		}

		/// <summary>
		/// Вью-модель параметров вкладки "Настройка событий".
		/// </summary>
		public EventConfigurationViewModel EventConfigurationViewModel
		{
			get
			{
				return _eventConfigurationViewModel;
			}
			set
			{
				if (Equals(value, _eventConfigurationViewModel))
				{
					return;
				}

				_eventConfigurationViewModel = value;

				RaisePropertyChanged("EventConfigurationViewModel");
			}
		}

		/// <summary>
		/// Параметры устройства.
		/// </summary>
		public DeviceConfigurationViewModel DeviceConfigurationViewModel
		{
			get
			{
				return _deviceConfigurationViewModel;
			}
			set
			{
				if (Equals(_deviceConfigurationViewModel, value))
				{
					return;
				}

				_deviceConfigurationViewModel = value;

				RaisePropertyChanged("DeviceConfigurationViewModel");
			}
		}

		/// <summary>
		/// Вью-модель трековых настроек.
		/// </summary>
		public TrackConfigurationViewModel TrackConfigurationViewModel
		{
			get
			{
				return _trackConfigurationViewModel;
			}
			set
			{
				// Compares references, so a distinct instance always replaces the field and
				// notifies, even if Equals is overridden.
				if (ReferenceEquals(_trackConfigurationViewModel, value))
				{
					return;
				}

				_trackConfigurationViewModel = value;

				RaisePropertyChanged("TrackConfigurationViewModel");
			}
		}

		/// <summary>
		/// Вью-модель датчиков и дискретных входов.
		/// </summary>
		public SensorConfigurationViewModel SensorConfigurationViewModel
		{
			get
			{
				return _sensorConfigurationViewModel;
			}
			set
			{
				if (ReferenceEquals(_sensorConfigurationViewModel, value))
				{
					return;
				}

				_sensorConfigurationViewModel = value;

				RaisePropertyChanged("SensorConfigurationViewModel");
			}
		}

		/// <summary>
		/// Есть ли обновления для устройства.
		/// </summary>
		public bool IsUpdateAvailable
		{
			get
			{
				return _isUpdateAvailable;
			}
			set
			{
				if (_isUpdateAvailable == value)
				{
					return;
				}

				_isUpdateAvailable = value;

				RaisePropertyChanged("IsUpdateAvailable");
			}
		}

		/// <summary>
		/// Обновления в режиме отладчика.
		/// </summary>
		public bool IsUpdateInDebugModeEnabled
		{
			get
			{
				return _isUpdateInDebugModeEnabled;
			}
			set
			{
				if (value == _isUpdateInDebugModeEnabled)
				{
					return;
				}

				_isUpdateInDebugModeEnabled = value;

				RaisePropertyChanged("IsUpdateInDebugModeEnabled");
			}
		}

		/// <summary>
		/// Команда обновления прошивки через Usb.
		/// </summary>
		public ICommand UpdateFirmwareByUsbCommand
		{
			get
			{
				// The command is created on first access and cached, so every binding gets the
				// same instance. The command parameter is ignored.
				return _updateFirmwareByUsbCommand ?? (_updateFirmwareByUsbCommand = new RelayCommand(o => UpdateFirmwareByUsb()));
			}
		}

		/// <summary>
		/// Команда переключения состояния пользовательского выезда уведомлений.
		/// </summary>
		public ICommand ChangeNotificationFlyoutStateCommand
		{
			get
			{
				// Created once on first access and cached. The command parameter is ignored.
				return _changeNotificationFlyoutStateCommand ?? (_changeNotificationFlyoutStateCommand = new RelayCommand(param => ChangeNotificationFlyoutState()));
			}
		}

		/// <summary>
		/// Выбрана ли вкладка "Команды" основного окна приложения.
		/// </summary>
		public bool IsCommandTabSelected
		{
			get
			{
				return _isCommandTabSelected;
			}
			set
			{
				if (value == _isCommandTabSelected)
				{
					return;
				}

				_isCommandTabSelected = value;

				RaisePropertyChanged("IsCommandTabSelected");

				// _deviceService is assigned only at the end of the constructor, so a change made
				// before that point is stored but not forwarded to the service.
				if (_deviceService != null)
				{
					// The service's asynchronous answer processing mode follows the Commands tab
					// selection: true while the tab is selected, false otherwise.
					_deviceService.ChangeAsyncAnswerProcessingMode(_isCommandTabSelected);
				}
			}
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="metroDialogManager">Management-класс метро диалоговых окон.</param>
		/// <param name="deviceService">Сервис взаимодействия с устройством.</param>
		/// <param name="applicationService">Сервис взаимодействия с операционной системой.</param>
		/// <param name="authorizationService">Сервис авторизации.</param>
		/// <param name="firmwareUpdater">Обновитель прошивки.</param>
		/// <param name="logService">Сервис журнала событий.</param>
		/// <param name="configurationService">Сервис конфигураций.</param>
		/// <param name="conditionalVisibilityService">Сервис условного отображения.</param>
		/// <param name="dialogService">Сервис диалогов.</param>
		/// <param name="uiUpdateTimer">Таймер обновления интерфейса пользователя.</param>
		public SettingsTabViewModel(IMetroDialogManager metroDialogManager, IDeviceService deviceService, IApplicationService applicationService, IAuthorizationService authorizationService, IFirmwareUpdater firmwareUpdater, ILogService logService, IConfigurationService configurationService, IConditionalVisibilityService conditionalVisibilityService, IDialogService dialogService, IUserInterfaceTimer uiUpdateTimer)
		{
			// This is only the initial value. Later changes arrive through the
			// AnimationSettingChanged message.
			IsAnimationEnabled = applicationService.IsAnimationEnabled;

			// Both update flags start cleared, so IsUpdateAvailable stays false until an
			// UpdateIsAvailable message or device preparation recomputes it.
			_firmwareUpdateAvailable = false;
			_configuratorUpdateAvailable = false;

			IsUpdateAvailable = false;
			// The backing field already defaults to false, so this setter returns early and
			// nothing reaches the device service.
			IsCommandTabSelected = false;

			// One feature map is fetched here and passed to every child view model that takes one,
			// so they all start from the same map.
			IFeatureMap featureMap = deviceService.GetFeatureMap();

			// Children get the deviceService parameter directly, because the _deviceService field
			// is still null at this point.
			MonitoringViewModel = new MonitoringViewModel(firmwareUpdater, featureMap);
			SimConfigurationViewModel = new SimConfigurationViewModel(configurationService, featureMap, metroDialogManager, deviceService);
			ServerConfigurationViewModel = new ServerConfigurationViewModel(deviceService, configurationService);
			CommandShellViewModel = new CommandShellViewModel(metroDialogManager, deviceService, logService, conditionalVisibilityService, dialogService, uiUpdateTimer, configurationService);
			EventConfigurationViewModel = new EventConfigurationViewModel(configurationService, featureMap);
			DeviceConfigurationViewModel = new DeviceConfigurationViewModel(deviceService, configurationService, authorizationService, dialogService, metroDialogManager, applicationService, featureMap);
			TrackConfigurationViewModel = new TrackConfigurationViewModel(configurationService, featureMap);
			SensorConfigurationViewModel = new SensorConfigurationViewModel(deviceService, configurationService, metroDialogManager, featureMap, applicationService);

			// The third argument also delivers messages of derived types. That lets an interface
			// type such as IAuthorizationStatusChangedMessage match concrete messages. The string
			// tokens must match the ones the senders use.
			Messenger.Default.Register<IAuthorizationStatusChangedMessage>(this, "AuthorizationStatusChanged", true, OnAuthorizationStatusChanged);
			Messenger.Default.Register<object>(this, "DeviceIsPreparedForWork", true, OnDevicePrepared);
			// This is registered without derived-type matching, so only messages sent exactly as
			// Tuple<UpdateType, bool> arrive.
			Messenger.Default.Register<Tuple<UpdateType, bool>>(this, "UpdateIsAvailable", OnUpdateIsAvailable);
			Messenger.Default.Register<IUserApplicationSettings>(this, "UserApplicationSettingsLoading", true, OnUserApplicationSettingsLoading);
			Messenger.Default.Register<bool>(this, "AnimationSettingChanged", OnAnimationSettingsChanged);
			Messenger.Default.Register<HotkeyDebugMode>(this, "HotkeyDebugModeSwitched", OnHotkeyDebugSwitched);

			// The payload is ignored. Any message sent as object with this token triggers the
			// navigation.
			Messenger.Default.Register<object>(this, "NavigateToAlarmNumbersConfiguration", o => OnNavigateToAlarmNumbersConfiguration());
			Messenger.Default.Register<object>(this, "NavigateToServerConfiguration", o => OnNavigateToServerConfiguration());

			_deviceService = deviceService;
			// This is paired with the detach in CleanUp.
			_deviceService.DeviceDisconnected += DeviceServiceOnDeviceDisconnected;
		}

		/// <summary>
		/// Очистка вью-модели.
		/// </summary>
		public override void CleanUp()
		{
			base.CleanUp();

			if (_deviceService != null)
			{
				// The service's event holds a reference to this instance, so the handler must be
				// detached here or the instance stays reachable.
				_deviceService.DeviceDisconnected -= DeviceServiceOnDeviceDisconnected;
			}
		}

		/// <summary>
		/// Произошло отключение устройства.
		/// </summary>
		/// <param name="sender">Отправитель.</param>
		/// <param name="eventArgs">Аргументы события.</param>
		private void DeviceServiceOnDeviceDisconnected(object sender, EventArgs eventArgs)
		{
			// После отключения устройства необходимо скрыть рамку обновления.
			IsUpdateAvailable = false;

			// The configurator flag is kept. The next RefreshUpdateAvailability, on device
			// preparation or an update message, shows the frame again if a configurator update is
			// still pending.
			_firmwareUpdateAvailable = false;
		}

		/// <summary>
		/// Запуск конфигурации устройства после успешного соединения.
		/// </summary>
		/// <param name="parameter">Входные данные.</param>
		private void OnDevicePrepared(object parameter)
		{
			// Отобразим первую вкладку интерфейса ПО конфигуратора после подключении устройства.
			if (SelectedIndex == -1)
			{
				// -1 means no tab is selected. An existing selection is left as it is.
				SelectedIndex = 0;
			}

			// Отобразим первую вкладку во вкладке настроек устройства настроек устройства.
			if (SelectedSettingsTabIndex == -1)
			{
				SelectedSettingsTabIndex = 0;
			}

			// Recomputes the frame from both flags. After a disconnect this restores it if a
			// configurator update is still pending, because the disconnect handler cleared only
			// the firmware flag.
			RefreshUpdateAvailability();
		}

		/// <summary>
		/// Изменено состояние авторизации.
		/// </summary>
		/// <param name="message">Параметры сообщения.</param>
		private void OnAuthorizationStatusChanged(IAuthorizationStatusChangedMessage message)
		{
			// Only a logout resets the selection. Logging in leaves the current tabs unchanged.
			if (!message.IsAuthorized)
			{
				// Отобразим первую вкладку интерфейса ПО конфигуратора при выходе из учётной записи (при выключении режима отладки).
				if (SelectedIndex == -1)
				{
					SelectedIndex = 0;
				}

				// Отобразим первую вкладку во вкладке настроек устройства настроек устройства при выходе из учётной записи (при выключении режима отладки).
				if (SelectedSettingsTabIndex == -1)
				{
					SelectedSettingsTabIndex = 0;
				}
			}
		}

		/// <summary>
		/// Обработать оповещение о наличии обновления для определённого типа программного обеспечения.
		/// </summary>
		/// <param name="messsage">Оповещение о наличии обновления для определённого типа ПО.</param>
		private void OnUpdateIsAvailable(Tuple<UpdateType, bool> messsage)
		{
			UpdateType updateType = messsage.Item1;
			bool updateIsAvailable = messsage.Item2;

			switch (updateType)
			{
				case UpdateType.Configurator:
					_configuratorUpdateAvailable = updateIsAvailable;
					break;
				case UpdateType.Firmware:
					_firmwareUpdateAvailable = updateIsAvailable;
					break;
				default:
					// An unknown type throws before RefreshUpdateAvailability, so both flags and
					// IsUpdateAvailable stay unchanged.
					throw new ArgumentOutOfRangeException(String.Format("Неизвестный тип уведомления об обновлении{0}", updateType));
			}

			RefreshUpdateAvailability();
		}

		/// <summary>
		/// Обновить доступность обновления.
		/// </summary>
		private void RefreshUpdateAvailability()
		{
			// For example, firmware false and configurator true gives true. The frame hides only
			// when both flags are false.
			IsUpdateAvailable = _firmwareUpdateAvailable || _configuratorUpdateAvailable;
		}

		/// <summary>
		/// Обработать событие окончания загрузки пользовательских настроек.
		/// </summary>
		/// <param name="userSettings">Загруженные пользовательские настройки.</param>
		private void OnUserApplicationSettingsLoading(IUserApplicationSettings userSettings)
		{
			// Going through the setter forwards the startup choice to the device service whenever
			// it differs from the current value.
			IsCommandTabSelected = userSettings.IsCommandTabSelectedAtStartup;
		}

		/// <summary>
		/// Обработать переключение режима отладки по нажатию хоткея.
		/// </summary>
		/// <param name="hotkeyDebugMode">Текущий режим отладки.</param>
		private void OnHotkeyDebugSwitched(HotkeyDebugMode hotkeyDebugMode)
		{
			// Any debug mode other than Disabled opens the Commands tab. Switching to Disabled
			// does not deselect it.
			if (hotkeyDebugMode != HotkeyDebugMode.Disabled)
			{
				IsCommandTabSelected = true;
			}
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
		/// Обработать сообщение о переходе к конфигурации алармовых номеров.
		/// </summary>
		private void OnNavigateToAlarmNumbersConfiguration()
		{
			// Перейдём к настройкам устройства.
			SelectedIndex = 1;

			// Перейдём к настройкам устройства на вкладку "Настройка событий".
			SelectedSettingsTabIndex = 3;
		}

		/// <summary>
		/// Обработать сообщение о переходе к конфигурации подключения к серверу.
		/// </summary>
		private void OnNavigateToServerConfiguration()
		{
			// Перейдём к настройкам устройства.
			SelectedIndex = 1;

			// Перейдём к настройкам устройства на вкладку "Настройки подключения".
			SelectedSettingsTabIndex = 2;
		}

		/// <summary>
		/// Открыть-закрыть всплывающую панель уведомлений.
		/// </summary>
		private void ChangeNotificationFlyoutState()
		{
			/// Открытие-закрытие всплывающей панели обрабатывает окно для формирования требуемой анимации.

			Messenger.Default.Send<bool?>(null, "ChangeNotificationFlyoutState");
		}

		/// <summary>
		/// Обновить прошивку по Usb.
		/// </summary>
		private void UpdateFirmwareByUsb()
		{
			/// Обновление прошивки по Usb обслуживает вкладка "Обновление" основного окна.
			/// Сообщения в данном случае - концерн MVVM для взаимодействия контролов между различными представлениями.

			Messenger.Default.Send<object>(null, "UpdatingFirmwareToSelected");
		}
	}
}
