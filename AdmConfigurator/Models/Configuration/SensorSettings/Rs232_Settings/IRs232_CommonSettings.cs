/*
 * Protobuf-net contract grouping RS-232 sub-settings. The LLS_Omnicom and camera members are
 * serialized as nested messages, and each interface resolves its concrete class through its own
 * ProtoInclude tag, 114 and 124.
 */
using AdmConfigurator.Models.Configuration.SensorSettings.Rs232_Settings.Camera;
using AdmConfigurator.Models.Configuration.SensorSettings.Rs232_Settings.LLS_Omnicom;

using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.SensorSettings.Rs232_Settings {
  [ProtoContract]
  [ProtoInclude(112, typeof(Rs232_CommonSettings))]
  internal interface IRs232_CommonSettings {
    [ProtoMember(1, IsRequired = true)]
    ILLS_Omnicom_Rs232_Settings LLS_Omnicom_Settings { get; set; }

    [ProtoMember(2, IsRequired = true)]
    ICameraSettings CameraSettings { get; set; }
  }
}
