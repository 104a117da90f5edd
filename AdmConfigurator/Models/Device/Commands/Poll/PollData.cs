/*
 * Holds one decoded COM0 poll answer. PollCommand fills the fields for the sections the device
 * sent, and the rest keep their default values. The input and fuel arrays get a fixed size at
 * construction, and their elements are filled later. CanLogData is set only when a CAN block was
 * found.
 */
using System;
using AdmConfigurator.Models.Device.Commands.Poll.CanLog;

namespace AdmConfigurator.Models.Device.Commands.Poll
{
    internal class PollData : IPollData
    {
        public PollData(int analogInputsCount, int pulseInputsCount, int omnicomFuelSensorsCount)
        {
            // A count of zero or less leaves the array null, which PollCommand treats as a reason
            // to skip that section.
            AnalogInputStates = analogInputsCount > 0 ? new InputState[analogInputsCount] : null;
            PulseInputStates = pulseInputsCount > 0 ? new InputState[pulseInputsCount] : null;
            OmnicomFuelSensorsData = omnicomFuelSensorsCount > 0 ? new OmnicomFuelSensorData[omnicomFuelSensorsCount] : null;
        }

        public float Latitude { get; set; }

        public float Longitude { get; set; }

        public ushort Speed { get; set; }

        public byte GpsSatellitesCount { get; set; }

        public byte GlonassSatellitesCount { get; set; }

        public DateTime UtcTime { get; set; }

        public StatusFlags StatusFlags { get; set; }

        public ushort LastPacketIndex { get; set; }

        public ushort PowerVoltage { get; set; }

        public ushort BatteryVoltage { get; set; }

        public InputState[] AnalogInputStates { get; }

        public InputState[] PulseInputStates { get; }

        public OmnicomFuelSensorData[] OmnicomFuelSensorsData { get; }

        public CanLogData CanLogData { get; set; }
    }
}
