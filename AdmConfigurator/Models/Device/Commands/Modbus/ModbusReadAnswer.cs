/*
 * Carries one Modbus read setting parsed from an MBREAD reply: an index, the device and register
 * addresses, and the byte count, baud rate, byte order and register type as enums. Its properties
 * are read-only to callers.
 */
namespace AdmConfigurator.Models.Device.Commands.Modbus
{
    class ModbusReadAnswer
    {
        public int MobdusIndex { get; private set; }
        public int ModbusDeviceAddr { get; private set; }
        public int ModbusRegisterAddr { get; private set; }
        public Modbus_BytesCount ModbusBytesCount { get; private set; }
        public Modbus_DeviceBaudrate ModbusDeviceBaudrate { get; private set; }
        public Modbus_BytesOrder ModbusBytesOrder { get; private set; }
        public Modbus_RegistersType ModbusRegistersType { get; private set; }

        /// <summary>
        /// Values are stored as given with no range checks, so an enum value outside the declared
        /// members passes through unchanged.
        /// </summary>
        public ModbusReadAnswer(int modbusIndex, int modbusDevicesAddr, int modbusRegistersAddr, Modbus_BytesCount modbusBytesCount, Modbus_DeviceBaudrate modbusDeviceBaudrate, Modbus_BytesOrder modbusBytesOrder, Modbus_RegistersType modbusRegistersType)
        {
            MobdusIndex = modbusIndex;
            ModbusDeviceAddr = modbusDevicesAddr;
            ModbusRegisterAddr = modbusRegistersAddr;
            this.ModbusBytesCount = modbusBytesCount;
            this.ModbusDeviceBaudrate = modbusDeviceBaudrate;
            this.ModbusBytesOrder = modbusBytesOrder;
            this.ModbusRegistersType = modbusRegistersType;
        }
    }
}
