namespace AdmConfigurator.Models.HostPresets.Core
{
    using System;

    /// <summary>
    /// Адрес и порт сервера. Два пути равны, если равны их адреса (без учёта регистра) и порты
    /// </summary>
    internal class ServerPathSettings : IEquatable<ServerPathSettings>
    {
        /// <summary>
        /// Адрес сервера (имя или IP)
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// Порт сервера
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="address">Адрес сервера</param>
        /// <param name="port">Порт сервера</param>
        public ServerPathSettings(string address, int port)
        {
            Address = address;
            Port = port;
        }

        /// <summary>
        /// A null address counts as empty, so a null and an empty address are equal. Letter case in
        /// the address is ignored, and the ports must match exactly.
        /// </summary>
        public bool Equals(ServerPathSettings other)
        {
            return !ReferenceEquals(other, null)
                && Port == other.Port
                && string.Equals(Address ?? string.Empty, other.Address ?? string.Empty, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ServerPathSettings);
        }

        public override int GetHashCode()
        {
            // Uses the same case-insensitive comparer and null-to-empty rule as Equals, so equal
            // paths always hash alike. For example, "Host" and "host" on one port give the same
            // hash.
            return StringComparer.OrdinalIgnoreCase.GetHashCode(Address ?? string.Empty) ^ Port;
        }

        public static bool operator ==(ServerPathSettings left, ServerPathSettings right)
        {
            // Two nulls are equal. A null left side never reaches Equals, so it cannot throw.
            return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
        }

        public static bool operator !=(ServerPathSettings left, ServerPathSettings right)
        {
            return !(left == right);
        }
    }
}
