namespace AdmConfigurator.Models.HostPresets.Core
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// Предустановка сервера телематической платформы: адрес и порт для каждого поддерживаемого протокола
    /// </summary>
    internal abstract class HostingPresetBase : IHostingPreset
    {
        /// <summary>
        /// Порты сервера по протоколам, которые он принимает
        /// </summary>
        private readonly IDictionary<ProtocolType, int> _protocolPorts;

        /// <summary>
        /// Оператор платформы
        /// </summary>
        public HostingOperator HostingOperator { get; }

        /// <summary>
        /// Адрес и порт сервера для выбранного протокола
        /// </summary>
        public ServerPathSettings ServerPathSettings { get; }

        /// <summary>
        /// Конструктор. Начальный порт - порт первого из перечисленных протоколов
        /// </summary>
        /// <param name="hostingOperator">Оператор платформы</param>
        /// <param name="address">Адрес сервера</param>
        /// <param name="protocolPorts">Порты сервера по протоколам</param>
        protected HostingPresetBase(HostingOperator hostingOperator, string address, IDictionary<ProtocolType, int> protocolPorts)
        {
            HostingOperator = hostingOperator;
            // Kept by reference, not copied: changes the caller makes to the dictionary affect
            // later lookups.
            _protocolPorts = protocolPorts;
            // An empty dictionary makes First() throw InvalidOperationException, so a preset needs
            // at least one protocol. The starting port depends on the enumeration order of Values.
            ServerPathSettings = new ServerPathSettings(address, protocolPorts.Values.First());
        }

        /// <summary>
        /// Обновить под тип устройства: сервер платформы от типа устройства не зависит
        /// </summary>
        public void Update(DeviceType deviceType)
        {
        }

        /// <summary>
        /// Обновить под протокол: порт сервера для этого протокола
        /// </summary>
        public void Update(ProtocolType protocolType)
        {
            int port;
            // An unsupported protocol leaves the current port unchanged; CheckProtocolSupport
            // tells the two cases apart.
            if (_protocolPorts.TryGetValue(protocolType, out port))
            {
                // The same ServerPathSettings instance is changed in place, so anyone holding it
                // sees the new port.
                ServerPathSettings.Port = port;
            }
        }

        /// <summary>
        /// Обновить под язык: сервер платформы от языка не зависит
        /// </summary>
        public virtual void Update(CultureInfo culture)
        {
        }

        /// <summary>
        /// Принимает ли сервер платформы протокол
        /// </summary>
        public bool CheckProtocolSupport(ProtocolType protocolType)
        {
            return _protocolPorts.ContainsKey(protocolType);
        }
    }
}
