/*
 * Builds the MBREAD command in three forms (a bare query, a query for one index, or a full setting
 * of seven comma-separated numbers) and parses the seven numbers of the reply into a
 * ModbusReadAnswer. Enum arguments are written as their integer values, and the reply's integers
 * are cast back to the same enums.
 */
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.Modbus
{
    class ModbusReadCommand : TextCommand<ModbusReadAnswer>
    {
        /// <summary>
        /// Expects MBREAD, whitespace and seven comma-separated numbers in the order index, device
        /// address, register address, byte count, baud rate, byte order and register type; "MBREAD
        /// 1,17,100,2,3,0,1" fills each group in turn.
        /// </summary>
        private readonly Regex _answerParsingRegex = new Regex(@"MBREAD\s+((?<mbIndex>\d+),(?<mbDeviceAddr>\d+),(?<mbRegisterAddr>\d+),(?<mbBytesCount>\d+),(?<mbBaudrate>\d+),(?<mbBytesOrder>\d+),(?<mbRegisterType>\d+)+)");

        public ModbusReadCommand()
        {
            CommandData = "MBREAD";
        }

        public ModbusReadCommand(int index)
        {
            CommandData = $"MBREAD {index}";
        }

        public ModbusReadCommand(int modbusIndex, int modbusDevicesAddr, int modbusRegistersAddr, Modbus_BytesCount modbusBytesCount, Modbus_DeviceBaudrate modbusDeviceBaudrate, Modbus_BytesOrder modbusBytesOrder, Modbus_RegistersType modbusRegistersType)
        {
            // Casts each enum to int so the device receives numbers, in the same order that the
            // reply regex reads them back.
            CommandData = $"MBREAD {modbusIndex},{modbusDevicesAddr},{modbusRegistersAddr},{(int)modbusBytesCount},{(int)modbusDeviceBaudrate},{(int)modbusBytesOrder},{(int)modbusRegistersType}";
        }


        protected override ModbusReadAnswer ProcessAnswerInternal(string answer)
        {
            var match = _answerParsingRegex.Match(answer);
            if (!match.Success)
            {
                throw new CommandAnswerParsingException(CommandData);
            }

            string mbIndex = match.Groups["mbIndex"].Value;
            string mbDeviceAddr = match.Groups["mbDeviceAddr"].Value;
            string mbRegisterAddr = match.Groups["mbRegisterAddr"].Value;
            string mbBytesCount = match.Groups["mbBytesCount"].Value;
            string mbBaudrate = match.Groups["mbBaudrate"].Value;
            string mbBytesOrder = match.Groups["mbBytesOrder"].Value;
            string mbRegisterType = match.Groups["mbRegisterType"].Value;

            int mobdusIndex = 0;
            int modbusDeviceAddr = 0;
            int modbusRegisterAddr = 0;
            // These are the answer's defaults, and they are replaced below when all seven groups
            // carry text.
            var modbusBytesCount = Modbus_BytesCount.TwoBytes;
            var modbusDeviceBaudrate = Modbus_DeviceBaudrate.Baudrate19200;
            var modbusBytesOrder = Modbus_BytesOrder.BigEndian;
            var modbusRegisterType = Modbus_RegistersType.HoldingRegisters;

            if (!string.IsNullOrEmpty(mbIndex)
              && !string.IsNullOrEmpty(mbDeviceAddr)
              && !string.IsNullOrEmpty(mbRegisterAddr)
              && !string.IsNullOrEmpty(mbBytesCount)
              && !string.IsNullOrEmpty(mbBaudrate)
              && !string.IsNullOrEmpty(mbBytesOrder)
              && !string.IsNullOrEmpty(mbRegisterType))
            {
                mobdusIndex = int.Parse(mbIndex);
                modbusDeviceAddr = int.Parse(mbDeviceAddr);
                modbusRegisterAddr = int.Parse(mbRegisterAddr);
                // Casting an int to an enum does not check that the value is a declared member, so
                // unknown device codes reach the answer unchanged; int.Parse throws
                // OverflowException for numbers beyond the Int32 range.
                modbusBytesCount = (Modbus_BytesCount)int.Parse(mbBytesCount);
                modbusDeviceBaudrate = (Modbus_DeviceBaudrate)int.Parse(mbBaudrate);
                modbusBytesOrder = (Modbus_BytesOrder)int.Parse(mbBytesOrder);
                modbusRegisterType = (Modbus_RegistersType)int.Parse(mbRegisterType);

            }

            var modbusInfoAnswer = new ModbusReadAnswer(mobdusIndex, modbusDeviceAddr, modbusRegisterAddr, modbusBytesCount, modbusDeviceBaudrate, modbusBytesOrder, modbusRegisterType);
            return modbusInfoAnswer;
        }
    }
}
