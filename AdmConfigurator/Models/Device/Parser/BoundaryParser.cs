using System;
using AdmConfigurator.Models.Device.Commands.Core;

namespace AdmConfigurator.Models.Device.Parser
{
    /// <summary>
    /// Схема парсинга потока данных на основе граничных значений и присутствия ответных байт от АДМ. Если разметка присутствует, то происходит поиск байтов разметки. Если очередной пакет начинался с последней порции байт, которая не была обработана из-за отсутствия полных данных, то парсинг начинается заново.
    /// </summary>
    internal class BoundaryParser : ParserBase
    {
        /// <summary>
        /// Стартовый байт разметки для синхронного ответа.
        /// </summary>
        private const byte SyncAnswerStartBoundary = 0x03;

        /// <summary>
        /// Стартовый байт разметки для асинхронного ответа.
        /// </summary>
        private const byte AsyncAnswerStartBoundary = 0x05;

        /// <summary>
        /// Байт разметки конца пакета.
        /// </summary>
        private const byte EndBoundary = 0x00;

        /// <summary>
        /// Размер байта разметки 2-х видов разметки начала маркера.
        /// </summary>
        private const int BoundarySize = 1;

        /// <summary>
        /// Размер байту разметки начала маркера.
        /// </summary>
        private const int StartBoundarySize = 1;

        /// <summary>
        /// Размер байту разметки конца маркера.
        /// </summary>
        private const int EndBoundarySize = 1;

        /// <summary>
        /// Возможные состояния парсера.
        /// </summary>
        private enum ParserState
        {
            /// <summary>
            /// Начальное состояние парсера. Означает, что структура пакета еще непонятна и нужно найти первоначальные границы - начальный и/или конечный.
            /// </summary>
            Idle = 0,

            /// <summary>
            /// Найдена стартовая граница пакета.
            /// </summary>
            StartBoundaryFound,

            /// <summary>
            /// Найдена конечная граница пакета.
            /// </summary>
            EndBoundaryFound,
        }

        /// <summary>
        /// Формат входных данных.
        /// </summary>
        private PacketFormat _currentPacketFormat = PacketFormat.SyncAnswerFormat;

        /// <summary>
        /// Состояние парсера.
        /// </summary>
        private ParserState _parserState;

        /// <summary>
        /// Позиция в буфере для приема данных, с которой начинается нужный пакет данных.
        /// </summary>
        private int _startBoundaryPosition;

        /// <summary>
        /// Минимальная размер данных для парсинга.
        /// </summary>
        protected override int MinDataSizeForParse
        {
            get
            {
                // The value 1 is how many trailing bytes the base class keeps when no start byte
                // was found in the buffer.
                return BoundarySize;
            }
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        public BoundaryParser()
        {
            // Starting with no pending start boundary lets the first read discard any old buffer
            // contents.
            _startBoundaryPosition = NotSetValue;
            _parserState = ParserState.Idle;
            _currentPacketFormat = PacketFormat.SyncAnswerFormat;
        }

        /// <summary>
        /// Разбор данных в буфере и поиск полных пакетов.
        /// </summary>
        public override void ReadAndParseData()
        {
            // если стартовая граница не задана, значит можно перезаполнить буфер
            bool canResetBuffer = _startBoundaryPosition == NotSetValue;

            // сначала нужно скопировать все данные в буфер приема
            ReadDataToBuffer(canResetBuffer);

            // обработка данных
            while (TailSize > 0 && !NotEnoughDataToStartParsing)
            {
                // если неизвестно с какого места стартует пакет данных, нужно найти эту граничную точку, чтобы определиться 
                switch (_parserState)
                {
                    case ParserState.Idle:
                        // Bytes between CurrentPosition and the found start byte are skipped and
                        // never reach a packet.
                        int boundaryPosition = FindStartBoundary(out _currentPacketFormat);
                        if (boundaryPosition != NotSetValue)
                        {
                            _startBoundaryPosition = boundaryPosition;
                            _parserState = ParserState.StartBoundaryFound;
                            // The end search starts after the start byte. A start byte inside a
                            // packet's content is therefore treated as ordinary data.
                            CurrentPosition = _startBoundaryPosition + StartBoundarySize;
                            TailSize = DataSize - CurrentPosition;
                        }
                        else
                        {
                            // This ends the loop. On the next read, the base class keeps only the
                            // last byte of this buffer.
                            NotEnoughDataToStartParsing = true;
                        }

                        break;

                    case ParserState.StartBoundaryFound:
                        // The first 0x00 after the start byte closes the packet, so packet content
                        // can never contain 0x00.
                        int endBoundaryPosition = FindEndBoundary();
                        if (endBoundaryPosition != NotSetValue)
                        {
                            CurrentPosition = endBoundaryPosition;
                            TailSize = DataSize - CurrentPosition;
                            _parserState = ParserState.EndBoundaryFound;
                        }
                        else
                        {
                            // конец буфера был достигнут, конечная граница не найдена
                            CurrentPosition = DataSize;
                            TailSize = 0;
                        }

                        break;

                    case ParserState.EndBoundaryFound:
                        // Both boundary bytes are excluded. For a start at 10 and an end at 15,
                        // the packet holds bytes 11..14, which is 4 bytes.
                        byte[] packetData = ConstructPacket(_startBoundaryPosition, CurrentPosition);
                        // Handlers run synchronously inside this loop, before the parser moves
                        // past the end byte.
                        RaisePacketParsed(new PacketParsedEventArgs(packetData, _currentPacketFormat));

                        // сдвинутся на 1 вправо, чтобы не зацикливаться на текущем байте конца пакета данных
                        CurrentPosition++;
                        TailSize = DataSize - CurrentPosition;

                        // чистка состояния старта границы
                        _startBoundaryPosition = NotSetValue;
                        // Returning to Idle means a later read may reset the buffer if this packet
                        // ended the data.
                        _parserState = ParserState.Idle;

                        break;

                    default:
                        // Reached only for a value outside the declared states.
                        throw new ArgumentOutOfRangeException(string.Format("Неизвестное состояние парсера границ: {0}", _parserState));
                }
            }
        }

        /// <summary>
        /// Поиск стартовой границы.
        /// </summary>
        /// <param name="currentPacketFormat">Формат текущего ответа на запрос.</param>
        private int FindStartBoundary(out PacketFormat currentPacketFormat)
        {
            int startBoundaryPosition = NotSetValue;
            // An out parameter must be assigned. When nothing is found, the caller gets
            // NotSetValue together with the sync format.
            currentPacketFormat = PacketFormat.SyncAnswerFormat;

            // попытка поиска обоих разметок
            int syncBoundaryPosition = FindByte(SyncAnswerStartBoundary, DataBuffer, CurrentPosition, DataSize);
            int asyncBoundaryPosition = FindByte(AsyncAnswerStartBoundary, DataBuffer, CurrentPosition, DataSize);

            // стартовой позицией может быть минимальная граница из обнаруженных
            if (syncBoundaryPosition != NotSetValue && asyncBoundaryPosition != NotSetValue)
            {
                // When both markers are present, the earlier one wins. For 0x05 at 7 and 0x03 at
                // 9, the start is 7 and the format is async.
                startBoundaryPosition = Math.Min(syncBoundaryPosition, asyncBoundaryPosition);
                if (DataBuffer[startBoundaryPosition] == AsyncAnswerStartBoundary)
                {
                    currentPacketFormat = PacketFormat.AsyncAnswerFormat;
                }
            }

            // определяемся, какие разметки нашлись
            if (syncBoundaryPosition != NotSetValue && asyncBoundaryPosition == NotSetValue)
            {
                startBoundaryPosition = syncBoundaryPosition;
            }
            else if (syncBoundaryPosition == NotSetValue && asyncBoundaryPosition != NotSetValue)
            {
                startBoundaryPosition = asyncBoundaryPosition;
                currentPacketFormat = PacketFormat.AsyncAnswerFormat;
            }

            // NotSetValue when neither start byte occurs in [CurrentPosition, DataSize).
            return startBoundaryPosition;
        }

        /// <summary>
        /// Поиск конечной границы.
        /// </summary>
        /// <returns>Позиция нахождения конечной границы в указанном диапазоне. Если граница не была найдена, возвращается -1.</returns>
        private int FindEndBoundary()
        {
            return FindByte(EndBoundary, DataBuffer, CurrentPosition, DataSize);
        }

        /// <summary>
        /// Формированние пакета из выделенный данных.
        /// </summary>
        /// <param name="startBoundaryPosition">Позиция начальной границы.</param>
        /// <param name="endBoundaryPosition">Конечной границы.</param>
        /// <returns>Массив байт, оторый попадает в пределы указанных границ.</returns>
        private byte[] ConstructPacket(int startBoundaryPosition, int endBoundaryPosition)
        {
            // кол-во байт между найденными границами, сами границы не включаются
            int packetSize = endBoundaryPosition - startBoundaryPosition - 1;

            // генерация выделяемого пакета
            byte[] packetData = new byte[packetSize];
            Buffer.BlockCopy(DataBuffer, startBoundaryPosition + 1, packetData, 0, packetSize);

            return packetData;
        }
    }
}
