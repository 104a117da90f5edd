using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.BeaconSettings
{
    //Параметры Deep static. Параметры актуальны только для типа AT32UC3C. Сейчас этот тип имеет только ADM32. 
    [ProtoContract]
    [ProtoInclude((int)ProtoIncludeTags.DeepStaticSettingsTag, typeof(DeepStaticV1Settings))]
    internal interface IDeepStaticV1Settings
    {
        [ProtoMember(1, IsRequired = true)]
        bool IsGsmModuleEnabled { get; set; }

        [ProtoMember(2, IsRequired = true)]
        bool IsGpsModuleEnabled { get; set; }

        /// <summary>
        /// Keep field numbers 1 to 3 unchanged when renaming or reordering these properties, or
        /// saved files read wrongly.
        /// </summary>
        [ProtoMember(3, IsRequired = true)]
        uint DeepStaticModeEnterTimeout { get; set; }
    }
}
