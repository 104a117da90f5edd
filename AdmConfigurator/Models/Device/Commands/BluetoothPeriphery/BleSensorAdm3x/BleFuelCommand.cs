namespace AdmConfigurator.Models.Device.Commands.BluetoothPeriphery.BleSensorAdm3x
{
    internal class BleFuelCommand : BleSensorConfigurationCommandBase
    {
        /// <summary>
        /// A shared command word for the base's read form ("BLEFUEL"), clear form ("BLEFUEL 0") and
        /// write form ("BLEFUEL index,address").
        /// </summary>
        private const string CommandName = "BLEFUEL";

        /// <param name="needRead">Если true - для чтения, false - для удаления</param>
        public BleFuelCommand(bool needRead = true) : base(CommandName, needRead)
        {
        }

        /// <summary>
        /// Конструктор для записи.
        /// </summary>
        /// <param name="index">Индекс ячейки в которую надо записать датчик</param>
        /// <param name="address">Адрес датчика в ячейке</param>
        public BleFuelCommand(int index, string address) : base(CommandName, index, address)
        {
        }
    }
}
