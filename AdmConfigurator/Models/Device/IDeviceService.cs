/*
 * Declares enums for device modes, port levels and GSM connection states, a constant for the alarm
 * input count, and the device service contract. The service raises events across the connection
 * lifecycle, from adapter initialization and connection attempts to the prepare-for-disconnect and
 * disconnected notices. It exposes discovery start and stop, local and remote connection, and
 * getters for the command processor, feature map, active connection and the periphery and debug
 * controllers. Most device operations are async methods returning a typed answer, a bool or a
 * list, covering identity, polling, CAN tag storage and scanning, resets, photos, tachograph card
 * data, SIM PIN and debug channels.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Interop;

using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Device.Bluetooth.BLE;
using AdmConfigurator.Models.Device.Bluetooth.OneWire;
using AdmConfigurator.Models.Device.Bluetooth.PeripheryScanner;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Device.Commands.ADM20V2;
using AdmConfigurator.Models.Device.Commands.CanBus;
using AdmConfigurator.Models.Device.Commands.Core;
using static AdmConfigurator.Models.Device.Commands.GsmSignalLevelCommand;
using AdmConfigurator.Models.Device.Commands.Modbus;
using AdmConfigurator.Models.Device.Commands.Poll;
using AdmConfigurator.Models.Device.Core;
using AdmConfigurator.Models.Device.Core.Adapter;
using AdmConfigurator.Models.Device.DebugMode;
using AdmConfigurator.Models.Device.Features;

namespace AdmConfigurator.Models.Device {
  /// <summary>
  /// Explicit values 0, 1 and 2, so None is also the value of an uninitialized field of this type.
  /// </summary>
  internal enum AddressType {
    None = 0,
    RS485 = 1,
    BLE = 2,
  }

  /// <summary>
  /// In this Flags enum FromAll (3) equals FromCards (1) | FromTag (2), so HasFlag(FromCards) and
  /// HasFlag(FromTag) are both true for FromAll, and HasFlag(None) is true for every value.
  /// </summary>
  [Flags]
  [System.ComponentModel.TypeConverter(typeof(Peldevio.UI.Converters.EnumDescriptionTypeConverter))]
  internal enum Adm20OutMode {
    /// <summary>
    /// Неопределённое значение
    /// </summary>
    [System.ComponentModel.Description("Enum_Adm20OutMode_None")]
    None = 0x0,

    /// <summary>
    /// Переброс выхода из матриц
    /// </summary>
    [System.ComponentModel.Description("Enum_Adm20OutMode_ActivateOutFromCards")]
    FromCards = 0x1,

    /// <summary>
    /// Переброс выхода из стоек
    /// </summary>
    [System.ComponentModel.Description("Enum_Adm20ReaderMode_ActivateOutFromTags")]
    FromTag = 0x2,

    /// <summary>
    /// Переброс выхода из матриц или стоек
    /// </summary>
    [System.ComponentModel.Description("Enum_Adm20ReaderMode_ActivateOutFromAll")]
    FromAll = 0x3
  }

  /// <summary>
  /// Each named member is a single bit (1, 2, 4), so combinations have no member of their own;
  /// RfidPeriodicPolling | Adm21RadioTag is 5.
  /// </summary>
  [Flags]
  [System.ComponentModel.TypeConverter(typeof(Peldevio.UI.Converters.EnumDescriptionTypeConverter))]
  internal enum Adm20ReaderMode {
    /// <summary>
    /// Неопределённое значение
    /// </summary>
    [System.ComponentModel.Description("Enum_Adm20ReaderMode_None")]
    None = 0x0,

    /// <summary>
    /// Эмуляция считывания с периодическим опросом
    /// </summary>
    [System.ComponentModel.Description("Enum_Adm20ReaderMode_RfidPeriodcPolling")]
    RfidPeriodicPolling = 0x1,

    /// <summary>
    /// Эмуляция считывания с гарантированной передачей
    /// </summary>
    [System.ComponentModel.Description("Enum_Adm20ReaderMode_RfidGarantSending")]
    RfidGarantSending = 0x2,

    /// <summary>
    /// 3G радиометка ADM21
    /// </summary>
    [System.ComponentModel.Description("Enum_Adm20ReaderMode_Adm21RadioTag")]
    Adm21RadioTag = 0x4
  }

  /// <summary>
  /// Not marked Flags: FullSleep (3) is its own mode even though it equals GsmTurningOff (1) |
  /// GnssTurningOff (2) numerically, so HasFlag(GsmTurningOff) would also be true for FullSleep.
  /// </summary>
  [System.ComponentModel.TypeConverter(typeof(Peldevio.UI.Converters.EnumDescriptionTypeConverter))]
  internal enum DeepStaticV2Mode {
    /// <summary>
    /// Неопределённое значение
    /// </summary>
    [System.ComponentModel.Description("Enum_DeepStaticV2Mode_None")]
    None = 0x0,

    /// <summary>
    /// Отключение GSM
    /// </summary>
    [System.ComponentModel.Description("Enum_DeepStaticV2Mode_GsmTurningOff")]
    GsmTurningOff = 0x1,

    /// <summary>
    /// Отключение GNSS
    /// </summary>
    [System.ComponentModel.Description("Enum_DeepStaticV2Mode_GnssTurningOff")]
    GnssTurningOff = 0x2,

    /// <summary>
    /// Полный сон
    /// </summary>
    [System.ComponentModel.Description("Enum_DeepStaticV2Mode_FullSleep")]
    FullSleep = 0x3
  }

  /// <summary>
  /// Values step in tens by stage, and a member without an explicit value is one more than the
  /// member before it; NotStarted is 0.
  /// </summary>
  [System.ComponentModel.TypeConverter(typeof(Peldevio.UI.Converters.EnumDescriptionTypeConverter))]
  internal enum GsmStateProgress {
    [System.ComponentModel.Description("Enum_GsmStateProgress_NotStarted")]
    NotStarted,
    [System.ComponentModel.Description("Enum_GsmStateProgress_NoPowerSupply")]
    NoPowerSupply = 10,
    [System.ComponentModel.Description("Enum_GsmStateProgress_SimInitialization")]
    SimInitialization = 20,
    /// <summary>
    /// Implicit value 21, one past SimInitialization (20).
    /// </summary>
    [System.ComponentModel.Description("Enum_GsmStateProgress_SimIsNotExistsInSlot")]
    SimIsNotExistsInSlot,
    [System.ComponentModel.Description("Enum_GsmStateProgress_SimPinCodeCheck")]
    SimPinCodeCheck = 30,
    [System.ComponentModel.Description("Enum_GsmStateProgress_GsmRegistration")]
    GsmNoRegistration = 40,
    /// <summary>
    /// Implicit value 41, one past GsmNoRegistration (40).
    /// </summary>
    [System.ComponentModel.Description("Enum_GsmStateProgress_GsmRegistrationIsDenied")]
    GsmRegistrationIsDenied,
    [System.ComponentModel.Description("Enum_GsmStateProgress_GprsRegistration")]
    GprsNoRegistration = 50,
    /// <summary>
    /// Implicit value 51, and TcpClientNotConfigured after it is 52, so 50 to 52 share one stage.
    /// </summary>
    [System.ComponentModel.Description("Enum_GsmStateProgress_GprsRegistrationIsDenied")]
    GprsRegistrationDenied,
    [System.ComponentModel.Description("Enum_GsmStateProgress_TcpClientNotConfigured")]
    TcpClientNotConfigured,
    [System.ComponentModel.Description("Enum_GsmStateProgress_ServerIpIsNotDefined")]
    ServerIpIsNotDefined = 60,
    [System.ComponentModel.Description("Enum_GsmStateProgress_TcpConnectionNotExists")]
    TcpConnectionNotExists = 70,
    [System.ComponentModel.Description("Enum_GsmStateProgress_FirstPacketIsNotSend")]
    FirstPacketIsNotSend = 80,
    /// <summary>
    /// Implicit value 81, one past FirstPacketIsNotSend (80).
    /// </summary>
    [System.ComponentModel.Description("Enum_GsmStateProgress_FirstPacketSendingIsInterrupted")]
    FirstPacketSendingIsInterrupted,
    [System.ComponentModel.Description("Enum_GsmStateProgress_DataPacketIsNotSend")]
    DataPacketIsNotSend = 90,
    /// <summary>
    /// Implicit value 91, and DataPacketSendingFail after it is 92.
    /// </summary>
    [System.ComponentModel.Description("Enum_GsmStateProgress_FirstPacketIsDeniedByServer")]
    FirstPacketIsDeniedByServer,
    [System.ComponentModel.Description("Enum_GsmStateProgress_DataPacketSendingFail")]
    DataPacketSendingFail,
    [System.ComponentModel.Description("Enum_GsmStateProgress_DataPacketSendingOk")]
    DataPacketSendingOk = 100,
    /// <summary>
    /// Implicit value 101, so DataPacketSendingOk (100) is not the highest value in the enum.
    /// </summary>
    [System.ComponentModel.Description("Enum_GsmStateProgress_DataPacketIsDenied")]
    DataPacketIsDenied,
  }

  /// <summary>
  /// Same member names and numbers as GsmStateProgress, one for one, so casting an int between the
  /// two lands on the member of the same name; only the Description key prefixes differ.
  /// </summary>
  [System.ComponentModel.TypeConverter(typeof(Peldevio.UI.Converters.EnumDescriptionTypeConverter))]
  internal enum GsmStateError {
    [System.ComponentModel.Description("Enum_GsmStateError_NotStarted")]
    NotStarted,
    [System.ComponentModel.Description("Enum_GsmStateError_NoPowerSupply")]
    NoPowerSupply = 10,
    [System.ComponentModel.Description("Enum_GsmStateError_SimInitialization")]
    SimInitialization = 20,
    [System.ComponentModel.Description("Enum_GsmStateError_SimIsNotExistsInSlot")]
    SimIsNotExistsInSlot,
    [System.ComponentModel.Description("Enum_GsmStateError_SimPinCodeCheck")]
    SimPinCodeCheck = 30,
    [System.ComponentModel.Description("Enum_GsmStateError_GsmRegistration")]
    GsmNoRegistration = 40,
    [System.ComponentModel.Description("Enum_GsmStateError_GsmRegistrationIsDenied")]
    GsmRegistrationIsDenied,
    [System.ComponentModel.Description("Enum_GsmStateError_GprsRegistration")]
    GprsNoRegistration = 50,
    [System.ComponentModel.Description("Enum_GsmStateError_GprsRegistrationIsDenied")]
    GprsRegistrationDenied,
    [System.ComponentModel.Description("Enum_GsmStateError_TcpClientNotConfigured")]
    TcpClientNotConfigured,
    [System.ComponentModel.Description("Enum_GsmStateError_ServerIpIsNotDefined")]
    ServerIpIsNotDefined = 60,
    [System.ComponentModel.Description("Enum_GsmStateError_TcpConnectionNotExists")]
    TcpConnectionNotExists = 70,
    [System.ComponentModel.Description("Enum_GsmStateError_FirstPacketIsNotSend")]
    FirstPacketIsNotSend = 80,
    [System.ComponentModel.Description("Enum_GsmStateError_FirstPacketSendingIsInterrupted")]
    FirstPacketSendingIsInterrupted,
    [System.ComponentModel.Description("Enum_GsmStateError_DataPacketIsNotSend")]
    DataPacketIsNotSend = 90,
    [System.ComponentModel.Description("Enum_GsmStateError_FirstPacketIsDeniedByServer")]
    FirstPacketIsDeniedByServer,
    [System.ComponentModel.Description("Enum_GsmStateError_DataPacketSendingFail")]
    DataPacketSendingFail,
    [System.ComponentModel.Description("Enum_GsmStateError_DataPacketSendingOk")]
    DataPacketSendingOk = 100,
    [System.ComponentModel.Description("Enum_GsmStateError_DataPacketIsDenied")]
    DataPacketIsDenied,
  }

  /// <summary>
  /// Explicit 0 and 1, so the numeric value equals the logic level itself.
  /// </summary>
  [System.ComponentModel.TypeConverter(typeof(Peldevio.UI.Converters.EnumDescriptionTypeConverter))]
  internal enum PortValue {
    [System.ComponentModel.Description("Enum_PortValue_LogicalZero")]
    LogicalZero = 0x00,
    [System.ComponentModel.Description("Enum_PortValue_LogicalOne")]
    LogicalOne = 0x01
  }

  /// <summary>
  /// AlarmInputCount is a const, so its value 6 is compiled into each place that reads it.
  /// </summary>
  internal static class ProtocolDescription {
    /// <summary>
    /// Количество входов в состоянии Low
    /// </summary>
    public const int AlarmInputCount = 6;
  }

  /// <summary>
  /// Device connection and command contract: the Get...Controller methods and GetCommandProcessor
  /// hand out helpers for the current connection, while the async methods return device data typed
  /// per request.
  /// </summary>
  internal interface IDeviceService {
    /// <summary>
    /// AdaptersInitialized and ConnectionAttemptStatusChanged carry their own argument classes,
    /// while DeviceConnected and DevicePrepareForDisconnect carry plain EventArgs.
    /// </summary>
    event EventHandler<AdaptersInitializedEventArgs> AdaptersInitialized;

    event EventHandler<ConnectionAttemptStatusChangedArgs> ConnectionAttemptStatusChanged;

    event EventHandler DeviceConnected;

    event EventHandler DevicePrepareForDisconnect;

    event EventHandler<DeviceDisconnectedEventArgs> DeviceDisconnected;

    /// <summary>
    /// DebugOutputReceived and AsyncAnswerReceived share StringDataEventArgs, so a handler written
    /// for one argument type fits either event.
    /// </summary>
    event EventHandler<StringDataEventArgs> DebugOutputReceived;

    event EventHandler<StringDataEventArgs> AsyncAnswerReceived;

    /// <summary>
    /// Settable, like FullModelName, whereas ImeiString and MinorVersionString are read-only here.
    /// </summary>
    IDeviceIdentification DeviceIdentification { get; set; }

    string FullModelName { get; set; }

    string ImeiString { get; }

    string MinorVersionString { get; }

    bool IsRemoteConfiguration { get; }

    /// <summary>
    /// Takes a WPF HwndSource, the wrapper around a Win32 window, so the caller must already have a
    /// window to pass in.
    /// </summary>
    void Initialize(HwndSource source);

    void Close();

    /// <summary>
    /// Takes one AdapterType, while StopDiscovery takes no argument, so a stop is not tied to a
    /// particular adapter type.
    /// </summary>
    void StartDiscovery(AdapterType adapterType);

    void StopDiscovery();

    Task ConnectRemoteDeviceAsync(string serverAddress, int serverPort, string imei, string password);

    ICommandProcessor GetCommandProcessor();

    IFeatureMap GetFeatureMap();

    IConnection GetActiveDeviceConnection();

    /// <summary>
    /// Nullable result: callers have to handle null before passing the value to StartDiscovery,
    /// whose parameter is a non-nullable AdapterType.
    /// </summary>
    AdapterType? GetActiveAdapterType();

    IBluetoothPeripheryController GetBluetoothPeripheryController();

    IBlePeripheryController GetBlePeripheryController();

    IOwPeripheryController GetOwPeripheryController();

    IDebugController GetDebugController();

    void RequestDeviceDisconnect(bool isErrorOccurred);

    void EnableDiscoveryStartOnConnectionLost();

    void DisableDiscoveryStartOnConnectionLost();


    /// <summary>
    /// Запустить выполнение пользовательской команды
    /// </summary>
    /// <param name="command">Текст команды</param>
    /// <returns>Токен жизни команды</returns>
    Task<Guid?> SendUserCommandAsync(string command);

    /// <summary>
    /// Получить ответ на пользовательскую команду
    /// </summary>
    /// <param name="commandToken">Токен жизни команды</param>
    /// <returns>Ответ устройства</returns>
    Task<string> ReceiveUserCommandAnswerAsync(Guid commandToken);

    /// <summary>
    /// Returns DeviceIdentificationData, a different type from the IDeviceIdentification held by
    /// the DeviceIdentification property.
    /// </summary>
    Task<DeviceIdentificationData> GetDeviceIdentificationAsync();

    Task<string> GetImeiAsync();

    Task<string> GetDeviceMinorVersionAsync();

    /// <summary>
    /// Takes the feature map as an argument, for example the one from GetFeatureMap, and returns
    /// IPollData.
    /// </summary>
    Task<IPollData> PollDeviceAsync(IFeatureMap featureMap);

    /// <summary>
    /// Answer here is GsmSignalLevelCommand.Answer, brought into scope by the using static
    /// directive for that class.
    /// </summary>
    Task<Answer> GetGsmSignalLevelAsync();

    Task<Adm20InfoV2Answer> GetAdm20InfoAsync();

    /// <summary>
    /// Takes an int index and returns ModbusReadAnswer, while GetModbusInfoAsync takes no index.
    /// </summary>
    Task<ModbusReadAnswer> GetModbusReadAsync(int index);

    Task<ModbusInfoAnswer> GetModbusInfoAsync();

    /// <summary>
    /// Необходимо использовать в режиме отладки
    /// Вызывается из окна отладки
    /// </summary>
    /// <param name="iButtonState">Состояние динамического One Wire</param>
    /// <returns>Состояние динамического One Wire</returns>
    Task<int> SetIbuttonStateAsync(int iButtonState);

    /// <summary>
    /// Returns a bool rather than the output state, unlike SetIbuttonStateAsync, which returns an
    /// int state.
    /// </summary>
    Task<bool> SetOutputStateAsync(int index, bool state);

    /// <summary>
    /// This call and each tag change below (update, delete, FMS presets, delete all) return
    /// CanStorageInformation, so a caller gets storage information back from the change call
    /// itself.
    /// </summary>
    Task<CanStorageInformation> GetCanStorageInformationAsync();

    /// <summary>
    /// maxTagCount is a uint, so a negative count cannot be passed; the result is a
    /// List&lt;CanTag&gt;.
    /// </summary>
    Task<List<CanTag>> GetCanTagTableAsync(uint maxTagCount);

    /// <summary>
    /// tagIndex, tagId and mask are all uint, so each takes 0 to 4294967295.
    /// </summary>
    Task<CanStorageInformation> UpdateCanTagAsync(uint tagIndex, uint tagId, uint mask);

    Task<CanStorageInformation> DeleteCanTagAsync(uint tagIndex);

    Task<CanStorageInformation> SetCanFmsPresetsAsync();

    /// <summary>
    /// Takes no index, unlike DeleteCanTagAsync, and is awaited like the other CAN calls.
    /// </summary>
    Task<CanStorageInformation> DeleteAllCanTags();

    /// <summary>
    /// The duration is an int count of seconds, per the parameter name; StartCanBusScanAsync itself
    /// takes no arguments.
    /// </summary>
    Task SetCanBusScanTimeAsync(int scanTimeDuratationSeconds);

    Task StartCanBusScanAsync();

    /// <summary>
    /// Returns a list of uint values, while StartCanBusScanAsync returns a plain Task, so values
    /// come back from this call and not from the start call.
    /// </summary>
    Task<List<uint>> StopCanBusScanAsync();

    /// <summary>
    /// Перезагрузить устройство
    /// </summary>
    /// <returns>True если ок</returns>
    Task<bool> ResetAsync();

    /// <summary>
    /// Сбросить настройки устройства на заводские
    /// </summary>
    /// <returns>True если ок</returns>
    Task<bool> FactoryResetAsync();

    /// <summary>
    /// Стереть flash память устройства
    /// </summary>
    Task<bool> EraseStorageAsync();

    /// <summary>
    /// Получить количество неотправленных фотографий на устройстве
    /// </summary>
    /// <returns>Количество неотправленных фотографий</returns>
    Task<uint> GetUploadRemainPhotosCount();

    /// <summary>
    /// Отметить все фотографии проекта как загруженные
    /// </summary>
    Task<bool> MarkAllPhotosAsUploaded();

    /// <summary>
    /// Получить номер карты тахографа
    /// </summary>
    /// <param name="cardSlotIndex">Индекс слота тахографа</param>
    /// <returns>Номер карты тахографа</returns>
    Task<string> GetDriverCardNumber(byte cardSlotIndex);

    /// <summary>
    /// Загружает файлы с ДДД данными тахографа на сервер
    /// </summary>
    /// <returns>True в случае успешной отправки файлов на сервер</returns>
    Task<bool> UploadDddFileToServer();

    /// <summary>
    /// simIndex selects the SIM and pinString carries the PIN as text; RemovePin takes the index
    /// alone.
    /// </summary>
    Task<bool> SetPin(int simIndex, string pinString);

    Task<bool> RemovePin(int simIndex);

    Task SwitchDebugModeAsync(bool isDebugModeEnabled);

    Task WriteDebugChannels();

    Task ResetDebugChannels();

    int DebugChannels { get; set; }

    /// <summary>
    /// debugChannelType is an int, the same type as the DebugChannels property.
    /// </summary>
    void SwitchDebugChannel(int debugChannelType, bool isEnabled);

    void StopCommandProcessing();

    /// <summary>
    /// SetDeviceNameImeiPart and SetImeiFilterState are synchronous and return void.
    /// </summary>
    void SetDeviceNameImeiPart(string deviceNameImeiPart);

    void SetImeiFilterState(bool isImeiFilterEnabled);

    void ChangeAsyncAnswerProcessingMode(bool isCommandTabSelected);

    /// <summary>
    /// Returns a plain Task, so any module version obtained does not come back through the result;
    /// the same holds for GetA7672ModuleVersion.
    /// </summary>
    Task GetMC60ModuleVersion();
    Task GetA7672ModuleVersion();

    /// <summary>
    /// Returns a bool through the Task, unlike the two module-version calls above.
    /// </summary>
    Task<bool> StartGprsFirmwareUpdateAsync();
  }
}
