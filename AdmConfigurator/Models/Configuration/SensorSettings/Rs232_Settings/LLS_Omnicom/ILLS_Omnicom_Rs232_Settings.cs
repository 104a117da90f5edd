/*
 * Protobuf-net contract with two byte fields, Address and ReplacedInputIndex, so each holds only 0
 * to 255; the concrete type is under tag 114.
 */
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.SensorSettings.Rs232_Settings.LLS_Omnicom {
  [ProtoContract]
  [ProtoInclude(114, typeof(LLS_Omnicom_Rs232_Settings))]
  internal interface ILLS_Omnicom_Rs232_Settings {
    [ProtoMember(1, IsRequired = true)]
    byte Address { get; set; }

    [ProtoMember(2, IsRequired = true)]
    byte ReplacedInputIndex { get; set; }
  }
}
