using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.ServerSettings.HostSettings {
  /// <summary>
  /// Настройки хоста
  /// </summary>
  [ProtoContract]
  [ProtoInclude(105, typeof(HostSettings))]
  internal interface IHostSettings {
    /// <summary>
    /// Адрес хоста
    /// </summary>
    [ProtoMember(1, IsRequired = true)]
    string Address { get; set; }

    /// <summary>
    /// Порт хоста
    /// </summary>
    [ProtoMember(2, IsRequired = true)]
    int Port { get; set; }

    /// <summary>
    /// Протокол обмена
    /// </summary>
    [ProtoMember(3, IsRequired = true)]
    ProtocolType ProtocolType { get; set; }

    /// <summary>
    /// Индекс сервера
    /// </summary>
    [ProtoMember(4, IsRequired = true)]
    int ServerIndex { get; set; }
  }
}
