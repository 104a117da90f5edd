using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.SensorSettings.TachoSettings {
  /// <summary>
  /// Настройки фисктора (Тахографа)
  /// </summary>
  [ProtoContract]
  [ProtoInclude(125, typeof(TachoSettings))]
  internal interface ITachoSettings {
    /// <summary>
    /// Идентификатор выбранного приемника тахографа
    /// </summary>
    [ProtoMember(1, IsRequired = true)]
    int TachoType { get; set; }

    /// <summary>
    /// Режим работы порта тахографа
    /// </summary>
    [ProtoMember(2, IsRequired = true)]
    int TachoPortType { get; set; }

    /// <summary>
    /// Признак отправки данных о номере карточки тахографа
    /// </summary>
    [ProtoMember(3, IsRequired = true)]
    bool CardNumberTransmitEnabled { get; set; }

    /// <summary>
    /// Признак отправки данных одометра тахографа
    /// </summary>
    [ProtoMember(4, IsRequired = true)]
    bool OdometerDataTransmitEnabled { get; set; }
  }
}
