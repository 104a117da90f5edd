/*
 * Protobuf-net contract pairing a port index with an AdmDevice_Rs232_SensorType value, read and
 * written through the concrete type under tag 111.
 */
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.SensorSettings.Rs232_Settings {
  [ProtoContract]
  [ProtoInclude(111, typeof(Rs232_Settings))]
  internal interface IRs232_Settings {
    [ProtoMember(1, IsRequired = true)]
    int PortIndex { get; set; }

    [ProtoMember(2, IsRequired = true)]
    AdmDevice_Rs232_SensorType SensorType { get; set; }
  }
}
