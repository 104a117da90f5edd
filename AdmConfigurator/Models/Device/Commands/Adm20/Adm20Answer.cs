namespace AdmConfigurator.Models.Device.Commands.Adm20
{
    /// <summary>
    /// Описывает ответ устройства на запрос состояния считывателя Adm20.
    /// </summary>
    class Adm20Answer
    {
        /// <summary>
        /// Адреса считывателя ADM20.
        /// </summary>
        public byte Address { get; private set; }

        /// <summary>
        /// Режим работы считывателя ADM20.
        /// </summary>
        public Adm20ReaderMode ReaderMode { get; private set; }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="address">Адрес считывателя Adm20.</param>
        /// <param name="readerMode">Режим работы считывателя Adm20.</param>
        public Adm20Answer(byte address, Adm20ReaderMode readerMode)
        {
            // Values are stored as given. Adm20Command fills ReaderMode by a plain cast, so it can
            // hold a number with no named member.
            Address = address;
            ReaderMode = readerMode;
        }
    }
}
