/*
 * Describes one BLE sensor cell of the device by index, type and MAC address, and gives the
 * configuration engine one verifiable action set for it. Both constructors build that set, which
 * ties together the write, read and comparison methods below. Writing and reading pick the command
 * family by SensorType, while comparison looks only at Address.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device.Bluetooth.BLE;
using AdmConfigurator.Models.Device.Commands.BluetoothPeriphery.BleSensorAdm3x;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Features;
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.SensorSettings.BLE.ADM31
{
    /// <summary>
    /// Настройки одного BLE-датчика, прописанного в устройстве
    /// </summary>
    [ProtoContract]
    internal class BleSensorSettings : ConfigurationSettingsGroupBase, IBleSensorSettings, IIndexedConfigurationSettingsGroup
    {
        /// <summary>
        /// Built in ConstructWriteActions; the one action set through which this group is written,
        /// read back and verified.
        /// </summary>
        private IConfigurationActionSet _addressActionSet;

        /// <summary>
        /// Индекс датчика в устройстве
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// MAC-адрес датчика (null, если датчик не прописан)
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// Тип датчика
        /// </summary>
        public BleSensorType SensorType { get; set; }

        public int ElementIndex => Index;

        /// <summary>
        /// protobuf-net creates the object through this constructor when deserializing or
        /// deep-cloning, so the action set exists on copies too.
        /// </summary>
        public BleSensorSettings()
        {
            ConstructWriteActions();
        }

        /// <summary>
        /// Создает настройки датчика без адреса
        /// </summary>
        /// <param name="index">Индекс датчика</param>
        /// <param name="sensorType">Тип датчика</param>
        public BleSensorSettings(int index, BleSensorType sensorType)
        {
            Index = index;
            SensorType = sensorType;
            ConstructWriteActions();
        }

        private void ConstructWriteActions()
        {
            SettingsGroupName = ConfigurationSettingGroupNames.BleSensorConfigurationGroupName;
            // The generic argument gives CheckAddressEquality the other group already typed as
            // IBleSensorSettings.
            _addressActionSet = CreateVerifiableActionSet<IBleSensorSettings>(WriteAddressAsync, ReadAddressAsync, checkDataEquality: CheckAddressEquality);
        }

        public override void PrepareWriteChanges(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap,
            IConfigurationSettingsGroup otherConfigurationSettingsGroup)
        {
            // Passes the group to compare against, so the address set joins the list only when its
            // data differs.
            AddActionSetIfHasChanges(_addressActionSet, actionSetList, otherConfigurationSettingsGroup);
        }

        /// <summary>
        /// Записывает датчик в его ячейку; пустой адрес удаляет датчик из ячейки
        /// </summary>
        private async Task WriteAddressAsync(ICommandProcessor commandProcessor)
        {
            // The cast gives the conditional operator a common type; type ADM uses
            // BleSensorCommand, every other type uses BleFuelCommand.
            await commandProcessor.SendAndReceiveAnswerAsync(SensorType == BleSensorType.ADM
                ? new BleSensorCommand(Index, Address)
                : (BleSensorConfigurationCommandBase)new BleFuelCommand(Index, Address));
        }

        private async Task ReadAddressAsync(ICommandProcessor commandProcessor)
        {
            // The true argument builds the query form of the command, whose answer is a list of
            // (index, address) pairs.
            var sensors = await commandProcessor.SendAndReceiveAnswerAsync(SensorType == BleSensorType.ADM
                ? new BleSensorCommand(true)
                : (BleSensorConfigurationCommandBase)new BleFuelCommand(true));
            // A null answer or no pair with this Index leaves Address null: with pairs for indexes
            // 0 and 2 and Index 1, Address becomes null.
            Address = sensors?.FirstOrDefault(sensor => sensor.Item1 == Index)?.Item2;
        }

        private bool CheckAddressEquality(IBleSensorSettings otherSensorSettings)
        {
            // Ordinal string comparison; two empty cells, both null, count as equal.
            return Address == otherSensorSettings.Address;
        }
    }
}
