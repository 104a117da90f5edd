/*
 * Protobuf-net contract holding the integer OwTempSensorsConfiguredCount, read and written through
 * the concrete type under include tag 136.
 */
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.SensorSettings.OneWire {
  [ProtoContract]
  [ProtoInclude(136, typeof(OwTempSensorConfiguration))]
  internal interface IOwTempSensorConfiguration {
    [ProtoMember(1, IsRequired = true, OverwriteList = true)]
    int OwTempSensorsConfiguredCount { get; set; }
  }
}
