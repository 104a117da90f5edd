using AdmConfigurator.Models.Device;
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.BeaconSettings
{
    /// <summary>
    ///     Параметры Deep static.Только для AT32UC3C(ADM32). В отличии от V1 параметры задаваемы в массивах.
    /// </summary>
    [ProtoContract]
    [ProtoInclude((int)ProtoIncludeTags.DeepStaticV2SettingsTag, typeof(DeepStaticV2Settings))]
    internal interface IDeepStaticV2Settings
    {
        /// <summary>
        /// IsRequired writes the timeout even when it is zero, so a zero value survives a save and
        /// load. V2 uses tag 137, apart from V1's 121.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        uint DeepStaticModeEnterTimeout { get; set; }

        //Исходя из имени названия устройств, определяется выгружать ли параметры в ethconfig
        [ProtoMember(2, IsRequired = true)]
        DeepStaticV2Mode DeepStaticV2Mode { get; set; }  //Набор констант для записи(иной, чем DeepStaticV1Mode)
    }
}
