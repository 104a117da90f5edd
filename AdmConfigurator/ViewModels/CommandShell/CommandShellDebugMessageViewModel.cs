/*
 * Shows 32 debug channels (0–31) for the connected device as three bindable collections and gives
 * each channel a device-specific name. Settings messages copy the channel state between the user
 * settings and the device service, then let each channel view model load from it. A
 * "DeviceIsPreparedForWork" message picks a name table by device type and renames every channel.
 * Other messages or commands clear every selection, select channels by name, or write the
 * selection to the device. While that write runs, CanSwitchDebugMessages is false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AdmConfigurator.Models;
using AdmConfigurator.Models.Application;
using AdmConfigurator.Models.Device;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Input;

namespace AdmConfigurator.ViewModels.CommandShell
{
  /// <summary>
  /// All channel views are built once in the constructor and kept for the object's lifetime;
  /// handlers only change their names and selection, never replace them.
  /// </summary>
  internal class CommandShellDebugMessageViewModel : ViewModelBase
  {
    /// <summary>
    /// Backing field for CanSwitchDebugMessages. It is false only while WriteDebugChannels awaits
    /// the device write.
    /// </summary>
    private bool _canSwitchDebugMessages;
    /// <summary>
    /// The three ranges hold 12, 12 and 8 channels, so together they cover indexes 0 to 31 with no
    /// gaps or overlaps.
    /// </summary>
    private ObservableCollection<DebugChannelViewModel> _debugChannels_0_11;
    private ObservableCollection<DebugChannelViewModel> _debugChannels_12_23;
    private ObservableCollection<DebugChannelViewModel> _debugChannels_24_31;
    private ICommand _disableAllChannelsCommand;
    private ICommand _writeDebugChannelsCommand;
    private readonly IDeviceService _deviceService;
    /// <summary>
    /// Name tables keyed by channel index. Indexes missing from a table fall back to their number
    /// as the name.
    /// </summary>
    private Dictionary<int, string> _adm007DebugChannelNames;
    private readonly Dictionary<int, string> _adm333DebugChannelNames;
    private readonly Dictionary<int, string> _adm50DebugChannelNames;
    private readonly Dictionary<int, string> _admP50DebugChannelNames;
    private readonly Dictionary<int, string> _adm100And300DebugChannelNames;
    private readonly Dictionary<int, string> _adm700DebugChannelNamesDictionary;
    /// <summary>
    /// The first 12 entries of the ADM-100/300 table, used for any device type the switch does not
    /// list.
    /// </summary>
    private readonly Dictionary<int, string> _defaultDebugChannelNames;
    /// <summary>
    /// The table that UpdateDebugChannelNames currently reads. OnDevicePrepared replaces it.
    /// </summary>
    private Dictionary<int, string> _deviceDebugChannelNames;

    public bool CanSwitchDebugMessages
    {
      get { return _canSwitchDebugMessages; }
      set
      {
        // Skipping an unchanged value avoids raising PropertyChanged again.
        if (value == _canSwitchDebugMessages) return;

        _canSwitchDebugMessages = value;
        RaisePropertyChanged("CanSwitchDebugMessages");
      }
    }

    public ObservableCollection<DebugChannelViewModel> DebugChannels_0_11
    {
      get { return _debugChannels_0_11; }
      set
      {
        // Assigning the same collection instance again is ignored, so bindings are not told to
        // refresh.
        if (Equals(value, _debugChannels_0_11)) return;

        _debugChannels_0_11 = value;
        RaisePropertyChanged("DebugChannels_0_11");
      }
    }

    public ObservableCollection<DebugChannelViewModel> DebugChannels_12_23
    {
      get { return _debugChannels_12_23; }
      set
      {
        if (Equals(value, _debugChannels_12_23)) return;

        _debugChannels_12_23 = value;
        RaisePropertyChanged("DebugChannels_12_23");
      }
    }

    public ObservableCollection<DebugChannelViewModel> DebugChannels_24_31
    {
      get { return _debugChannels_24_31; }
      set
      {
        if (Equals(value, _debugChannels_24_31)) return;

        _debugChannels_24_31 = value;
        RaisePropertyChanged("DebugChannels_24_31");
      }
    }

    public ICommand DisableAllChannelsCommand
    {
      get
      {
        // The command is created on first access and cached, so every binding gets the same
        // instance.
        return _disableAllChannelsCommand ?? (_disableAllChannelsCommand =
          new RelayCommand(DisableAllChannels));
      }
    }

    public ICommand WriteDebugChannelsCommand
    {
      get
      {
        return _writeDebugChannelsCommand ?? (_writeDebugChannelsCommand =
          new RelayCommand(WriteDebugChannels));
      }
    }

    public CommandShellDebugMessageViewModel(IDeviceService deviceService)
    {
      _deviceService = deviceService;
      // Starts enabled, because no write is in progress yet.
      CanSwitchDebugMessages = true;

      _adm007DebugChannelNames = CreateAdm007DebugChannelNames();
      _adm333DebugChannelNames = CreateAdm333DebugChannelNames();
      _adm50DebugChannelNames = CreateAdm50DebugChannelNames();
      _admP50DebugChannelNames = CreateAdmP50DebugChannelNames();
      _adm100And300DebugChannelNames = CreateAdm100And300DebugChannelNames();
      _adm700DebugChannelNamesDictionary = CreateAdm700DebugChannelNames();
      // Keeps only keys 0 to 11, for example MODEM_CTRL through STORAGE_MSG. Channels 12 to 31 on
      // an unknown device therefore show their numbers.
      _defaultDebugChannelNames = _adm100And300DebugChannelNames
        .Where(pair => pair.Key < 12)
        .ToDictionary(pair => pair.Key, pair => pair.Value);
      // Set before any device is known. Channel names are not applied from it until
      // OnDevicePrepared runs, so until then each channel has only the numeric title given at
      // construction.
      _deviceDebugChannelNames = _adm100And300DebugChannelNames;

      // Создаем каналы отладки.
      DebugChannels_0_11 = ConstructDebugChannelsRange(0, 11);
      // Channels must exist before the handlers below are registered, because every handler walks
      // these collections.
      DebugChannels_12_23 = ConstructDebugChannelsRange(12, 23);
      DebugChannels_24_31 = ConstructDebugChannelsRange(24, 31);

      // Привязываемся к сообщениям.
      Messenger.Default.Register<IUserApplicationSettings>(this,
        "UserApplicationSettingsLoading", true, OnUserApplicationSettingsLoading);
      // The true argument also delivers messages whose content derives from
      // IUserApplicationSettings. The token limits delivery to messages sent with this exact
      // string.
      Messenger.Default.Register<IUserApplicationSettings>(this,
        "UserApplicationSettingsSaving", true, OnUserApplicationSettingsSaving);
      // The message content is ignored; only the token matters.
      Messenger.Default.Register<object>(this, "DeviceIsPreparedForWork", o => OnDevicePrepared());
      Messenger.Default.Register<object>(this, "DisableAllDebugMessages", o => DisableAllChannels());
      // Item1 holds the channel names to select. Item2 says whether to write to the device right
      // away.
      Messenger.Default.Register<Tuple<string[], bool>>(this, "EnabledDebugMessages", OnEnableDebugMessages);
    }

    /// <summary>
    /// Обработчик события, которое возникает после подготовки устройства к работе.
    /// </summary>
    private void OnDevicePrepared()
    {
      Dictionary<int, string> debugChannelNames;

      // Several device variants share one table. For example, Adm333BLE, Adm333V2 and Adm500 all
      // use the ADM-333 names.
      switch (_deviceService.DeviceIdentification.DeviceType)
      {
        case DeviceType.Adm007:
        case DeviceType.Adm007BLE:
          debugChannelNames = _adm007DebugChannelNames;
          break;
        case DeviceType.Adm333:
        case DeviceType.Adm333BLE:
        case DeviceType.Adm333V2:
        case DeviceType.Adm500:
          debugChannelNames = _adm333DebugChannelNames;
          break;
        case DeviceType.Adm50:
          debugChannelNames = _adm50DebugChannelNames;
          break;
        case DeviceType.AdmP50:
          debugChannelNames = _admP50DebugChannelNames;
          break;
        case DeviceType.Adm100:
        case DeviceType.Adm300:
          debugChannelNames = _adm100And300DebugChannelNames;
          break;
        case DeviceType.Adm700:
          debugChannelNames = _adm700DebugChannelNamesDictionary;
          break;
        // Any type not listed here, including future ones, gets only the 12 shared names.
        default:
          debugChannelNames = _defaultDebugChannelNames;
          break;
      }

      // The table must be swapped before renaming, because UpdateDebugChannelNames reads the field
      // rather than a parameter.
      _deviceDebugChannelNames = debugChannelNames;
      UpdateDebugChannelNames(DebugChannels_0_11);
      UpdateDebugChannelNames(DebugChannels_12_23);
      UpdateDebugChannelNames(DebugChannels_24_31);
    }

    /// <summary>
    /// Обработчик события, которое возникает при загрузке настроек пользователя.
    /// </summary>
    /// <param name="userSettings">Пользовательские настройки.</param>
    private void OnUserApplicationSettingsLoading(IUserApplicationSettings userSettings)
    {
      // The service is updated first, because LoadDebugChannels passes
      // _deviceService.DebugChannels to each channel rather than the settings object.
      _deviceService.DebugChannels = userSettings.DebugChannels;
      
      LoadDebugChannels(DebugChannels_0_11);
      LoadDebugChannels(DebugChannels_12_23);
      LoadDebugChannels(DebugChannels_24_31);
    }

    /// <summary>
    /// Обработчик события, которое возникает при сохранении настроек пользователя.
    /// </summary>
    /// <param name="userSettings">Пользовательские настройки.</param>
    private void OnUserApplicationSettingsSaving(IUserApplicationSettings userSettings)
    {
      // The saved value is whatever the device service currently holds.
      userSettings.DebugChannels = _deviceService.DebugChannels;
    }

    /// <summary>
    /// Обработчик сообщения о включении каналов отладки.
    /// </summary>
    /// <param name="message">Сообщений со списком каналов отладки и признаком немедленной записи настроек
    /// отладки в устройство.</param>
    private void OnEnableDebugMessages(Tuple<string[], bool> message)
    {
      // Clearing first makes the message replace the whole selection, so channels not named in
      // Item1 end up unselected.
      DisableAllChannels();
      string[] messageTypeNames = message.Item1;
      EnableCollectionMessages(DebugChannels_0_11, messageTypeNames);
      EnableCollectionMessages(DebugChannels_12_23, messageTypeNames);
      EnableCollectionMessages(DebugChannels_24_31, messageTypeNames);
      // When Item2 is false, only the on-screen selection changes and nothing is sent to the
      // device.
      if (message.Item2)
        WriteDebugChannels();
    }

    /// <summary>
    /// Создает коллекцию каналов отладки.
    /// </summary>
    /// <param name="startChannelIndex">Индекс первого канала в коллекции</param>
    /// <param name="stopChannelIndex">Индекс последнего индекса в коллекции</param>
    private ObservableCollection<DebugChannelViewModel> ConstructDebugChannelsRange(int startChannelIndex,
      int stopChannelIndex)
    {
      var debugChannels = new ObservableCollection<DebugChannelViewModel>();
      // Both bounds are inclusive. For example, (24, 31) yields the eight indexes 24 through 31.
      for (int channelIndex = startChannelIndex; channelIndex <= stopChannelIndex; ++channelIndex)
      {
        // Invariant culture keeps the title free of culture-specific number formatting.
        var title = channelIndex.ToString(CultureInfo.InvariantCulture);
        var debugChannel = new DebugChannelViewModel(_deviceService, channelIndex, title);
        debugChannels.Add(debugChannel);
      }

      return debugChannels;
    }

    /// <summary>
    /// Загружает сохраненное состояние каналов отладки.
    /// </summary>
    /// <param name="debugChannels">Каналы отлади.</param>
    private void LoadDebugChannels(ObservableCollection<DebugChannelViewModel> debugChannels)
    {
      // Each channel reads its own state from the same shared service value.
      foreach (var channelViewModel in debugChannels)
        channelViewModel.LoadChannelState(_deviceService.DebugChannels);
    }

    /// <summary>
    /// Обновляет имена каналов отладки.
    /// </summary>
    /// <param name="debugChannels">Каналы отлади.</param>
    private void UpdateDebugChannelNames(ObservableCollection<DebugChannelViewModel> debugChannels)
    {
      foreach (var channelViewModel in debugChannels)
      {
        int channelIndex = channelViewModel.ChannelIndex;
        string debugChannelName;
        // A missing key falls back to the index text. For example, an ADM-50 device names channels
        // 0 and 1 MODEM_MSG and GPS_MSG, while channel 2 becomes "2".
        channelViewModel.Name = _deviceDebugChannelNames.TryGetValue(channelIndex, out debugChannelName)
          ? debugChannelName
          : channelIndex.ToString(CultureInfo.InvariantCulture);
      }
    }

    /// <summary>
    /// Выключает все каналы отладки.
    /// </summary>
    private void DisableAllChannels()
    {
      // Reached both from the command and from the "DisableAllDebugMessages" message. It changes
      // only selection, and does not write to the device by itself.
      DisableAllChannelsInCollection(DebugChannels_0_11);
      DisableAllChannelsInCollection(DebugChannels_12_23);
      DisableAllChannelsInCollection(DebugChannels_24_31);
    }

    /// <summary>
    /// Выключает каналы отладки в коллекции.
    /// </summary>
    /// <param name="collection">Коллекция каналов отладки.</param>
    private void DisableAllChannelsInCollection(ObservableCollection<DebugChannelViewModel> collection)
    {
      // Each channel is deselected; names and indexes stay unchanged.
      foreach (var debugChannel in collection)
        debugChannel.IsSelected = false;
    }

    /// <summary>
    /// Записывает настройки каналов отладки в устройство.
    /// </summary>
    private async void WriteDebugChannels()
    {
      // Cleared before the await so the UI cannot start a second change while the write runs.
      CanSwitchDebugMessages = false;

      try
      {
        await _deviceService.WriteDebugChannels();
      }
      finally
      {
        // In finally, so the flag comes back even when the write throws.
        CanSwitchDebugMessages = true;
      }
    }

    /// <summary>
    /// Заполняет словарь со сообщениями отладки для устройств ADM-100 и ADM-300.
    /// </summary>
    private Dictionary<int, string> CreateAdm100And300DebugChannelNames()
    {
      // Seventeen entries, keys 0 to 16. Channels 17 to 31 on these devices are named by number.
      return new Dictionary<int, string>
      {
        { 0, "MODEM_CTRL" },
        { 1, "MODEM_MSG" },
        { 2, "MODEM_BUF" },
        { 3, "GPS_CTRL" },
        { 4, "CUSTOM_MSG" },
        { 5, "SMS_CTRL" },
        { 6, "CAM_CTRL" },
        { 7, "MEMORY_CTRL" },
        { 8, "ERROR_MSG" },
        { 9, "EGTS_MSG" },
        { 10, "RS232_MSG" },
        { 11, "STORAGE_MSG" },
        { 12, "RS485_MSG" },
        { 13, "GPS_MSG" },
        { 14, "TACHO_MSG" },
        { 15, "OW_MSG" },
        { 16, "ACCEL_MSG" }
      };
    }

    /// <summary>
    /// Создает словарь с сообщениями отладки для устройств ADM-700.
    /// </summary>
    private Dictionary<int, string> CreateAdm700DebugChannelNames()
    {
      // Twenty entries. Keys 0 to 12 match the ADM-100/300 table; from 13 on, the order differs,
      // for example OW_MSG is channel 13 here but 15 there.
      return new Dictionary<int, string>
      {
        { 0, "MODEM_CTRL" },
        { 1, "MODEM_MSG" },
        { 2, "MODEM_BUF" },
        { 3, "GPS_CTRL" },
        { 4, "CUSTOM_MSG" },
        { 5, "SMS_CTRL" },
        { 6, "CAM_CTRL" },
        { 7, "MEMORY_CTRL" },
        { 8, "ERROR_MSG" },
        { 9, "EGTS_MSG" },
        { 10, "RS232_MSG" },
        { 11, "STORAGE_MSG" },
        { 12, "RS485_MSG" },
        { 13, "OW_MSG" },
        { 14, "GPS_MSG" },
        { 15, "CAN_MSG" },
        { 16, "TACHO_MSG" },
        { 17, "SD_MSG" },
        { 18, "DPP_MSG" },
        { 19, "ACCEL_MSG" }
      };
    }

    /// <summary>
    /// Создает словарь с сообщениями отладки для устройств ADM-50
    /// </summary>
    private Dictionary<int, string> CreateAdm50DebugChannelNames()
    {
      // Only channels 0 and 1 are named. Every other channel shows its number.
      return new Dictionary<int, string>
      {
        { 0, "MODEM_MSG" },
        { 1, "GPS_MSG" },
      };
    }

    /// <summary>
    /// Создает словарь с сообщениями отладки для устройств ADM-007.
    /// </summary>
    private Dictionary<int, string> CreateAdm007DebugChannelNames()
    {
      // Nineteen entries, keys 0 to 18. The first 19 keys match the ADM-333 table exactly.
      return new Dictionary<int, string>
      {
        { 0, "SYSTEM" },
        { 1, "MODEM_CTRL" },
        { 2, "MODEM_MSG" },
        { 3, "GPS_MSG" },
        { 4, "GPS_CTRL" },
        { 5, "WD_FEED" },
        { 6, "STORAGE" },
        { 7, "BT" },
        { 8, "FS" },
        { 9, "CONFIG" },
        { 10, "ADC" },
        { 11, "HEAP" },
        { 12, "MEMORY_CTRL" },
        { 13, "COMMANDS" },
        { 14, "FOTA" },
        { 15, "AUTH" },
        { 16, "LEDS" },
        { 17, "TIME_CTRL" },
        { 18, "EGTS_MSG" }
      };
    }

    /// <summary>
    /// Создает словарь с сообщениями отладки для устройств ADM-333 и ADM-333 v2.
    /// </summary>
    private Dictionary<int, string> CreateAdm333DebugChannelNames()
    {
      // Twenty-three entries, keys 0 to 22, shared by four device types in OnDevicePrepared.
      return new Dictionary<int, string>
      {
        { 0, "SYSTEM" },
        { 1, "MODEM_CTRL" },
        { 2, "MODEM_MSG" },
        { 3, "GPS_MSG" },
        { 4, "GPS_CTRL" },
        { 5, "WD_FEED" },
        { 6, "STORAGE" },
        { 7, "BT" },
        { 8, "FS" },
        { 9, "CONFIG" },
        { 10, "ADC" },
        { 11, "HEAP" },
        { 12, "MEMORY_CTRL" },
        { 13, "COMMANDS" },
        { 14, "FOTA" },
        { 15, "AUTH" },
        { 16, "LEDS" },
        { 17, "TIME_CTRL" },
        { 18, "EGTS_MSG" },
        { 19, "ACCEL" },
        { 20, "RS485" },
        { 21, "OW_MSG" },
        { 22, "IBUTTON" }
      };
    }

    /// <summary>
    /// Создает словарь с сообщениями отладки для устройств ADM-P50.
    /// </summary>
    private Dictionary<int, string> CreateAdmP50DebugChannelNames()
    {
      // Key 18 is absent, so channel 18 keeps the name "18" while 19 is ACCEL.
      return new Dictionary<int, string>
      {
        { 0, "SYSTEM" },
        { 1, "MODEM_CTRL" },
        { 2, "MODEM_MSG" },
        { 3, "GPS_MSG" },
        { 4, "GPS_CTRL" },
        { 5, "WD_FEED" },
        { 6, "STORAGE" },
        { 7, "BT" },
        { 8, "FS" },
        { 9, "CONFIG" },
        { 10, "ADC" },
        { 11, "HEAP" },
        { 12, "MEMORY_CTRL" },
        { 13, "COMMANDS" },
        { 14, "FOTA" },
        { 15, "AUTH" },
        { 16, "LEDS" },
        { 17, "TIME_CTRL" },
        { 19, "ACCEL" }
      };
    }

    /// <summary>
    /// Включает необходимые для отладки сообщения в коллекции каналов отладки.
    /// </summary>
    /// <param name="debugChannelsCollection">Коллекция каналов отладки.</param>
    /// <param name="messageTypeNames">Названия отлаживаемых сообщений.</param>
    private void EnableCollectionMessages(ObservableCollection<DebugChannelViewModel> debugChannelsCollection,
      string[] messageTypeNames)
    {
      // The match is exact and case-sensitive. A name can select several channels if they share
      // it, and a channel named by fallback, such as "18", can also be selected by that text.
      // Unmatched names are ignored, and this loop never deselects anything.
      foreach (var debugChannel in debugChannelsCollection)
        foreach (var messageTypeName in messageTypeNames)
          if (messageTypeName == debugChannel.Name)
            debugChannel.IsSelected = true;
    }
  }
}
