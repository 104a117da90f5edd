using System.Buffers.Binary;

namespace AdmConfigurator.Models.Device.Utilities
{
    /// <summary>
    /// Преобразователь последовательности байт в числа с заданным порядком байт.
    /// </summary>
    internal class PeldevioBitConverter : IPeldevioBitConverter
    {
        /// <summary>
        /// Порядок байт в буфере.
        /// </summary>
        private readonly Endianess _endianess;

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="endianess">Порядок байт в буфере.</param>
        public PeldevioBitConverter(Endianess endianess)
        {
            _endianess = endianess;
        }

        /// <summary>
        /// Получить байт из буфера.
        /// </summary>
        /// <param name="buffer">Буфер.</param>
        /// <param name="position">Позиция в буфере.</param>
        public byte GetByte(byte[] buffer, int position)
        {
            return buffer[position];
        }

        /// <summary>
        /// Получить 16-битное беззнаковое число из буфера.
        /// </summary>
        /// <param name="buffer">Буфер.</param>
        /// <param name="position">Позиция первого байта числа в буфере.</param>
        public ushort GetUInt16(byte[] buffer, int position)
        {
            // Throws ArgumentOutOfRangeException if fewer than 2 bytes remain from position.
            var bytes = new System.ReadOnlySpan<byte>(buffer, position, sizeof(ushort));
            // Any value other than LittleEndian is read as big-endian. Example: bytes 12 34 give
            // 0x3412 little-endian, 0x1234 big-endian.
            return _endianess == Endianess.LittleEndian
                ? BinaryPrimitives.ReadUInt16LittleEndian(bytes)
                : BinaryPrimitives.ReadUInt16BigEndian(bytes);
        }

        /// <summary>
        /// Получить 32-битное беззнаковое число из буфера.
        /// </summary>
        /// <param name="buffer">Буфер.</param>
        /// <param name="position">Позиция первого байта числа в буфере.</param>
        public uint GetUInt32(byte[] buffer, int position)
        {
            // Needs 4 bytes from position. Example: 01 00 00 00 gives 1 little-endian, 0x01000000
            // big-endian.
            var bytes = new System.ReadOnlySpan<byte>(buffer, position, sizeof(uint));
            return _endianess == Endianess.LittleEndian
                ? BinaryPrimitives.ReadUInt32LittleEndian(bytes)
                : BinaryPrimitives.ReadUInt32BigEndian(bytes);
        }
    }
}
