using System.Text;

namespace AdmConfigurator.Models.Device.Commands.Core.Text
{
    /// <summary>
    /// Сериалайзер текстовых команд
    /// </summary>
    internal class TextCommandSerializer : CommandSerializerBase<string>
    {
        /// <summary>
        /// Символ конца сообщения для устройств A.Р.М.
        /// </summary>
        private const string ADM6CommandSuffix = "\r\n";
        /// <summary>
        /// Символ конца сообщения для устройств GSMConf
        /// </summary>
        private const string ADMConfiguratorSuffix = "\0";

        /// <summary>
        /// Конвертация команды в строку
        /// </summary>
        /// <param name="commandData">Данные команды</param>
        /// <returns>Строковое представление данных</returns>
        public override string ToString(string commandData)
        {
            // Returns the text without the terminator that SerializeInternal appends.
            return commandData;
        }

        /// <summary>
        /// Сериализация данных через однобайтовую кодировку в последовательность байт
        /// </summary>
        /// <param name="sourceData">Входные данные</param>
        /// <returns>Сериализованные в последовательность байт данные</returns>
        protected override byte[] SerializeInternal(string sourceData)
        {
            // ADM6 commands end with "\r\n". Every other protocol type ends with a single zero
            // byte. For example, "EVENTLIST" becomes 9 bytes plus 2 or plus 1.
            string suffix = SendCommandProtocolType == CommandProtocolType.ADM6
                ? ADM6CommandSuffix : ADMConfiguratorSuffix;
            // Encoding.ASCII turns every non-ASCII character into '?', so the command text must be
            // pure ASCII. Cyrillic text would go out as question marks.
            return Encoding.ASCII.GetBytes(sourceData + suffix);
        }

        /// <summary>
        /// Десериализация байтовой последовательности в ответ через однобайтовую кодировку
        /// </summary>
        /// <param name="rawAnswerData">Сырые данные</param>
        /// <param name="offset">Смещение</param>
        /// <param name="length">Длина анализируемой последовательности</param>
        /// <returns>Ответ</returns>
        protected override string DeserializeInternal(byte[] rawAnswerData, int offset, int length)
        {
            // Bytes above 0x7F decode as '?'. Offset and length must lie within rawAnswerData, or
            // GetString throws.
            return Encoding.ASCII.GetString(rawAnswerData, offset, length);
        }
    }
}
