using System;
using AdmConfigurator.Models.Device.Commands.Core;

namespace AdmConfigurator.Models.Device.Parser
{
    /// <summary>
    /// Параметры события, генерируемого парсером, когда во входном потоке выделен полный пакет данных.
    /// </summary>
    internal class PacketParsedEventArgs : EventArgs
    {
        /// <summary>
        /// Данные пакета (без граничных байт и заголовка).
        /// </summary>
        public byte[] Data { get; }

        /// <summary>
        /// Формат пакета.
        /// </summary>
        public PacketFormat Format { get; }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="data">Данные пакета.</param>
        /// <param name="format">Формат пакета.</param>
        public PacketParsedEventArgs(byte[] data, PacketFormat format)
        {
            // The array is kept by reference. LengthParser passes a freshly allocated array, which
            // is empty when the tag count is zero.
            Data = data;
            Format = format;
        }
    }
}
