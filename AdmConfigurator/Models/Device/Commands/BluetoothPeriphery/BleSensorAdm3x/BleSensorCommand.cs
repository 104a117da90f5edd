namespace AdmConfigurator.Models.Device.Commands.BluetoothPeriphery.BleSensorAdm3x
{
    internal class BleSensorCommand : BleSensorConfigurationCommandBase
    {
        /// <summary>
        /// A shared command word for the base's read form ("BLESENSOR"), clear form ("BLESENSOR 0")
        /// and write form ("BLESENSOR index,address").
        /// </summary>
        private const string CommandName = "BLESENSOR";

        /// <param name="needRead">Если true - для чтения, false - для удаления</param>
        public BleSensorCommand(bool needRead = true) : base(CommandName, needRead)
        {
        }

        /// <summary>
        /// Конструктор для записи.
        /// </summary>
        /// <param name="index">Индекс ячейки в которую надо записать датчик</param>
        /// <param name="address">Адрес датчика в ячейке</param>
        public BleSensorCommand(int index, string address) : base(CommandName, index, address)
        {
        }
    }
}
