/*
 * Protobuf contract for event reactions: alarm phone numbers with an emptiness flag, because
 * protobuf cannot store an empty list, and the nested low-battery settings.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.EventSettings
{
    [ProtoContract]
    [ProtoInclude((int)ProtoIncludeTags.EventSettingsTag, typeof(EventSettings))]
    internal interface IEventSettings
    {
        [ProtoMember(1, IsRequired = true, OverwriteList = true)]
        List<string> AlarmTelephoneNumbers { get; set; }

        [ProtoMember(2, IsRequired = true)]
        ILowBatteryEventSettings LowBatteryEventSettings { get; set; }

        [ProtoMember(3, IsRequired = true)]
        bool IsAlarmTelephoneNumbersEmpty { get; set; }
    }
}
