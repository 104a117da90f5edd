using System;

namespace AdmConfigurator.Models.Device.Features
{
    /// <summary>
    /// Ошибка во внутренних данных конфигуратора (например, в описании возможностей устройств)
    /// </summary>
    internal class ConfiguratorException : Exception
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="message">Описание ошибки</param>
        public ConfiguratorException(string message) : base(message)
        {
        }
    }
}
