using System;

namespace AdmConfigurator.Models.Device.Commands.CanBus
{
    /// <summary>
    /// CAN-тег: запись таблицы CAN-тегов устройства (номер, идентификатор, маска) и его последнее считанное значение.
    /// </summary>
    [CLSCompliant(false)]
    internal class CanTag
    {
        /// <summary>
        /// Номер тега в таблице устройства
        /// </summary>
        public uint Index { get; set; }

        /// <summary>
        /// Идентификатор CAN-сообщения
        /// </summary>
        public uint Id { get; set; }

        /// <summary>
        /// Маска байт CAN-сообщения
        /// </summary>
        public uint Mask { get; set; }

        /// <summary>
        /// Значение тега, считанное с устройства
        /// </summary>
        public ulong Value { get; set; }

        /// <summary>
        /// Описание тега (для известных тегов FMS)
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Тег не задан (нулевые идентификатор и маска)
        /// </summary>
        public bool IsEmpty
        {
            // A zero Id together with a zero Mask marks an unused slot, whatever the Index or
            // Value.
            get { return Id == 0 && Mask == 0; }
        }

        /// <summary>
        /// Теги равны, если совпадают записи таблицы устройства: номер, идентификатор и маска
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as CanTag;
            // Value and Description are left out, so two reads of the same slot with different
            // values compare equal.
            return other != null && Index == other.Index && Id == other.Id && Mask == other.Mask;
        }

        /// <summary>
        /// Хэш-код записи таблицы устройства
        /// </summary>
        public override int GetHashCode()
        {
            // This uses the same three fields as Equals, so equal tags hash alike. Change both
            // methods together.
            return HashCode.Combine(Index, Id, Mask);
        }
    }
}
