using System;

namespace AdmConfigurator.Models.Device.DebugMode
{
    /// <summary>
    /// Событие, генерируемое в момент успешной записи значения битовой маски
    /// отвечающей за настройку разрешения на вывод в отладочном режиме
    /// различных внутренних сообщений.
    /// </summary>
    internal class DebugChannelWrittenEventArgs : EventArgs
    {
        /// <summary>
        /// Записанное значение битовой маски DebugChannels.
        /// </summary>
        public int DebugChannels { get; }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="debugChannels"></param>
        public DebugChannelWrittenEventArgs(int debugChannels)
        {
            // Holds the mask as the device confirmed it. DebugController raises this event only
            // after the device's answer equals the mask it sent.
            DebugChannels = debugChannels;
        }
    }
}
