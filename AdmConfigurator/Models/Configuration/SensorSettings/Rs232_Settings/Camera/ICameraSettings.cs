/*
 * Protobuf-net contract for camera settings: two flags, two uint periods and two byte fields, read
 * and written through CameraSettings under include tag 124. IsRequired makes protobuf-net write
 * each value even when it equals its default.
 */
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.SensorSettings.Rs232_Settings.Camera {
  [ProtoContract]
  [ProtoInclude(124, typeof(CameraSettings))]
  internal interface ICameraSettings {
    [ProtoMember(1, IsRequired = true)]
    bool IsCameraEnabled { get; set; }

    [ProtoMember(2, IsRequired = true)]
    bool IsPhotoUploadEnabled { get; set; }

    [ProtoMember(3, IsRequired = true)]
    uint PhotoSavePeriod { get; set; }

    [ProtoMember(4, IsRequired = true)]
    byte PhotoSeriesAlarmInputIndex { get; set; }

    [ProtoMember(5, IsRequired = true)]
    byte PhotoSeriesShootCount { get; set; }

    [ProtoMember(6, IsRequired = true)]
    uint PhotoSeriesShootPeriod { get; set; }
  }
}
