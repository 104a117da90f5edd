using System.ComponentModel;
using Peldevio.UI.Converters;

namespace AdmConfigurator.Models.Device
{
    /// <summary>
    /// The converter attribute shows each state through its Description key rather than the member
    /// name, and the keys don't always match the names (GsmNoRegistration uses
    /// Enum_GsmState_GsmRegistration), so renaming a member leaves its text unchanged. Every value
    /// is set explicitly, so reordering members doesn't change the numbers, but renumbering does.
    /// Values go up in tens, with 21, 41, 51, 81, 91, 92 and 101 placed just after a tens value; a
    /// new state needs a number that isn't already used.
    /// </summary>
    [TypeConverter(typeof(EnumDescriptionTypeConverter))]
	internal enum GsmState
	{
	    /// <summary>
	    /// Не запущен.
	    /// </summary>
	    [Description("Enum_GsmState_NotStarted")]
        NotStarted = 0,

	    /// <summary>
	    /// Питание выключено.
	    /// </summary>
	    [Description("Enum_GsmState_NoPowerSupply")]
        NoPowerSupply = 10,

	    /// <summary>
	    /// Инициализация SIM карты.
	    /// </summary>
		[Description("Enum_GsmState_SimInitialization")]
		SimInitialization = 20,

        /// <summary>
        /// Отсутствует SIM карта.
        /// </summary>
        [Description("Enum_GsmState_SimIsNotExistsInSlot")]
        SimIsNotExistsInSlot = 21,

	    /// <summary>
	    /// Проверка PIN кода.
	    /// </summary>
		[Description("Enum_GsmState_SimPinCodeCheck")]
		SimPinCodeCheck = 30,

		/// <summary>
		/// Регистрация в сети.
		/// </summary>
		[Description("Enum_GsmState_GsmRegistration")]
		GsmNoRegistration = 40,
        
	    /// <summary>
	    /// Регистрация в сети - отклонена.
	    /// </summary>
		[Description("Enum_GsmState_GsmRegistrationIsDenied")]
		GsmRegistrationIsDenied = 41,

	    /// <summary>
	    /// Регистрация в сети GPRS.
	    /// </summary>
		[Description("Enum_GsmState_GprsRegistration")]
		GprsNoRegistration = 50,

	    /// <summary>
	    /// Регистрация в сети GPRS - отклонена.
	    /// </summary>
		[Description("Enum_GsmState_GprsRegistrationIsDenied")]
        GprsRegistrationDenied = 51,

	    /// <summary>
	    /// IP адрес сервера не определен.
	    /// </summary>
		[Description("Enum_GsmState_ServerIpIsNotDefined")]
		ServerIpIsNotDefined = 60,

	    /// <summary>
	    /// Нет TCP соединения.
	    /// </summary>
		[Description("Enum_GsmState_TcpConnectionNotExists")]
		TcpConnectionNotExists = 70,

		/// <summary>
		/// First пакет еще не передан.
		/// </summary>
		[Description("Enum_GsmState_FirstPacketIsNotSend")]
		FirstPacketIsNotSend = 80,

	    /// <summary>
	    /// Передача first пакета была прервана.
	    /// </summary>
		[Description("Enum_GsmState_FirstPacketSendingIsInterrupted")]
        FirstPacketSendingIsInterrupted = 81,

		/// <summary>
		/// Пакет данных не передан(исчерпаны все попытки отправки)
		/// </summary>
		[Description("Enum_GsmState_DataPacketIsNotSend")]
		DataPacketIsNotSend = 90,

	    /// <summary>
	    /// First пакет запрещен сервером.
	    /// </summary>
		[Description("Enum_GsmState_FirstPacketIsDeniedByServer")]
        FirstPacketIsDeniedByServer = 91,

	    /// <summary>
	    /// Передача пакета данных была не успешной.
	    /// </summary>
		[Description("Enum_GsmState_DataPacketSendingFail")]
		DataPacketSendingFail = 92,

	    /// <summary>
	    /// Передача пакета данных завершена успешно.
	    /// </summary>
		[Description("Enum_GsmState_DataPacketSendingOk")]
		DataPacketSendingOk = 100,

		/// <summary>
		/// Запись пакета запрещена сервером.
		/// </summary>
		[Description("Enum_GsmState_DataPacketIsDenied")]
		DataPacketIsDenied = 101,
	}
}
