/*
 * Holds two observable lists of Bluetooth LE sensors, one for ADM sensors and one for fuel
 * sensors, and keeps them in step with the configuration model. Configuration-loading and
 * configuration-saving messages move sensor addresses from the configuration into the lists and
 * back again. A start/stop command runs an auto-catch scan through the periphery controller while
 * a one-second DispatcherTimer advances a progress counter. The controller reports each sensor it
 * configures, and the view model writes that sensor into both the current and the device
 * configuration and adds it to a list. After a scan, sensor readings are fetched and broadcast
 * through the Messenger, and this same class receives those messages to update its list items.
 * Controller event handlers queue their work on the application dispatcher before they touch the
 * lists or the scan state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.SensorSettings;
using AdmConfigurator.Models.Configuration.SensorSettings.BLE;
using AdmConfigurator.Models.Configuration.SensorSettings.BLE.ADM31;
using AdmConfigurator.Models.Configuration.SensorSettings.FuelUnited;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Bluetooth.BLE;
using AdmConfigurator.Models.Device.Commands.BluetoothPeriphery.BleSensorAdm3x;
using AdmConfigurator.Models.Device.Commands.Core;
using ICommand = System.Windows.Input.ICommand;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.Models.Application.Service;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.MVVM.Dialogs;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using MahApps.Metro.Controls.Dialogs;
using Peldevio.Localization.Properties;
using NLog;

namespace AdmConfigurator.ViewModels.Sensors.Bluetooth.Adm3xBleSensor
{
   /// <summary>
   ///   ViewModel конфигуратора BLE-Bluetooth датчиков
   /// </summary>
   internal class BleSensorConfigurationViewModel : ViewModelBase
   {
      //===========================================================
      #region Константы

      private const int UserActionWaitDelayMs = 800;

      /// <summary>
      ///   Автокатч периферии по умолчанию - 120 секунд
      /// </summary>
      private const Int32 BLEAutoConfTimeDefaultSec = 120;

      /// <summary>
      /// One tick per second, so each tick adds exactly one second to ScanTimeElapsedSec. With the
      /// 120-second default, the counter reaches its maximum after 120 ticks.
      /// </summary>
      private const Int32 BLEAutoConfProgressTimerPeriodMs = 1000;

      #endregion


      //===========================================================
      #region Поля

      private readonly NLog.ILogger _applicationLogger = NLog.LogManager.GetLogger( "ApplicationLogger" );

      /// <summary>
      /// ADM sensor list shown in the UI. Its CollectionChanged handler keeps
      /// IsBleAdmSensorListEmpty current, and OnConfigurationSaving copies the addresses of its
      /// items back into the configuration slots by Index.
      /// </summary>
      private ObservableCollection<BleAdmSensorViewModel> _configuredBleAdmSensors;

      /// <summary>
      /// Fuel sensor list, built from the FuelUnited list or from the BLE fuel list depending on
      /// the FuelUnitedSensor feature. Saving writes it back to the same source.
      /// </summary>
      private ObservableCollection<BleFuelSensorViewModel> _configuredBleFuelSensors;

      /// <summary>
      /// Chooses the branch StartStopBleAutoConf takes. It is set after a start request and cleared
      /// by a stop, by the completion event and by the device-prepared message.
      /// </summary>
      private Boolean _isAutoCatchActive;

      /// <summary>
      /// Seconds counted by the progress timer. Stop and completion set it to ScanTimeMaxSec so the
      /// progress indicator shows full.
      /// </summary>
      private int _scanTimeElapsedSec;

      private Int32 _scanTimeMaxSec;

      /// <summary>
      /// FindNearest is read once when a scan starts and passed to StartAutoConfAsync. FindAll is
      /// set to true in the constructor.
      /// </summary>
      private Boolean _findNearest;
      private Boolean _findAll;

      private Boolean _isAnmiationEnabled;

      private Boolean _isBleAdmSensorListEmpty;

      private Boolean _isBleFuelSensorListEmpty;

      /// <summary>
      /// Position of the selected row, used by DeleteBleSensor. A value outside 0..Count-1, such as
      /// -1 when nothing is selected, makes the delete do nothing.
      /// </summary>
      private Int32 _selectedBleAdmSensorIndex;

      private Int32 _selectedBleFuelSensorIndex;

      private ICommand _bleAutoCatchStartStopCommand;

      private ICommand _clearBleSensorAdmListCommand;

      private ICommand _clearBleSensorFuelListCommand;

      private ICommand _deleteBleSensorCommand;

      private readonly IMetroDialogManager _metroDialogManager;

      private readonly IBlePeripheryController _blePeripheryController;

      /// <summary>
      /// Created on the constructing thread's dispatcher, so its Tick handler runs on that thread
      /// and can change bound properties directly.
      /// </summary>
      private readonly DispatcherTimer _bleAutoConfProgressTimer;

      private readonly IApplicationService _applicationService;

      private readonly IFeatureMap _featureMap;

      private readonly ICommandProcessor _commandProcessor;

      private readonly IDeviceService _deviceService;

      public ObservableCollection<BleAdmSensorViewModel> ConfiguredBleAdmSensors
      {
         get { return _configuredBleAdmSensors; }

         set
         {
            // Equals on a collection compares references, so the change event fires only when a
            // different collection instance is assigned, not when items change.
            if (Equals( value, _configuredBleAdmSensors ))
               return;

            _configuredBleAdmSensors = value;
            RaisePropertyChanged( nameof( ConfiguredBleAdmSensors ) );
         }
      }

      /// <summary>
      /// Список подключенных BLE-Bluetooth датчиков топлива
      /// </summary>
      public ObservableCollection<BleFuelSensorViewModel> ConfiguredBleFuelSensors
      {
         get { return _configuredBleFuelSensors; }

         set
         {
            if (Equals( value, _configuredBleFuelSensors ))
               return;

            _configuredBleFuelSensors = value;
            RaisePropertyChanged( nameof( ConfiguredBleFuelSensors ) );
         }
      }

      public Boolean IsAutoCatchActive
      {
         get { return _isAutoCatchActive; }

         set
         {
            // The same guard appears in each setter. Assigning an unchanged value raises no
            // PropertyChanged, so bindings are not refreshed for nothing.
            if (value == _isAutoCatchActive)
               return;

            _isAutoCatchActive = value;
            RaisePropertyChanged( nameof( IsAutoCatchActive ) );
         }
      }

      public int ScanTimeElapsedSec
      {
         get { return _scanTimeElapsedSec; }

         set
         {
            if (value == _scanTimeElapsedSec)
               return;

            _scanTimeElapsedSec = value;
            RaisePropertyChanged( nameof( ScanTimeElapsedSec ) );
         }
      }

      public int ScanTimeMaxSec
      {
         get { return _scanTimeMaxSec; }

         set
         {
            if (value == _scanTimeMaxSec)
               return;

            _scanTimeMaxSec = value;
            RaisePropertyChanged( nameof( ScanTimeMaxSec ) );
         }
      }

      public Boolean FindNearest
      {
         get { return _findNearest; }

         set
         {
            if (value == _findNearest)
               return;

            _findNearest = value;
            RaisePropertyChanged( nameof( FindNearest ) );
         }

      }

      public Boolean FindAll
      {
         get { return _findAll; }

         set
         {
            if (value == _findAll)
               return;

            _findAll = value;
            RaisePropertyChanged( nameof( FindAll ) );
         }
      }

      public Boolean IsAnmiationEnabled
      {
         get { return _isAnmiationEnabled; }

         set
         {
            if (value == _isAnmiationEnabled)
               return;

            _isAnmiationEnabled = value;
            RaisePropertyChanged( nameof( IsAnmiationEnabled ) );
         }
      }



      public Boolean IsBleAdmSensorListEmpty
      {
         get { return _isBleAdmSensorListEmpty; }

         set
         {
            if (value == _isBleAdmSensorListEmpty)
               return;

            _isBleAdmSensorListEmpty = value;
            RaisePropertyChanged( nameof( IsBleAdmSensorListEmpty ) );
         }
      }

      public Boolean IsBleFuelSensorListEmpty
      {
         get { return _isBleFuelSensorListEmpty; }

         set
         {
            if (value == _isBleFuelSensorListEmpty)
               return;

            _isBleFuelSensorListEmpty = value;
            RaisePropertyChanged( nameof( IsBleFuelSensorListEmpty ) );
         }
      }

      public Int32 SelectedBleAdmSensorIndex
      {
         get { return _selectedBleAdmSensorIndex; }

         set
         {
            if (value == _selectedBleAdmSensorIndex)
               return;

            _selectedBleAdmSensorIndex = value;
            RaisePropertyChanged( nameof( SelectedBleAdmSensorIndex ) );
         }
      }

      public Int32 SelectedBleFuelSensorIndex
      {
         get { return _selectedBleFuelSensorIndex; }

         set
         {
            if (value == _selectedBleFuelSensorIndex)
               return;

            _selectedBleFuelSensorIndex = value;
            RaisePropertyChanged( nameof( SelectedBleFuelSensorIndex ) );
         }
      }

      public ICommand BleAutoCatchStartStopCommand
      {
         get
         {
            if (_bleAutoCatchStartStopCommand == null)
            {
               // Created on the first get and cached, so every binding receives the same command
               // instance.
               _bleAutoCatchStartStopCommand = new RelayCommand(StartStopBleAutoConf);
            }
            return _bleAutoCatchStartStopCommand;
         }
      }

      /// <summary>
      /// Команда очистки списка датчиков ПТ
      /// </summary>
      public ICommand ClearBleSensorAdmListCommand
      {
         get
         {
            return _clearBleSensorAdmListCommand ?? (_clearBleSensorAdmListCommand = new RelayCommand( ClearBleSensorAdmList ));
         }
      }

      /// <summary>
      /// Команда очистки списка датчиков топлива
      /// </summary>
      public ICommand ClearBleSensorFuelListCommand
      {
         get
         {
            return _clearBleSensorFuelListCommand ?? (_clearBleSensorFuelListCommand = new RelayCommand( ClearBleSensorFuelList ));
         }
      }

      /// <summary>
      /// Команда удаления выбранного датчика ПТ или топлива из списка
      /// </summary>
      public ICommand DeleteBleSensorCommand
      {
         get
         {
            // Generic command: the view passes a BleSensorType as the command parameter, and that
            // value chooses which list loses its selected row.
            return _deleteBleSensorCommand ?? (_deleteBleSensorCommand = new RelayCommand<BleSensorType>( DeleteBleSensor ));
         }
      }

      #endregion


      //===========================================================
      #region Конструкторы

      public BleSensorConfigurationViewModel( IConfigurationService configurationService, IMetroDialogManager metroDialogManager, IBlePeripheryController blePeripheryController, IApplicationService applicationService, IDeviceService deviceService )
         : base( configurationService )
      {
         _metroDialogManager = metroDialogManager;
         _blePeripheryController = blePeripheryController;
         _applicationService = applicationService;
         // The feature map is taken once here. Every later HasFeature check in this class uses
         // this same snapshot.
         _featureMap = deviceService.GetFeatureMap();
         // These subscriptions are matched by the unsubscriptions in CleanUp.
         _blePeripheryController.BleSensorConfigured += OnBleSensorConfigured;
         _blePeripheryController.BleSensorScanIsCompleted += OnBleSensorAutoConfIsCompleted;
         _commandProcessor = deviceService.GetCommandProcessor();
         
         _deviceService = deviceService;


         // Each collection is created before its CollectionChanged handler is attached. An empty
         // collection raises no change event, so the empty flags are set to true explicitly below.
         ConfiguredBleAdmSensors = new ObservableCollection<BleAdmSensorViewModel>();
         ConfiguredBleAdmSensors.CollectionChanged += OnBleAdmSensorCollectionChanged;

         ConfiguredBleFuelSensors = new ObservableCollection<BleFuelSensorViewModel>();
         ConfiguredBleFuelSensors.CollectionChanged += OnBleFuelSensorCollectionChanged;

         _bleAutoConfProgressTimer = new DispatcherTimer( DispatcherPriority.Normal )
         {
            Interval = TimeSpan.FromMilliseconds( BLEAutoConfProgressTimerPeriodMs )
         };
         // The timer is only created here. It starts when a scan starts and stops on completion,
         // on stop, on timeout or when the device is prepared for work.
         _bleAutoConfProgressTimer.Tick += BleAutoConfProgressTimerTick;

         ScanTimeElapsedSec = 0;
         // The maximum is fixed at the default. The tick handler compares against it and the stop
         // paths copy it into ScanTimeElapsedSec.
         ScanTimeMaxSec = BLEAutoConfTimeDefaultSec;
         FindAll = true;

         IsAnmiationEnabled = applicationService.IsAnimationEnabled;

         IsBleAdmSensorListEmpty = true;
         IsBleFuelSensorListEmpty = true;


         // Messages are told apart by token. The true argument lets MvvmLight also deliver
         // messages whose type derives from IConfiguration to this handler.
         Messenger.Default.Register<IConfiguration>( this, MVVM.MessageTriggers.ConfigurationLoading, true, OnConfigurationLoading );
         Messenger.Default.Register<IConfiguration>( this, MVVM.MessageTriggers.ConfigurationSaving, true, OnConfigurationSaving );
         Messenger.Default.Register<object>( this, MVVM.MessageTriggers.DeviceIsPreparedForWork, o => OnDeviceIsPreparedForWork() );
         // This class also sends these two messages itself from UpdateBlePeripheryValues, so its
         // own handlers receive the readings it fetched.
         Messenger.Default.Register<List<BleAdmSensorInfo>>( this, MVVM.MessageTriggers.BleAdmSensorInformationUpdated, OnBleAdmSensorInformationUpdated );
         Messenger.Default.Register<List<BleFuelSensorInfoBase>>( this, MVVM.MessageTriggers.BleFuelSensorInformationUpdated, OnBleFuelSensorInformationUpdated );
         Messenger.Default.Register<Boolean>( this, MVVM.MessageTriggers.AnimationSettingChanged, OnAnimationSettingsChanged );
      }

      #endregion



      /// <summary>
      /// Runs the base cleanup first, then detaches from the controller events so queued callbacks
      /// do not add sensors to lists that are being torn down.
      /// </summary>
      public override void CleanUp()
      {
         base.CleanUp();

         if (_blePeripheryController != null)
         {
            _blePeripheryController.BleSensorConfigured -= OnBleSensorConfigured;
            _blePeripheryController.BleSensorScanIsCompleted -= OnBleSensorAutoConfIsCompleted;
         }

         if (ConfiguredBleAdmSensors != null)
         {
            foreach (BleAdmSensorViewModel vm in ConfiguredBleAdmSensors)
            {
               // Each child view model is cleaned up before the list is cleared. The list is
               // cleared before its change handler is detached, so the empty flag still flips to
               // true.
               vm.CleanUp();
            }
            ConfiguredBleAdmSensors.Clear();
            ConfiguredBleAdmSensors.CollectionChanged -= OnBleAdmSensorCollectionChanged;
         }

         if (ConfiguredBleFuelSensors != null)
         {
            foreach (BleFuelSensorViewModel vm in ConfiguredBleFuelSensors)
            {
               vm.CleanUp();
            }
            ConfiguredBleFuelSensors.Clear();
            ConfiguredBleFuelSensors.CollectionChanged -= OnBleFuelSensorCollectionChanged;
         }
      }


      //===========================================================
      #region Обработчики сообщений

      private async void OnDeviceIsPreparedForWork()
      {
         // Local scan state is reset first, with no dispatcher hop, so the UI stops counting even
         // when the device has no BLE feature and the stop call is skipped.
         IsAutoCatchActive = false;
         _bleAutoConfProgressTimer.Stop();
         ScanTimeElapsedSec = 0;

         if (_featureMap.HasFeature( FeatureType.BleSensor ))
         {
            await _blePeripheryController.StopAutoConfAsync();
         }
      }

      /// <summary>
      /// Обработчик события перед загрузкой экземпляра конфигурации
      /// </summary>
      /// <param name="configuration">Конфигурация</param>
      private void OnConfigurationLoading( IConfiguration configuration )
      {
         // With no BLE sensor group in the configuration, the method returns before either list is
         // cleared, so both lists keep their previous contents.
         IBleSensorConfiguration bleSensorConfiguration = GetBleSensorConfiguration( configuration );
         if (bleSensorConfiguration == null)
            return;


         // Список датчиков ПТ
         ConfiguredBleAdmSensors.Clear();
         // ADM slots with a blank or whitespace address are skipped. Each remaining slot becomes
         // one list item that keeps the slot's Index, which saving later uses to find it again.
         List<IBleSensorSettings> admSensorSettings = bleSensorConfiguration.AdmSensors;
         if (admSensorSettings != null)
         {
            foreach (IBleSensorSettings sensorSettings in admSensorSettings)
            {
               if (!String.IsNullOrWhiteSpace( sensorSettings.Address ))
               {
                  // Мы считаем, что STE BLE-ПТ работает в режиме BLE-датчика
                  var sensorVm = new BleAdmSensorViewModel( _applicationService, sensorSettings.Address, sensorSettings.Index );
                  ConfiguredBleAdmSensors.Add( sensorVm );
               }
            }
         }


         // Список датчиков топлива
         ConfiguredBleFuelSensors.Clear();
         // The source depends on the feature. With FuelUnited, only slots whose AddressType is BLE
         // and that have a non-blank BleAddress are listed. For example, a slot of another address
         // type is left out even when an address is stored in it.
         if (_featureMap.HasFeature( FeatureType.FuelUnitedSensor ))
         {
            IFuelUnitedConfiguration fuelUnitedConfiguration = GetFuelUnitedConfiguration( configuration );
            List<IFuelUnitedSensorSettings> fuelSensors = fuelUnitedConfiguration?.FuelUnitedSensors;
            if (fuelSensors != null)
            {
               foreach (IFuelUnitedSensorSettings sensorSettings in fuelSensors)
               {
                  if (sensorSettings.AddressType == AddressType.BLE && !String.IsNullOrWhiteSpace( sensorSettings.BleAddress ))
                  {
                     var sensorVm = new BleFuelSensorViewModel( _applicationService, sensorSettings.BleAddress, sensorSettings.Index );
                     ConfiguredBleFuelSensors.Add( sensorVm );
                  }
               }
            }
         }
         else
         {
            // Without FuelUnited, fuel sensors come from the BLE group's FuelSensors list, using
            // the same blank-address rule as the ADM slots.
            List<IBleSensorSettings> fuelSensorSettings = bleSensorConfiguration.FuelSensors;
            if (fuelSensorSettings != null)
            {
               foreach (IBleSensorSettings sensorSettings in fuelSensorSettings)
               {
                  if (!String.IsNullOrWhiteSpace( sensorSettings.Address ))
                  {
                     var sensorVm = new BleFuelSensorViewModel( _applicationService, sensorSettings.Address, sensorSettings.Index );
                        ConfiguredBleFuelSensors.Add( sensorVm );
                  }
               }
            }
         }
      }

      /// <summary>
      /// Обработчик события перед сохранением настроек конфигурации
      /// </summary>
      /// <param name="configuration">Конфигурация</param>
      private void OnConfigurationSaving( IConfiguration configuration )
      {
         // Writes the lists back into an existing configuration. Slots are never added or removed
         // here; only their addresses change.
         IBleSensorConfiguration bleSensorConfiguration = GetBleSensorConfiguration( configuration );
         if (bleSensorConfiguration == null)
            return;


         // Список датчиков ПТ
         List<IBleSensorSettings> bleAdmSensorSettings = bleSensorConfiguration.AdmSensors;
         if (bleAdmSensorSettings != null)
         {
            foreach (IBleSensorSettings sensorSettings in bleAdmSensorSettings)
            {
               // Each slot takes the address of the first list item with the same Index, or null
               // when there is none. For example, with slots 0..3 and one item of Index 1, slot 1
               // gets that address and slots 0, 2 and 3 are emptied.
               BleAdmSensorViewModel sensorVm = ConfiguredBleAdmSensors.FirstOrDefault( vm => vm.Index == sensorSettings.Index ); // Мы считаем, что STE ПТ работает в режиме BLE-датчика
               sensorSettings.Address = sensorVm?.Address;
            }
         }


         // Список датчиков топлива
         if (!_featureMap.HasFeature( FeatureType.FuelUnitedSensor ))
         {
            var bleSensorSettings = bleSensorConfiguration.FuelSensors;
            if (bleSensorSettings != null)
            {
               foreach (IBleSensorSettings sensorSettings in bleSensorSettings)
               {
                  BleFuelSensorViewModel sensorVm = ConfiguredBleFuelSensors.FirstOrDefault( vm => vm.Index == sensorSettings.Index ); // Мы считаем, что AFE BLE-датчики топлива работают в режиме BLE-датчика
                  sensorSettings.Address = sensorVm?.Address;
               }
            }
         }
         else
         {
            // FuelUnited slots are handled by their address type. A BLE slot with no matching item
            // is freed to None. A BLE slot with a match gets that item's address. A None slot with
            // a matching item becomes BLE. A slot of any other type is left unchanged.
            IFuelUnitedConfiguration fuelUnitedConfiguration = GetFuelUnitedConfiguration( configuration );
            List<IFuelUnitedSensorSettings> fuelSensors = fuelUnitedConfiguration?.FuelUnitedSensors;
            if (fuelSensors != null)
            {
               foreach (IFuelUnitedSensorSettings currentFuelSensorCfg in fuelSensors)
               {
                  BleFuelSensorViewModel currentSensorVm = ConfiguredBleFuelSensors.FirstOrDefault( vm => vm.Index == currentFuelSensorCfg.Index );
                  if (currentFuelSensorCfg.AddressType == AddressType.BLE)
                  {
                     if (currentSensorVm == null)
                     {
                        currentFuelSensorCfg.SetAddress( AddressType.None, null );
                     }
                     else
                     {
                        currentFuelSensorCfg.SetAddress( AddressType.BLE, currentSensorVm.Address );
                     }
                  }
                  else
                  {
                     if (currentSensorVm != null && currentFuelSensorCfg.AddressType == AddressType.None)
                     {
                        currentFuelSensorCfg.SetAddress( AddressType.BLE, currentSensorVm.Address );
                     }
                  }
               }
            }
         }
      }

      private void OnBleAdmSensorInformationUpdated( List<BleAdmSensorInfo> bleSensorInformationList )
      {
         // A null or empty list is only logged. No item is changed, so earlier readings stay on
         // screen.
         if (bleSensorInformationList == null || bleSensorInformationList.Count == 0)
         {
            _applicationLogger.Warn( "Не удалось опросить BLE-датчики ADM" );
            return;
         }

         foreach (BleAdmSensorInfo bleAdmSensorInfor in bleSensorInformationList)
         {
            // Matching needs both Index and Address, so readings for a slot whose address has
            // changed, or for a sensor that is not in the list, are dropped.
            BleAdmSensorViewModel bleAdmSensorViewModel = ConfiguredBleAdmSensors.FirstOrDefault( vm => vm.Index == bleAdmSensorInfor.Index && vm.Address == bleAdmSensorInfor.Address );
            bleAdmSensorViewModel?.UpdateSensorData( bleAdmSensorInfor );
         }
      }

      private void OnBleFuelSensorInformationUpdated( List<BleFuelSensorInfoBase> bleFuelInformationList )
      {
         if (bleFuelInformationList == null || bleFuelInformationList.Count == 0)
         {
            _applicationLogger.Warn( "Не удалось опросить TD-BLE" );
            return;
         }

         foreach (BleFuelSensorInfoBase bleFuelSensorInfo in bleFuelInformationList)
         {
            // The same double match as for ADM sensors. Readings with no matching item are
            // ignored.
            BleFuelSensorViewModel bleFuelSensorViewModel = ConfiguredBleFuelSensors.FirstOrDefault( vm => vm.Index == bleFuelSensorInfo.Index && vm.Address == bleFuelSensorInfo.Address );
            bleFuelSensorViewModel?.UpdateSensorData( bleFuelSensorInfo );
         }
      }

      /// <summary>
      /// Обработчик события окончания Автокатча
      /// Устанавливаем все в исходное, останавливаем таймер 
      /// </summary>
      private void OnBleSensorAutoConfIsCompleted( Object sender, EventArgs eventArgs )
      {
         // Raised by the controller. The work is queued on the dispatcher so the timer and the
         // bound properties are changed on the UI thread.
         BeginEventHandlerInvoke( () =>
         {
            _applicationLogger.Trace( "BLE: autoconf is completed" );

            _bleAutoConfProgressTimer.Stop();
            IsAutoCatchActive = false;
            // Setting the counter to the maximum shows a full progress bar however early the scan
            // ended.
            ScanTimeElapsedSec = ScanTimeMaxSec;
         } );
      }

      /// <summary>
      /// Обработчик события конфигурирования найденного BLE датчика - добавляет его в откофигурированный список
      /// </summary>
      private void OnBleSensorConfigured( Object sender, BleSensorConfiguredArgs e )
      {
         // Every branch is queued on the dispatcher. Callers that invoke this directly, such as
         // ReadBlePeripheryConfigurationAfterRemoteAutocatch, return before the item is actually
         // added.
         BeginEventHandlerInvoke( () =>
         {
            _applicationLogger.Trace( $"BLE: sensor configured. Type: {e.SensorType} Name: {e.Name} Address: {e.Address} Rssi: {e.Rssi} " );

            switch (e.SensorType)
            {
               // ПТ
               case BleAutoCatchDeviceType.ADM:
               {
                  // Обновляем конфигурацию и отправляем ее на UI
                  UpdateConfigurationBleSensors( e.SensorType, ConfigurationService.CurrentConfiguration, e.Index, e.Address );
                  // Both configurations receive the address so that the edited copy and the device
                  // copy agree. The device copy is then broadcast so other views can refresh.
                  UpdateConfigurationBleSensors( e.SensorType, ConfigurationService.DeviceConfiguration, e.Index, e.Address );
                  Messenger.Default.Send( ConfigurationService.DeviceConfiguration, MVVM.MessageTriggers.BleSensorConfigurationUpdated );

                  // Добавляем ADM-датчик в список найденных датчиков
                  var sensorVm = new BleAdmSensorViewModel( _applicationService, e.Address, e.Index )
                  {
                     Rssi = e.Rssi,
                     Name = e.Name
                  };
                  ConfiguredBleAdmSensors.Add( sensorVm );
               }
               break;

               // BLE-датчик топлива
               case BleAutoCatchDeviceType.FuelEscort:
               // All fuel makes share one path. When the configuration is updated they are passed
               // as FuelEscort, because UpdateConfigurationBleSensors lists ten fuel types, not
               // Italon, and throws for any type it does not list.
               case BleAutoCatchDeviceType.Technotone_DUT_E:
               case BleAutoCatchDeviceType.Technotone_GNOM:
               case BleAutoCatchDeviceType.Eurosens:
               case BleAutoCatchDeviceType.MieltaFantom:
               case BleAutoCatchDeviceType.TrackFuelCap:
               case BleAutoCatchDeviceType.EscortDu:
               case BleAutoCatchDeviceType.EscortGcam:
               case BleAutoCatchDeviceType.Italon:
               case BleAutoCatchDeviceType.Escort_TH_BLE:
               case BleAutoCatchDeviceType.Technocom_TKLS_AIR:
               {
                  // Обновляем конфигурацию и отправляем ее на UI
                  UpdateConfigurationBleSensors( BleAutoCatchDeviceType.FuelEscort, ConfigurationService.CurrentConfiguration, e.Index, e.Address );
                  UpdateConfigurationBleSensors( BleAutoCatchDeviceType.FuelEscort, ConfigurationService.DeviceConfiguration, e.Index, e.Address );
                  Messenger.Default.Send( ConfigurationService.DeviceConfiguration, MVVM.MessageTriggers.BleSensorConfigurationUpdated );

                  // Добавляем датчик топлива в список найденных 
                  String name = Resources.Sensor_BLE_Fuel_SensorDefaultName;

                  // A make-specific name is chosen only for local configuration. In remote mode
                  // every fuel sensor keeps the generic default name, and Italon keeps it in both
                  // modes because it has no branch.
                  if (!_deviceService.IsRemoteConfiguration)
                  {
                     if (e.SensorType == BleAutoCatchDeviceType.FuelEscort)
                     {
                        // Only FuelEscort uses the name reported by the event, prefixed by the
                        // company name and a space. The other makes use fixed resource strings.
                        name = Resources.Sensor_BLE_Fuel_EscortCompanyName + " " + e.Name;
                     }
                     else if (e.SensorType == BleAutoCatchDeviceType.Technotone_DUT_E)
                     {
                        name = Resources.Sensor_BLE_Fuel_TechnotoneDutESensor_DefaultName;
                     }
                     else if (e.SensorType == BleAutoCatchDeviceType.Technotone_GNOM)
                     {
                        name = Resources.Sensor_BLE_Fuel_TechnotoneGnomSensor_DefaultName;
                     }
                     else if (e.SensorType == BleAutoCatchDeviceType.Eurosens)
                     {
                        name = Resources.Sensor_BLE_Fuel_EurosensSensor_DefaultName;
                     }
                     else if (e.SensorType == BleAutoCatchDeviceType.MieltaFantom)
                     {
                        name = Resources.Sensor_BLE_Fuel_MieltaFantomSensor_DefaultName;
                     }
                     else if (e.SensorType == BleAutoCatchDeviceType.TrackFuelCap)
                     {
                        name = Resources.Sensor_BLE_Fuel_TrakfuelCap_DefaultName;
                     }
                     else if (e.SensorType == BleAutoCatchDeviceType.EscortDu)
                     {
                        name = Resources.Sensor_BLE_Fuel_EscortDuSensor_DefaultName;
                     }
                     else if (e.SensorType == BleAutoCatchDeviceType.EscortGcam)
                     {
                        name = Resources.Sensor_BLE_Fuel_EscortGcam_DefaultName;
                     }
                     else if (e.SensorType == BleAutoCatchDeviceType.Technocom_TKLS_AIR)
                     {
                        name = Resources.Sensor_BLE_Fuel_Technocom_TKLS_AIR_DefaultName;
                     }
                     else if (e.SensorType == BleAutoCatchDeviceType.Escort_TH_BLE)
                     {
                        name = Resources.Sensor_BLE_Fuel_EscortThBleSensor_DefaultName;
                     }
                  }

                  var sensorVm = new BleFuelSensorViewModel( _applicationService, e.Address, e.Index )
                  {
                     Index = e.Index,
                     Address = e.Address,
                     Rssi = e.Rssi,
                     Name = name
                  };
                  // The item is appended without checking for an existing item with the same Index
                  // or Address.
                  ConfiguredBleFuelSensors.Add( sensorVm );
               }
               break;

               // Unknown types are only traced. Neither configuration nor either list is changed.
               default:
                  _applicationLogger.Trace( $"Unknown BLEAUTOCATCH device: {e.SensorType}" );
                  break;
            }
         } );
      }

      private void OnAnimationSettingsChanged( Boolean isAnimationEnabled )
      {
         IsAnmiationEnabled = isAnimationEnabled;
      }

      /// <summary>
      /// Списоки ПТ и датчиков топлива
      /// </summary>
      private void OnBleFuelSensorCollectionChanged( Object sender, NotifyCollectionChangedEventArgs e )
      {
         // Runs on every add, remove, reset or clear, so the flag always reflects the current
         // Count.
         IsBleFuelSensorListEmpty = ConfiguredBleFuelSensors.Count == 0;
      }

      /// <summary>
      /// Списоки ПТ и датчиков топлива
      /// </summary>
      private void OnBleAdmSensorCollectionChanged( Object sender, NotifyCollectionChangedEventArgs e )
      {
         IsBleAdmSensorListEmpty = ConfiguredBleAdmSensors.Count == 0;
      }

      #endregion


      //===========================================================
      #region Методы

      private IBleSensorConfiguration GetBleSensorConfiguration( IConfiguration configuration )
      {
         // Returns null for a null configuration or missing sensor settings. Callers treat null as
         // nothing to do.
         ISensorSettings sensorSettings = configuration?.SensorSettings;
         if (sensorSettings == null)
            return null;

         return sensorSettings.BleSensorConfiguration;
      }

      private IFuelUnitedConfiguration GetFuelUnitedConfiguration( IConfiguration configuration )
      {
         ISensorSettings sensorSettings = configuration?.SensorSettings;
         if (sensorSettings == null)
            return null;

         return sensorSettings.FuelUnitedConfiguration;
      }

      private void BeginEventHandlerInvoke( System.Action action )
      {
         // BeginInvoke queues the action on the application dispatcher at Normal priority and
         // returns at once, without waiting for it to run.
         Application.Current.Dispatcher.BeginInvoke( DispatcherPriority.Normal, action );
      }

      /// <summary>
      /// Запуск/остановка автосканирования BLE
      /// </summary>
      private async void StartStopBleAutoConf()
      {
         // The message is chosen before the state changes. While scanning it reads
         // complete-and-update in remote mode or stop otherwise; when idle it reads start. The
         // dialog cannot be cancelled.
         ProgressDialogController progressDialogController = await _metroDialogManager.ShowProgressDialogAsync(
            Resources.Sensor_BLE_Autoconf_Dialog_Header,
            IsAutoCatchActive ?
               _deviceService.IsRemoteConfiguration ? Resources.Sensor_BLE_Autoconf_CompleteConfigurationAndUpdate_Message : Resources.Sensor_BLE_Autoconf_StopAutoconf_Dialog_Message :
               Resources.Sensor_BLE_Autoconf_StartAutoconf_Dialog_Message, false );
         progressDialogController.SetIndeterminate();

         if (!IsAutoCatchActive)
         {
            ScanTimeElapsedSec = 0;
            // The 800 ms pause comes after the counter reset and before the controller call, so
            // the dialog stays visible for at least that long.
            await Task.Delay( UserActionWaitDelayMs );
            Boolean findNearest = FindNearest;
            // FindNearest is read once, so toggling it during a scan has no effect until the next
            // start.
            Boolean isAutoConfStarted = await _blePeripheryController.StartAutoConfAsync( findNearest );
            _applicationLogger.Trace( $"BLE: start autoconf res: {isAutoConfStarted}" );

            // The returned result is only logged. The active flag and the timer are set after the
            // call whatever it returned.
            IsAutoCatchActive = true;
            _bleAutoConfProgressTimer.Start();
         }
         else // Если стоп
         {
            // The stop path runs in a fixed order: stop the scan, re-read the device configuration
            // in remote mode, then fetch readings so the lists show the final state.
            await StopAutoConfAsync();

            if (_deviceService.IsRemoteConfiguration)
            {
               await ReadBlePeripheryConfigurationAfterRemoteAutocatch();
            }

            await UpdateBlePeripheryValues();
         }

         // The dialog is closed only after every awaited step has finished.
         if (progressDialogController != null)
            await progressDialogController.CloseSafeAsync();
      }

      /// <summary>
      /// Shared by the stop command and the remote timeout path. It waits for the controller before
      /// it resets the timer, the flag and the counter.
      /// </summary>
      private async Task StopAutoConfAsync()
      {
         var stopRes = await _blePeripheryController.StopAutoConfAsync();
         _applicationLogger.Trace( $"BLE: stop autoconf res: {stopRes}" );
         _bleAutoConfProgressTimer.Stop();
         IsAutoCatchActive = false;
         ScanTimeElapsedSec = ScanTimeMaxSec;
      }

      /// <summary>
      /// With a maximum of 120, ticks move the counter from 0 to 120. The next tick finds the
      /// counter at the maximum, stops the timer and runs the finishing work.
      /// </summary>
      private async void BleAutoConfProgressTimerTick( Object sender, EventArgs e )
      {
         if (ScanTimeElapsedSec < ScanTimeMaxSec)
         {
            ScanTimeElapsedSec++;
         }
         else
         {
            _bleAutoConfProgressTimer.Stop();

            // Remote mode stops the scan itself, re-reads the configuration and refreshes the
            // readings behind a progress dialog.
            if (_deviceService.IsRemoteConfiguration)
            {
               ProgressDialogController progressDialogController = await _metroDialogManager.ShowProgressDialogAsync(
            Resources.Sensor_BLE_Autoconf_Dialog_Header, Resources.Sensor_BLE_Autoconf_CompleteConfigurationAndUpdate_Message, false );
               progressDialogController.SetIndeterminate();
               await StopAutoConfAsync();
               await ReadBlePeripheryConfigurationAfterRemoteAutocatch();
               await UpdateBlePeripheryValues();

               await progressDialogController.CloseSafeAsync();
               progressDialogController = null;
            }
            else
            {
               // The local branch only refreshes readings. It does not call the controller's stop
               // or change IsAutoCatchActive.
               await UpdateBlePeripheryValues();
            }
         }
      }

      private async Task UpdateBlePeripheryValues()
      {
         // Readings are broadcast only when non-empty, so this method never triggers the warning
         // path in the update handlers.
         List<BleAdmSensorInfo> bleAdmInfoList = await _blePeripheryController.GetBleSensorInfoAsync();
         if (bleAdmInfoList != null && bleAdmInfoList.Count > 0)
         {
            Messenger.Default.Send( bleAdmInfoList, MVVM.MessageTriggers.BleAdmSensorInformationUpdated );
         }

         // The fuel query follows the same feature switch used for loading and saving, so its
         // readings match how the list was filled.
         if (_featureMap.HasFeature( FeatureType.FuelUnitedSensor ))
         {
            List<BleFuelSensorInfoBase> bleFuelInformationList = await _blePeripheryController.GetFuelUnitedInformation();
            if (bleFuelInformationList != null && bleFuelInformationList.Count > 0)
            {
               Messenger.Default.Send( bleFuelInformationList, MVVM.MessageTriggers.BleFuelSensorInformationUpdated );
            }
         }
         else
         {
            List<BleFuelSensorInfoBase> bleFuelInformationList = await _blePeripheryController.GetBleFuelInformation();
            if (bleFuelInformationList != null && bleFuelInformationList.Count > 0)
            {
               Messenger.Default.Send( bleFuelInformationList, MVVM.MessageTriggers.BleFuelSensorInformationUpdated );
            }
         }
      }

      /// <summary>
      /// Команда очистки списка ПТ
      /// </summary>
      private void ClearBleSensorAdmList()
      {
         ConfiguredBleAdmSensors.Clear();

         // Only the UI list is cleared here. The configuration slots lose their addresses at the
         // next save, when no item with their Index is found.
         ConfigurationService.NotifyConfigurationParameterChanged();
      }

      /// <summary>
      /// Команда очистки списка датчиков топлива
      /// </summary>
      private void ClearBleSensorFuelList()
      {
         ConfiguredBleFuelSensors.Clear();

         ConfigurationService.NotifyConfigurationParameterChanged();
      }

      /// <summary>
      /// Обновление канфигурации ADM и Топлива
      /// </summary>
      /// <exception cref="System.ArgumentOutOfRangeException"></exception>
      private void UpdateConfigurationBleSensors( BleAutoCatchDeviceType sensorType, IConfiguration configuration, Int32 index, String address )
      {
         // Writes one address into one configuration, choosing the target list by sensor type and
         // by the FuelUnitedSensor feature. A null configuration or a missing group leaves both
         // lists null, so nothing is written.
         IBleSensorConfiguration bleSensorConfiguration = GetBleSensorConfiguration( configuration );
         List<IBleSensorSettings> bleSensorSettings = null;
         List<IFuelUnitedSensorSettings> fuelSettings = null;
         switch (sensorType)
         {
            case BleAutoCatchDeviceType.ADM:
               bleSensorSettings = bleSensorConfiguration?.AdmSensors;
               break;

            case BleAutoCatchDeviceType.FuelEscort:
            case BleAutoCatchDeviceType.Technotone_DUT_E:
            case BleAutoCatchDeviceType.Technotone_GNOM:
            case BleAutoCatchDeviceType.Eurosens:
            case BleAutoCatchDeviceType.MieltaFantom:
            case BleAutoCatchDeviceType.TrackFuelCap:
            case BleAutoCatchDeviceType.EscortDu:
            case BleAutoCatchDeviceType.EscortGcam:
            case BleAutoCatchDeviceType.Escort_TH_BLE:
            case BleAutoCatchDeviceType.Technocom_TKLS_AIR:
               if (_featureMap.HasFeature( FeatureType.FuelUnitedSensor ))
               {
                  IFuelUnitedConfiguration fuelUnitedConfiguration = GetFuelUnitedConfiguration( configuration );
                  fuelSettings = fuelUnitedConfiguration?.FuelUnitedSensors;
               }
               else
               {
                  bleSensorSettings = bleSensorConfiguration?.FuelSensors;
               }
               break;

            default:
               // Any type outside ADM and the ten listed fuel types throws, which is why fuel
               // callers pass FuelEscort.
               throw new ArgumentOutOfRangeException( nameof( sensorType ), sensorType, null );
         }

         if (bleSensorSettings != null)
         {
            // The first slot with the given Index receives the address. If no slot has that Index,
            // nothing changes.
            IBleSensorSettings sensorSettings = bleSensorSettings.FirstOrDefault( settings => settings.Index == index );
            if (sensorSettings != null)
            {
               sensorSettings.Index = index;
               sensorSettings.Address = address;
            }
         }
         else if (fuelSettings != null)
         {
            // Only a free slot, with AddressType None and the same Index, is claimed and set to
            // BLE. A slot already holding an address of any type is left as it is.
            IFuelUnitedSensorSettings sensorSettings = fuelSettings.Find( settings => settings.AddressType == AddressType.None && settings.Index == index );
            if (sensorSettings != null)
            {
               sensorSettings.SetAddress( AddressType.BLE, address );
            }
         }
      }

      /// <summary>
      /// Команда удаления выбранного датчика ПТ или топлива из списка
      /// </summary>
      private void DeleteBleSensor( BleSensorType bleSensorType )
      {
         switch (bleSensorType)
         {
            case BleSensorType.ADM:
               // Bounds are checked before removal, so a missing selection (-1) or a stale index
               // removes nothing. Change notification still follows.
               if (SelectedBleAdmSensorIndex >= 0 && SelectedBleAdmSensorIndex < ConfiguredBleAdmSensors.Count)
               {
                  ConfiguredBleAdmSensors.RemoveAt( SelectedBleAdmSensorIndex );
               }
               break;

            case BleSensorType.Fuel:
               if (SelectedBleFuelSensorIndex >= 0 && SelectedBleFuelSensorIndex < ConfiguredBleFuelSensors.Count)
               {
                  ConfiguredBleFuelSensors.RemoveAt( SelectedBleFuelSensorIndex );
               }
               break;

            default:
               // An unknown type throws before the change notification, so no change is reported.
               throw new ArgumentOutOfRangeException( $"Неизвестный тип датчика при удалении: {bleSensorType}" );
         }

         ConfigurationService.NotifyConfigurationParameterChanged();
      }

      private async Task ReadBlePeripheryConfigurationAfterRemoteAutocatch()
      {
         // Reads back from the device what it stored after a remote auto-catch, so
         // DeviceConfiguration holds the sensors that were actually assigned.
         var commandActionSets = new List<IConfigurationActionSet>();
         IBleSensorConfiguration bleSensorConfiguration = GetBleSensorConfiguration( ConfigurationService.DeviceConfiguration );
         ConfigurationSettingsGroupBase csgbPeriphery = bleSensorConfiguration as ConfigurationSettingsGroupBase;
         IFuelUnitedConfiguration fuelUnitedConfiguration = GetFuelUnitedConfiguration( ConfigurationService.DeviceConfiguration );
         ConfigurationSettingsGroupBase csgbFuelUnited = fuelUnitedConfiguration as ConfigurationSettingsGroupBase;
         // Both groups must be ConfigurationSettingsGroupBase. If either is not, nothing is read
         // and the lists are not touched.
         if (csgbPeriphery != null && csgbFuelUnited != null)
         {
            // Both groups append their read actions to one shared list. The actions then run one
            // after another through the command processor, not in parallel.
            csgbPeriphery.PrepareRead( commandActionSets, _featureMap);
            csgbFuelUnited.PrepareRead( commandActionSets, _featureMap );

            foreach (var item in commandActionSets)
            {
               await item.ReadAsync( _commandProcessor);
            }

            // Обновляем UI датчиков, которые получили из AUTOCATCH, но при этом их еще нет в UI списке
            foreach (IBleSensorSettings sensorSettings in bleSensorConfiguration.AdmSensors)
            {
               if (sensorSettings.Address != null)
               {
                  // A slot with an address but no list item of the same Index and Address is sent
                  // through OnBleSensorConfigured with the default ADM name. That updates both
                  // configurations, broadcasts the device configuration and queues the new item.
                  if (ConfiguredBleAdmSensors.FirstOrDefault( vm => vm.Index == sensorSettings.Index && vm.Address == sensorSettings.Address ) == null)
                     OnBleSensorConfigured( this, new BleSensorConfiguredArgs( BleAutoCatchDeviceType.ADM, BleAdmSensorViewModel.BleAdmSensorNameDefault, sensorSettings.Address, sensorSettings.Index, 0 ) );
               }
            }
            // Every FuelUnited slot with a non-null Address is checked the same way, whatever its
            // AddressType.
            foreach (IFuelUnitedSensorSettings sensorSettings in fuelUnitedConfiguration.FuelUnitedSensors)
            {
               if (sensorSettings.Address != null)
               {
                  // Missing fuel sensors are replayed as FuelEscort with the default fuel name.
                  // Because this path runs in remote mode, the name logic in OnBleSensorConfigured
                  // keeps the generic name.
                  if (ConfiguredBleFuelSensors.FirstOrDefault( vm => vm.Index == sensorSettings.Index && vm.Address == sensorSettings.Address ) == null)
                     OnBleSensorConfigured( this, new BleSensorConfiguredArgs( BleAutoCatchDeviceType.FuelEscort, BleFuelSensorViewModel.BleFuelSensorNameDefault, sensorSettings.Address, sensorSettings.Index, 0 ) );
               }
            }
         }
      }

      #endregion
   }
}
