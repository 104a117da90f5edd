using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.ServerSettings.ProtocolSettings {
  /// <summary>
  /// Параметры протокола обмена
  /// </summary>
  [ProtoContract]
  [ProtoInclude(106, typeof(ProtocolSettings))]
  internal interface IProtocolSettings {
    /// <summary>
    /// Описание протокола
    /// </summary>
    [ProtoMember(1, IsRequired = true)]
    AdmProtocol Protocol { get; set; }

    /// <summary>
    /// Сообщения с данными CAN шины
    /// </summary>
    [ProtoMember(2, IsRequired = true)]
    CanDataType CanDataType { get; set; }

    /// <summary>
    /// Признак отправки информации о состоянии блока
    /// </summary>
    [ProtoMember(3, IsRequired = true)]
    bool IsBbBusy { get; set; }
  }
}
