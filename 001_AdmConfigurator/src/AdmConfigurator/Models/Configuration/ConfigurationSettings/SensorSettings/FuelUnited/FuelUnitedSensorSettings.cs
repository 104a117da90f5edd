using System.Globalization;
using AdmConfigurator.Models.Device;
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.SensorSettings.FuelUnited
{
    /// <summary>
    /// Настройки одного датчика топлива (FUEL index,address): RS-485 или BLE
    /// </summary>
    [ProtoContract(SkipConstructor = true)]
    internal class FuelUnitedSensorSettings : IFuelUnitedSensorSettings
    {
        /// <summary>
        /// Индекс датчика
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Тип адреса датчика
        /// </summary>
        public AddressType AddressType { get; set; }

        /// <summary>
        /// Адрес датчика в том виде, в котором его передает устройство
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// Адрес датчика RS-485 (0, если датчик не RS-485)
        /// </summary>
        public byte Rs485Address { get; set; }

        /// <summary>
        /// MAC-адрес BLE-датчика (null, если датчик не BLE)
        /// </summary>
        public string BleAddress { get; set; }

        /// <summary>
        /// Создает настройки датчика
        /// </summary>
        /// <param name="index">Индекс датчика</param>
        /// <param name="addressType">Тип адреса датчика</param>
        public FuelUnitedSensorSettings(int index, AddressType addressType)
        {
            Index = index;
            AddressType = addressType;
        }

        /// <summary>
        /// Задает адрес датчика
        /// </summary>
        /// <param name="newAaddressType">Тип адреса</param>
        /// <param name="newAddress">Адрес: число для RS-485, MAC-адрес для BLE</param>
        public void SetAddress(AddressType newAaddressType, string newAddress)
        {
            AddressType = newAaddressType;
            Address = newAddress;
            Rs485Address = newAaddressType == AddressType.RS485 ? byte.Parse(newAddress, CultureInfo.InvariantCulture) : (byte)0;
            BleAddress = newAaddressType == AddressType.BLE ? newAddress : null;
        }

        /// <summary>
        /// Удаляет адрес датчика
        /// </summary>
        public void ClearAddress()
        {
            SetAddress(AddressType.None, null);
        }
    }
}
