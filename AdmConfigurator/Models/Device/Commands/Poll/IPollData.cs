/*
 * Snapshot of one device poll: position, satellite counts, UTC time, status bits, voltages, analog
 * and pulse input states, fuel sensor readings and CAN log data; Speed is the one property with a
 * setter.
 */
using System;

namespace AdmConfigurator.Models.Device.Commands.Poll
{
    internal interface IPollData
    {
        float Latitude { get; }
        float Longitude { get; }
        ushort Speed { get; set; }
        byte GpsSatellitesCount { get; }
        byte GlonassSatellitesCount { get; }
        DateTime UtcTime { get; }

        StatusFlags StatusFlags { get; }
        ushort LastPacketIndex { get; }
        ushort PowerVoltage { get; }
        ushort BatteryVoltage { get; }

        InputState[] AnalogInputStates { get; }
        InputState[] PulseInputStates { get; }

        OmnicomFuelSensorData[] OmnicomFuelSensorsData { get; }

        Poll.CanLog.CanLogData CanLogData { get; }
    }
}
