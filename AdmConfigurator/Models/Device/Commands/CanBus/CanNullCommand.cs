namespace AdmConfigurator.Models.Device.Commands.CanBus
{
    /// <summary>
    /// Команда удаление всех CAN-тегов: CANNULL
    /// </summary>
    internal class CanNullCommand : CanStorageInformationCommandBase
    {
        #region Свойства
        /// <summary>
        /// Шаблон команды(зависит от типа команды)
        /// </summary>
        protected override string CommandPatternPart
        {
            // The keyword here and the one sent in the constructor are both CANNUL, so they must
            // change together.
            get { return @"CANNUL\s+"; }
        }
        #endregion

        #region public-методы
        /// <summary>
        /// Конструктор
        /// </summary>
        public CanNullCommand()
        {
            CommandData = "CANNUL";
        }
        #endregion
    }
}
