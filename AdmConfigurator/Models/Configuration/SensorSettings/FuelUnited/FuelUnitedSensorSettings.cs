using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.Fuel;
using AdmConfigurator.Models.Device.Features;
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.SensorSettings.FuelUnited
{
    /// <summary>
    /// Настройки одного датчика топлива (FUEL index,address): RS-485 или BLE
    /// </summary>
    [ProtoContract]
    internal class FuelUnitedSensorSettings : ConfigurationSettingsGroupBase, IFuelUnitedSensorSettings, IIndexedConfigurationSettingsGroup
    {
        /// <summary>
        /// Built in ConstructWriteActions, which both constructors call.
        /// </summary>
        private IConfigurationActionSet _addressActionSet;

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

        public int ElementIndex => Index;

        public FuelUnitedSensorSettings()
        {
            ConstructWriteActions();
        }

        /// <summary>
        /// Создает настройки датчика
        /// </summary>
        /// <param name="index">Индекс датчика</param>
        /// <param name="addressType">Тип адреса датчика</param>
        public FuelUnitedSensorSettings(int index, AddressType addressType)
        {
            Index = index;
            AddressType = addressType;
            ConstructWriteActions();
        }

        private void ConstructWriteActions()
        {
            SettingsGroupName = ConfigurationSettingGroupNames.FuelUnitedConfigurationGroupName;
            // Only Address is compared. AddressType, Rs485Address and BleAddress are derived from
            // it by SetAddress.
            _addressActionSet = CreateVerifiableActionSet<IFuelUnitedSensorSettings>(WriteAddressAsync, ReadAddressAsync, checkDataEquality: CheckAddressEquality);
        }

        public override void PrepareWriteChanges(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap,
            IConfigurationSettingsGroup otherConfigurationSettingsGroup)
        {
            AddActionSetIfHasChanges(_addressActionSet, actionSetList, otherConfigurationSettingsGroup);
        }

        /// <summary>
        /// Записывает адрес датчика в его ячейку; пустой адрес удаляет датчик из ячейки
        /// </summary>
        private async Task WriteAddressAsync(ICommandProcessor commandProcessor)
        {
            await commandProcessor.SendAndReceiveAnswerAsync(new FuelUnitedAddressCommand(Index, Address));
        }

        private async Task ReadAddressAsync(ICommandProcessor commandProcessor)
        {
            var sensors = await commandProcessor.SendAndReceiveAnswerAsync(new FuelUnitedAddressCommand());
            // The answer lists every slot as (index, type, address). A null answer or a missing
            // slot becomes AddressType.None with a null address.
            var sensor = sensors?.FirstOrDefault(answer => answer.Item1 == Index);
            SetAddress(sensor?.Item2 ?? AddressType.None, sensor?.Item3);
        }

        private bool CheckAddressEquality(IFuelUnitedSensorSettings otherSensorSettings)
        {
            return Address == otherSensorSettings.Address;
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
            // For RS-485 the text must be a number from 0 to 255. For example, "17" gives 17.
            // Non-numeric, out-of-range or null text throws. By then AddressType and Address have
            // already changed, but BleAddress has not.
            Rs485Address = newAaddressType == AddressType.RS485 ? byte.Parse(newAddress, CultureInfo.InvariantCulture) : (byte)0;
            // The MAC text is kept only for BLE. Every other type gets null.
            BleAddress = newAaddressType == AddressType.BLE ? newAddress : null;
        }

        /// <summary>
        /// Удаляет адрес датчика
        /// </summary>
        public void ClearAddress()
        {
            // Type None gives Rs485Address 0 and BleAddress null.
            SetAddress(AddressType.None, null);
        }
    }
}
