/*
 * Wraps the list of value strings that ModbusInfoCommand extracts from an MBINFO reply.
 */
using System.Collections.Generic;

namespace AdmConfigurator.Models.Device.Commands.Modbus
{
    class ModbusInfoAnswer
    {
        public List<string> ResponseValue { get; private set; }
        public int Index { get; private set; }

        public ModbusInfoAnswer(List<string> responseValue)
        {
            ResponseValue = responseValue;
        }
    }
}
