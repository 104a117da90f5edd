/*
 * Protobuf contract for the combined fuel sensor list, replaced on load through OverwriteList,
 * with a flag that records when the list is empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.SensorSettings.FuelUnited
{
    [ProtoContract]
    [ProtoInclude((int)ProtoIncludeTags.FuelUnitedConfigurationTag, typeof(FuelUnitedConfiguration))]
    internal interface IFuelUnitedConfiguration
    {
        [ProtoMember(1, IsRequired = true, OverwriteList = true)]
        List<IFuelUnitedSensorSettings> FuelUnitedSensors { get; set; }

        [ProtoMember(2, IsRequired = true)]
        bool IsFuelUnitedSensorsEmpty { get; set; }
    }
}
