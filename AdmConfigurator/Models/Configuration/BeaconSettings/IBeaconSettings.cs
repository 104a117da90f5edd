/*
 * Protobuf contract for beacon-mode timing, sleep behaviour, power flags and the two deep-static
 * parameter sets. Each field number fixes the member's place in serialized data, so existing
 * numbers must not be changed or reused.
 */
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.BeaconSettings
{
    [ProtoContract]
    [ProtoInclude((int)ProtoIncludeTags.BeaconSettingsTag, typeof(BeaconSettings))]
    internal interface IBeaconSettings
    {
        /// <summary>
        /// Min and max activity times are independent unsigned values, and the contract enforces no
        /// ordering between them.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        uint MinActivityTime { get; set; }

        [ProtoMember(2, IsRequired = true)]
        uint MaxActivityTime { get; set; }

        [ProtoMember(3, IsRequired = true)]
        CoordinateSource CoordinateSource { get; set; }

        [ProtoMember(4, IsRequired = true)]
        uint SuccessSleepTime { get; set; }

        [ProtoMember(5, IsRequired = true)]
        uint ErrorSleepTime { get; set; }

        [ProtoMember(6, IsRequired = true)]
        bool GsmModuleEnabledInSleep { get; set; }

        [ProtoMember(7, IsRequired = true)]
        ViewModels.Device.GpsModuleMode GpsModuleModeInSleep { get; set; }

        /// <summary>
        /// The V1 set (field 8) and the V2 set (field 11) are carried side by side, each as its own
        /// nested contract.
        /// </summary>
        [ProtoMember(8, IsRequired = true)]
        IDeepStaticV1Settings DeepStaticV1Settings { get; set; }

        [ProtoMember(9, IsRequired = true)]
        bool IsUsbPowerEnabled { get; set; }  //Значение из статического кэша настроек

        [ProtoMember(10, IsRequired = true)]
        bool IsButtonPowerOffProhibited { get; set; } //Значение из статического кэша настроек

        [ProtoMember(11, IsRequired = true)]
        IDeepStaticV2Settings DeepStaticV2Settings { get; set; }
    }
}
