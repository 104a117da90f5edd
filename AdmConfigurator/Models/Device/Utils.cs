using System;

namespace AdmConfigurator.Models.Device
{
    internal static class BitHelper
    {
        /// <summary>
        /// Устанавливает бит под номером position в 1, остальные биты не изменяет.
        /// </summary>
        public static int SetBit(int number, int position)
        {
            // C# uses only the low 5 bits of an int shift count, so position 32 acts as 0 and -1
            // acts as 31. Position 31 gives int.MinValue.
            return number | (1 << position);
        }

        /// <summary>
        /// Устанавливает бит под номером position в 0, остальные биты не изменяет.
        /// </summary>
        public static int ClearBit(int number, int position)
        {
            return number & ~(1 << position);
        }

        /// <summary>
        /// Изменяет значения бита position на противоположное, остальные биты не изменяет.
        /// </summary>
        public static int ToggleBit(int number, int position)
        {
            return number ^ (1 << position);
        }

        /// <summary>
        /// Проверяет значение бита под номером position, остальные биты не проверяет.
        /// </summary>
        public static int CheckBit(int number, int position)
        {
            // The shift keeps the sign, but "& 1" keeps the result at 0 or 1, even for bit 31.
            return (number >> position) & 1;
        }

        /// <summary>
        /// Изменяет значение бита под номером position на value, остальные биты не изменяет. 
        /// </summary>
        public static int ChangeBit(int number, int position, int value)
        {
            // Value is not masked to one bit, so anything other than 0 or 1 also sets higher bits.
            // For example, value 2 at position 3 sets bit 4 and leaves bit 3 at 0.
            return ((~(1 << position)) & number) | (value << position);
        }

        /// <summary>
        /// Устанавливает в 1 только биты, которые заданы в маске, остальные биты не изменяет.
        /// </summary>
        public static int SetMask(int number, int mask)
        {
            return number | mask;
        }

        /// <summary>
        /// Устанавливает в 0 только биты, которые заданы в маске, остальные биты не изменяет.
        /// </summary>
        public static int ClearMask(int number, int mask)
        {
            return number & ~mask;
        }
    }

    /// <summary>
    /// Класс для передачи сообщений между клиентами
    /// </summary>
    internal class StringDataEventArgs : EventArgs
    {
        /// <summary>
        /// Данные
        /// </summary>
        public string Data { get; private set; }

        /// <summary>
        /// Конструктор для сообщений
        /// </summary>
        public StringDataEventArgs(string data)
        {
            this.Data = data;
        }
    }
}
