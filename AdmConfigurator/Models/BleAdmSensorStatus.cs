/*
 * Bit flags for BLE sensor status. NoFlags (0) means no bits are set, and a value of 0x41 reads as
 * MagneticFieldExists plus TemperatureSensorPollError.
 */
using System;

namespace AdmConfigurator.Models
{
    [Flags]
    internal enum BleAdmSensorStatus
    {
        NoFlags = 0x00,
        MagneticFieldExists = 0x01,
        IrregularPacket = 0x02,
        TemperatureSensorPollError = 0x40,
        LightSensorPollError = 0x80,
        AngleSensorPollError = 0x80
    }
}
