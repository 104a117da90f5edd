namespace AdmConfigurator.Models.Device.Commands.CanBus
{
    /// <summary>
    /// Команда считывания/записи CAN-тега по номеру тега(1-55): CANID
    /// </summary>
    internal class CanIdCommand : CanStorageInformationCommandBase
    {
        #region Свойства
        /// <summary>
        /// Шаблон команды(зависит от типа команды)
        /// </summary>
        protected override string CommandPatternPart
        {
            // The reply must carry three comma-separated decimal numbers after CANID, each
            // followed by a comma.
            get { return @"CANID\s+\d+,\d+,\d+,"; }
        }
        #endregion

        #region публичные методы
        /// <summary>
        /// Конструктор команды для чтения CAN-тега по номеру
        /// </summary>
        /// <param name="tagIndex">Номер CAN-тега</param>
        public CanIdCommand(uint tagIndex)
        {
            // A read sends id and mask as 0. The leading 1 is the same in every constructor.
            CommandData = $"CANID 1,{tagIndex},0,0";
        }

        /// <summary>
        /// Конструктор команды для записи CAN-тега по номеру
        /// </summary>
        /// <param name="tagIndex">Номер CAN-тега</param>
        /// <param name="tagId">Идентификатор CAN-тега</param>
        /// <param name="mask">Маска CAN-тега</param>
        public CanIdCommand(uint tagIndex, uint tagId, uint mask)
        {
            CommandData = $"CANID 1,{tagIndex},{tagId},{mask}";
        }

        /// <summary>
        /// Конструктор команды для записи CAN-тега по объекту
        /// </summary>
        /// <param name="canTag">Объект CAN-тега</param>
        public CanIdCommand(CanTag canTag)
        {
            // This has the same layout as the three-number write constructor, with the values
            // taken from the tag object.
            CommandData = $"CANID 1,{canTag.Index},{canTag.Id},{canTag.Mask}";
        }
        #endregion
    }
}
