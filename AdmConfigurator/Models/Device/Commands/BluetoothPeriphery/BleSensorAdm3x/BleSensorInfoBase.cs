using AdmConfigurator.ViewModels.Device;

namespace AdmConfigurator.Models.Device.Commands.BluetoothPeriphery.BleSensorAdm3x
{
    /// <summary>
    /// Базовый класс для представления информации о датчиках
    /// </summary>
    internal abstract class BleSensorInfoBase
	{
		/// <summary>
		/// Индекс ячейки со списке сопряженных датчиков
		/// </summary>
		public int Index { get; }

		/// <summary>
		/// Адрес сопряженного датчика.
		/// </summary>
		public string Address { get; }

		/// <summary>
		/// Версия прошивки датчика
		/// </summary>
		public uint FirmwareVersion { get; }

		/// <summary>
		/// Уровень сигнала датчика
		/// </summary>
		public int Rssi { get; }

		/// <summary>
		/// Время в секундах, прошедшее с момента последнего сообщения от датчика
		/// </summary>
		public int LastMessageTimeSec { get; }

        /// <summary>
        /// Fuel sensors pass the caller's value here. BleAdmSensorInfo always passes ADM.
        /// </summary>
        public BleAutoCatchDeviceType BleDeviceType { get; }

        /// <summary>
        /// All values are read-only after construction.
        /// </summary>
        protected BleSensorInfoBase(int index, string address, uint firmwareVersion, int rssi, int lastMessageTimeSec,
            BleAutoCatchDeviceType bleDeviceType)
        {
	        Index = index;
	        Address = address;
	        FirmwareVersion = firmwareVersion;
	        Rssi = rssi;
	        LastMessageTimeSec = lastMessageTimeSec;
            BleDeviceType = bleDeviceType;
        }
	}
}
