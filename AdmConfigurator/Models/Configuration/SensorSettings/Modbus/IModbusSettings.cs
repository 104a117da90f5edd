/*
 * Protobuf-net contract for Modbus settings kept as nine separate lists, read and written through
 * the concrete ModbusSettings registered under include tag 139. OverwriteList makes
 * deserialization replace whatever items a list already holds rather than append to them.
 */
using System.Collections.Generic;

using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.SensorSettings.Modbus {
	[ProtoContract]
  [ProtoInclude(139, typeof(ModbusSettings))]
	internal interface IModbusSettings {
    /// <summary>
    /// Field numbers 1 to 9 are each list's identity on the wire, so renumbering them breaks
    /// reading data saved earlier.
    /// </summary>
    [ProtoMember(1, IsRequired = true, OverwriteList = true)]
    List<int> ModbusIndex { get; set; }

    [ProtoMember(2, IsRequired = true, OverwriteList = true)]
    List<int> DeviceAddress { get; set; }

    [ProtoMember(3, IsRequired = true, OverwriteList = true)]
    List<int> RegisterAddress { get; set; }

    [ProtoMember(4, IsRequired = true, OverwriteList = true)]
    List<Modbus_BytesCount> BytesCount { get; set; }

    [ProtoMember(5, IsRequired = true, OverwriteList = true)]
    List<Modbus_DeviceBaudrate> DeviceBaudrate { get; set; }

    [ProtoMember(6, IsRequired = true, OverwriteList = true)]
    List<Modbus_BytesOrder> BytesOrder { get; set; }

    [ProtoMember(7, IsRequired = true, OverwriteList = true)]
    List<Modbus_RegistersType> RegistersType { get; set; }

    [ProtoMember(8, IsRequired = true, OverwriteList = true)]
    List<string> ModbusResponseValue { get; set; }

    [ProtoMember(9, IsRequired = true, OverwriteList = true)]
    List<bool> IsModbusDeviceEnabled { get; set; }
  }
}
