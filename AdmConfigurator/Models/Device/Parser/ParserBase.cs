using System;
using System.IO;

namespace AdmConfigurator.Models.Device.Parser
{
    /// <summary>
    /// Базовый класс парсеров потока данных. Служит для выделения из входного потока данных выделенных частей (пакетов или сообщений).
    /// </summary>
    internal abstract class ParserBase : IParser
    {
        /// <summary>
        /// Значение, означающее, что позиция не задана.
        /// </summary>
        protected const int NotSetValue = -1;

        /// <summary>
        /// Стартовый размер буфера приема данных.
        /// </summary>
        protected const int StartReceiveBufferSize = 102400; // 100 Кбайт

        /// <summary>
        /// Максимальный размер буфера приема данных.
        /// </summary>
        protected const int MaxPossibleBufferSize = 1048576; // 1Мбайт

        /// <summary>
        /// Минимально допускаемый размер свободного массива приема данных.
        /// </summary>
        private const int MinBufferFreeSpace = 100;

        /// <summary>
        /// Порция байт, размером которой увелилчивается буфер данных.
        /// </summary>
        private const int BufferResizeStep = 1024;

        /// <summary>
        /// Соединение с АДМ.
        /// </summary>
        protected Core.IConnection DeviceConnection;

        /// <summary>
        /// Буфер для приема данных.
        /// </summary>
        protected byte[] DataBuffer;

        /// <summary>
        /// Текущее насколько данных прочитанного в буфер было обработано.
        /// </summary>
        protected int CurrentPosition;

        /// <summary>
        /// Размер всего буфера с учетом еще не обработанных данных.
        /// </summary>
        protected int DataSize;

        /// <summary>
        /// Размер требующих обработки данных с учетом последней порции данных.
        /// </summary>
        protected int TailSize;

        /// <summary>
        /// Была предпринята попытка выделить первый пакет данных из входного буфера, но это не удалось, т.к. во входном потоке данных первый байт не соответствовал начальным границам пакета.
        /// </summary>
        protected bool NotEnoughDataToStartParsing;

        /// <summary>
        /// Минимальная размер данных для парсинга.
        /// </summary>
        protected abstract int MinDataSizeForParse { get; }

        /// <summary>
        /// События, генерируемые когда обнаружен заполненный пакет данных (сообщение).
        /// </summary>
        public event EventHandler<PacketParsedEventArgs> PacketParsed;

        /// <summary>
        /// Конструктор.
        /// </summary>
        protected ParserBase()
        {
            // The buffer is allocated once. ResetState clears only the counters and never shrinks
            // a buffer that has grown.
            DataBuffer = new byte[StartReceiveBufferSize];
            ResetStateInternal();
        }

        /// <summary>
        /// Инициализация схемы парсинга.
        /// </summary>
        /// <param name="deviceConnection">Соединение, данные из которого будут использоваться в этом экземпляре класса.</param>
        public void Initialize(Core.IConnection deviceConnection)
        {
            DeviceConnection = deviceConnection;
        }

        /// <summary>
        /// Сброс состояния парсера.
        /// </summary>
        public void ResetState()
        {
            // Base counters are cleared first, so a ResetStateCustom override already sees zeroed
            // positions.
            ResetStateInternal();
            ResetStateCustom();
        }

        /// <summary>
        /// Сброс состояния парсера. Операции производятся после общих операций.
        /// </summary>
        protected virtual void ResetStateCustom()
        {
        }

        /// <summary>
        /// Сброс внутренних переменных.
        /// </summary>
        private void ResetStateInternal()
        {
            CurrentPosition = 0;
            DataSize = 0;
            TailSize = 0;
            NotEnoughDataToStartParsing = false;
        }

        /// <summary>
        /// Чтение очередной порции данных и сохранение в буфер.
        /// </summary>
        /// <param name="canResetBuffer">Можно ли сбрасывать состояние буфера парсинга? Является флагом, указывающем, что весь буфер был обработан.</param>
        protected void ReadDataToBuffer(bool canResetBuffer)
        {
            if (canResetBuffer)
            {
                if (NotEnoughDataToStartParsing)
                {
                    // Only the last MinDataSizeForParse bytes survive. Everything before them is
                    // dropped.
                    CopyUnParsedDataToBeginning();
                }
                else
                {
                    // The whole buffer was processed, so new data overwrites it from offset 0.
                    DataSize = 0;
                    CurrentPosition = 0;
                }
            }

            // определить размер свободного места в буфере
            int bytesToReceive = DataBuffer.Length - DataSize;
            // Growth happens only once free space drops below 100 bytes. For Length 102400 and
            // DataSize 102350, free space is 50, so the buffer grows to 103424 and 1074 bytes
            // become free.
            if (bytesToReceive < MinBufferFreeSpace)
            {
                ExtendDataBuffer();
                bytesToReceive = DataBuffer.Length - DataSize;
            }

            // прочитать данные из буфера
            int receivedBytes = ReadDataFromConnection(bytesToReceive);

            // добавить к размеру полученных в буфер данных реальное число полученных данный
            DataSize += receivedBytes;
            // TailSize always measures the unprocessed bytes from CurrentPosition up to the end of
            // the received data.
            TailSize = DataSize - CurrentPosition;
        }

        /// <summary>
        /// Поиск заданного байта в буфере.
        /// </summary>
        /// <param name="desiredValue">Требуемое значение байта.</param>
        /// <param name="buffer">Буфер с данными.</param>
        /// <param name="offset">Стартовая позиция в буфере.</param>
        /// <param name="length">Необходимая длина буфера.</param>
        protected int FindByte(byte desiredValue, byte[] buffer, int offset, int length)
        {
            // The search range is [offset, length): length is an end index, not a count. If offset
            // >= length, the result is -1.
            for (int i = offset; i < length; i++)
            {
                if (buffer[i] == desiredValue)
                {
                    return i;
                }
            }

            // -1 equals NotSetValue, so callers may compare the result with either.
            return -1;
        }

        /// <summary>
        /// Копировать не обработанный данные в начало буфера.
        /// </summary>
        private void CopyUnParsedDataToBeginning()
        {
            // Precondition: DataSize >= MinDataSizeForParse.
            Buffer.BlockCopy(DataBuffer, DataSize - MinDataSizeForParse, DataBuffer, 0, MinDataSizeForParse);
            DataSize = MinDataSizeForParse;
            // The kept bytes are counted as already scanned, so the next search starts at the
            // newly read data.
            CurrentPosition = MinDataSizeForParse;
            NotEnoughDataToStartParsing = false;
        }

        /// <summary>
        /// Расширить буфер для приема данных.
        /// </summary>
        private void ExtendDataBuffer()
        {
            // Starting at 102400 and growing by 1024, the buffer reaches exactly 1048576 after 924
            // steps. The next extension throws.
            if (DataBuffer.Length + BufferResizeStep > MaxPossibleBufferSize)
            {
                throw new IndexOutOfRangeException("Превышен максимальный размер буфера приема данных.");
            }

            // Array.Resize copies the existing bytes into the new array, so all positions stay
            // valid.
            Array.Resize(ref DataBuffer, DataBuffer.Length + BufferResizeStep);
        }

        /// <summary>
        /// Чтение данных из соединения.
        /// </summary>
        /// <param name="bytesToRead">Количество байт для чтения.</param>
        /// <returns>Количество прочитанных данных.</returns>
        private int ReadDataFromConnection(int bytesToRead)
        {
            // прочитать из соединения не более заданного числа байт
            int receivedBytes = DeviceConnection.Read(DataBuffer, DataSize, bytesToRead);
            // Zero bytes is treated as a closed stream. The exception leaves the parse loop
            // without changing the counters.
            if (receivedBytes == 0)
            {
                throw new EndOfStreamException(string.Format("Не удалось вычитать следующую порцию байт. Требовалось: {0} Прочитано: {1}", bytesToRead, receivedBytes));
            }

            return receivedBytes;
        }

        /// <summary>
        /// Возбуждение события об обработанном пакете.
        /// </summary>
        /// <param name="e">Агрегатор с параметрами для обработчика.</param>
        protected virtual void RaisePacketParsed(PacketParsedEventArgs e)
        {
            // The local copy keeps a handler removed on another thread between the check and the
            // call from causing a null invocation.
            EventHandler<PacketParsedEventArgs> handler = this.PacketParsed;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Разбор данных в буфере и поиск полных пакетов.
        /// </summary>
        public abstract void ReadAndParseData();
    }
}
