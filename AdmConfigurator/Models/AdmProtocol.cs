/*
 * Bit set of protocol parts; members combine with |, e.g. CAN | Odometer = 64 + 128 = 192.
 */
using System;

namespace AdmConfigurator.Models
{
    /// <summary>
    /// NavigationData is 0, so it adds no bit, and HasFlag(NavigationData) is true for every value.
    /// </summary>
    [Flags]
    internal enum AdmProtocol
    {
        NavigationData = 0,
        AdmProtocolV5 = 1,
        Outputs = 4,
        AnalogInputs = 8,
        DigitalInputs = 16,
        FuelSensors = 32,
        CAN = 64,
        Odometer = 128,
        OneWire = 256,
        CanLog = 512,
        Modbus = 1024,
        ADM20 = 2048,
        ADM3X = 4096,
        Beacon = 8192,
        LBS = 16384,
        BeaconIndoorNavigation = 32768
    }
}
