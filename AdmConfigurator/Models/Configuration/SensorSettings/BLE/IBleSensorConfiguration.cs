/*
 * Protobuf contract for BLE sensors split into two lists, ADM sensors and fuel sensors, both built
 * from the same IBleSensorSettings entries.
 */
using System.Collections.Generic;
using AdmConfigurator.Models.Configuration.SensorSettings.BLE.ADM31;
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.SensorSettings.BLE
{
    [ProtoContract]
    [ProtoInclude((int)ProtoIncludeTags.BleSensorSettingsTag, typeof (BleSensorConfiguration))]
    internal interface IBleSensorConfiguration
    {
        [ProtoMember(1, IsRequired = true, OverwriteList = true)]
        List<IBleSensorSettings> AdmSensors { get; set; }

        [ProtoMember(2, IsRequired = true, OverwriteList = true)]
        List<IBleSensorSettings> FuelSensors { get; set; }

        /// <summary>
        /// There is one emptiness flag per list, fields 3 and 4, because protobuf writes nothing
        /// for an empty list.
        /// </summary>
        [ProtoMember(3, IsRequired = true)]
        bool IsAdmSensorsEmpty { get; set; }

        [ProtoMember(4, IsRequired = true)]
        bool IsFuelSensorsEmpty { get; set; }
    }
}
