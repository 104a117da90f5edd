using AdmConfigurator.Models.Device;
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.SensorSettings.Adm20
{
    /// <summary>
    /// Настройки режима считывателя ADM20
    /// </summary>
    [ProtoContract]
    internal class Adm20ModeSettings : IAdm20ModeSettings
    {
        /// <summary>
        /// Индекс считывателя, к которому относятся настройки
        /// </summary>
        private int _readerIndex;

        /// <summary>
        /// Режим работы считывателя
        /// </summary>
        public Adm20ReaderMode ReaderMode { get; set; }

        /// <summary>
        /// Номер входа данных считывателя радиометок
        /// </summary>
        public int TagDetectionDataInputIndex { get; set; }

        /// <summary>
        /// Номер входа данных считывателя карт доступа
        /// </summary>
        public int CardDetectionDataInputIndex { get; set; }

        /// <summary>
        /// Номер выхода сигнала считывателя карт доступа
        /// </summary>
        public int CardDetectionDiscreteOutputIndex { get; set; }

        /// <summary>
        /// Период опроса карт доступа
        /// </summary>
        public int CardReaderPollPeriod { get; set; }

        /// <summary>
        /// Создает настройки режима без привязки к считывателю
        /// </summary>
        public Adm20ModeSettings()
        {
        }

        /// <summary>
        /// Создает настройки режима считывателя
        /// </summary>
        /// <param name="readerIndex">Индекс считывателя</param>
        public Adm20ModeSettings(int readerIndex)
        {
            // The index is not among the ProtoMember properties of IAdm20ModeSettings, so it is
            // not serialized with them.
            _readerIndex = readerIndex;
        }

        /// <summary>
        /// Обновляет индекс считывателя, к которому относятся настройки
        /// </summary>
        /// <param name="index">Индекс считывателя</param>
        public void UpdateIndex(int index)
        {
            // Adm20Settings calls this from its Index setter, so these settings follow the reader
            // when it moves.
            _readerIndex = index;
        }
    }
}
