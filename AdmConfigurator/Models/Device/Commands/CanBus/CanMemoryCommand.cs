namespace AdmConfigurator.Models.Device.Commands.CanBus
{
    /// <summary>
    /// Команда считывания/записи Использования памяти CAN-тегов: CANMEMORY
    /// </summary>
    internal class CanMemoryCommand : CanStorageInformationCommandBase
    {
        #region Свойства
        /// <summary>
        /// Шаблон команды(зависит от типа команды)
        /// </summary>
        protected override string CommandPatternPart
        {
            // The reply must have whitespace after the keyword. The bare keyword alone does not
            // match.
            get { return @"CANMEMORY\s+"; }
        }

        #endregion

        #region public-методы
        /// <summary>
        /// Конструктор
        /// </summary>
        public CanMemoryCommand()
        {
            // The command is the bare keyword, with no parameters.
            CommandData = "CANMEMORY";
        }
        #endregion
    }
}
