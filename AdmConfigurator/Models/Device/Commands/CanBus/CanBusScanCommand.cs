using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.Core.Binary;
using AdmConfigurator.Models.Device.Commands.Exceptions;
using System;
using System.Collections.Generic;
using System.Text;

namespace AdmConfigurator.Models.Device.Commands.CanBus
{
    /// <summary>
    /// Команда сканирования CAN шины
    /// </summary>
    class CanBusScanCommand : BinaryCommand<List<uint>>
    {
        #region Поля
        /// <summary>
        /// Минимальное время сканирования шины (в секундах)
        /// </summary>
        private const int MinimalScanTimeSeconds = 2;
        /// <summary>
        /// Флаг того, что ответ на команду нужно разбирать
        /// </summary>
        private readonly bool _isResponseParsingCommand;
        /// <summary>
        /// Смещение содержимого полезных данных CAN-тега
        /// </summary>
        private const int CanTagDataOffset = 3;
        #endregion

        #region Свойства
        /// <summary>
        /// Таймаут ожидания получения ответа на команду
        /// </summary>
        public override CommandAnswerWaitTimeout AnswerWaitTimeout
        {
            get { return CommandAnswerWaitTimeout.CanBus; }
        }

        /// <summary>
        /// Формат обрабатываемых данных
        /// </summary>
        public override PacketFormat PacketFormat
        {
            get
            {
                // Only the StopScan form reads a tag list from the reply. The duration form and
                // the other codes expect the synchronous acknowledgement format.
                if (_isResponseParsingCommand)
                {
                    return PacketFormat.CanBusAnswerFormat;
                }
                return PacketFormat.SyncAnswerFormat;
            }
        }
        #endregion

        #region публичные методы
        /// <summary>
        /// Создание объекта класса с указанием длительности сканирования CAN
        /// </summary>
        /// <param name="scanTimeDuratationSeconds">Продолжительность сканирования CAN-шины</param>
        public CanBusScanCommand(int scanTimeDuratationSeconds)
        {
            // Durations under two seconds are rejected before any bytes are built. No upper bound
            // is checked.
            if (scanTimeDuratationSeconds < MinimalScanTimeSeconds)
            {
                throw new ArgumentException($"Время сканирования {scanTimeDuratationSeconds} меньше минимально допустимого значения({MinimalScanTimeSeconds} секунды)");
            }

            _isResponseParsingCommand = false;
            CommandData = ConstructCommand(scanTimeDuratationSeconds);
        }

        /// <summary>
        /// Создание объекта класса с указанием команды
        /// </summary>
        /// <param name="commandCode">Обрабатываемый код сканирования</param>
        public CanBusScanCommand(CanBusScanCommandCode commandCode)
        {
            // No minimum check applies here, so the code's numeric value is sent as is in the
            // parameter slot.
            _isResponseParsingCommand = commandCode == CanBusScanCommandCode.StopScan;
            CommandData = ConstructCommand((int) commandCode);
        }

        /// <summary>
        /// Обработка полученных бинарных данных в ответ на команду чтения CAN-шины
        /// </summary>
        /// <param name="answer">Массив с байтовыми данными</param>
        /// <returns>Обработанный ответ на команду</returns>
        protected override List<uint> ProcessAnswerInternal(byte[] answer)
        {
            if (!_isResponseParsingCommand)
            {
                // Non-parsing forms return null, not an empty list.
                return null;
            }
            const int canTagBinaryServiceDataLength = CanTagDataOffset;
            const int lastTagServiceDataLength = 4; // 2 байта - уникальный код последнего тега (0xFE FD) + 2 байта - контрольная сумма
            // размер контейнера CAN-тега - 7 байт(2 байта - уникальный код тега + 1 - длина полезных данных тега + 4 - сами полезные данные тега) 
            const int canTagContainerSize = 7;
            // The reply must be whole 7-byte containers. For example, 21 bytes holds three
            // containers and 20 bytes throws.
            if ((answer.Length) % canTagContainerSize != 0)
            {
                throw new CommandAnswerParsingException("COM3", $"Длина ответа не кратна размеру контейнера CAN-тега. Длина ответа:{answer.Length} Размер контейнера:{canTagContainerSize}");
            }
            List<uint> answerTagList = new List<uint>();
            // An empty reply passes the length check (0 % 7 is 0) and gives an empty list.
            if (answer.Length == 0)
            {
                return answerTagList;
            }
            // The loop stops before the last 4 bytes (end-tag code and checksum), so the closing
            // container is never read as a tag. For example, with 21 bytes the limit is 17:
            // offsets 3 and 10 are read and 17 is not, giving two values.
            int lastTagOffset = (answer.Length) - lastTagServiceDataLength;
            for (int offset = canTagBinaryServiceDataLength; offset < lastTagOffset; offset += canTagContainerSize)
            {
                // The four value bytes sit 3 bytes into each container, after the 2-byte tag code
                // and the length byte. They are read in the host's byte order.
                uint canTagValue = BitConverter.ToUInt32(answer, offset);
                answerTagList.Add(canTagValue);
            }
            return answerTagList;
        }
        #endregion

        #region приватные методы
        /// <summary>
        /// Конструирование команды
        /// </summary>
        /// <param name="parameter">Передаваемый параметр (продолжительность сканирования или код под-команды)</param>
        /// <returns>Сконструированная бинарная последовательность данных</returns>
        private byte[] ConstructCommand(int parameter)
        {
            // The parameter is written as decimal ASCII and null-terminated. For example, 10
            // seconds gives "COM3 10\0", which is 8 bytes.
            string commandString = $"COM3 {parameter}";
            var encoding = new ASCIIEncoding();
            return encoding.GetBytes(commandString + "\0");
        }
        #endregion
    }
}
