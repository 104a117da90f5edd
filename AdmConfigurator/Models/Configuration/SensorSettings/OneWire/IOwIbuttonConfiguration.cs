/*
 * Protobuf-net contract for one integer iButton state, read and written through the concrete type
 * under include tag 128.
 */
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.SensorSettings.OneWire {
  [ProtoContract]
  [ProtoInclude(128, typeof(OwIbuttonConfiguration))]
  internal interface IOwIbuttonConfiguration {
    [ProtoMember(1, IsRequired = true, OverwriteList = true)]
    int OwIbuttonConfigurationState { get; set; }
  }
}
