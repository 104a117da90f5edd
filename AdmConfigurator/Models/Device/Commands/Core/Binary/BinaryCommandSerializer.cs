using System;

namespace AdmConfigurator.Models.Device.Commands.Core.Binary
{
    /// <summary>
    /// Сериалайзер бинарных команд
    /// </summary>
    internal class BinaryCommandSerializer : CommandSerializerBase<byte[]>
    {
        /// <summary>
        /// Конвертация команды в строку
        /// </summary>
        /// <param name="commandData">Данные команды</param>
        /// <returns>Строковое представление данных</returns>
        public override string ToString(byte[] commandData)
        {
            // Bytes are shown as hex pairs separated by spaces. For example, {0x43, 0x0A} gives
            // "43 0A".
            return BitConverter.ToString(commandData).Replace('-',' ');
        }

        /// <summary>
        /// Сериализация данных
        /// </summary>
        /// <param name="sourceData">Входные данные</param>
        /// <returns>Сериализованные в последовательность байт данные</returns>
        protected override byte[] SerializeInternal(byte[] sourceData)
        {
            return sourceData;
        }

        /// <summary>
        /// Десериализация байтовой последовательности в ответ
        /// </summary>
        /// <param name="rawAnswerData">Сырые данные</param>
        /// <param name="offset">Смещение</param>
        /// <param name="length">Длина анализируемой последовательности</param>
        /// <returns>Ответ</returns>
        protected override byte[] DeserializeInternal(byte[] rawAnswerData, int offset, int length)
        {
            // When the whole buffer is requested, the same array is returned without copying, so
            // the answer shares storage with the raw data.
            if (offset == 0 && length == rawAnswerData.Length)
            {
                return rawAnswerData;
            }
            // Otherwise only the requested slice is copied. BlockCopy throws if offset plus length
            // runs past the buffer.
            byte[] answer = new byte[length];
            Buffer.BlockCopy(rawAnswerData, offset, answer, 0, length);
            return answer;
        }
    }
}
