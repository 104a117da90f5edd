/*
 * Protobuf contract for one Adm20 reader: its index, its byte bus address, its nested mode
 * settings and its output activity state.
 */
using AdmConfigurator.Models.Configuration.SensorSettings.Adm20;
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.SensorSettings.Adm20
{
    [ProtoContract]
    [ProtoInclude((int)ProtoIncludeTags.Adm20SettingsTag, typeof(Adm20Settings))]
    internal interface IAdm20Settings
    {
        [ProtoMember(1, IsRequired = true)]
        int Index { get; set; }

        /// <summary>
        /// Declared as a byte, so the address ranges from 0 to 255.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        byte Address { get; set; }

        [ProtoMember(3, IsRequired = true)]
        IAdm20ModeSettings ModeSettings { get; set; }

        [ProtoMember(4, IsRequired = true)]
        ActivityState OutputMode { get; set; }
    }
}
