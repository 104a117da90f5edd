using AdmConfigurator.Models.Configuration.ServerSettings.HostSettings;
using AdmConfigurator.Models.Configuration.ServerSettings.ProtocolSettings;

using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.ServerSettings {
  /// <summary>
  /// Настройки сервера
  /// </summary>
  [ProtoContract]
  [ProtoInclude(104, typeof(ServerSettings))]
  internal interface IServerSettings {
    /// <summary>
    /// Индекс сервера
    /// </summary>
    [ProtoMember(1, IsRequired = true)]
    int ServerIndex { get; set; }

    /// <summary>
    /// Настройки хоста
    /// </summary>
    [ProtoMember(2, IsRequired = true)]
    IHostSettings HostSettings { get; set; }

    /// <summary>
    /// Формат пакета телеметрии
    /// </summary>
    [ProtoMember(3, IsRequired = true)]
    IProtocolSettings ProtocolSettings { get; set; }
  }
}
