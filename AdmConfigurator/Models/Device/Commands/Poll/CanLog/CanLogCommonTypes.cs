/*
 * Bit flags for CAN log data: agricultural reaper and grain drop activity, crash flags, and door,
 * brake, engine, lock and ignition state; a raw value decodes by testing each bit.
 */
using System;

namespace AdmConfigurator.Models.Device.Commands.Poll.CanLog
{
    [Flags]
    internal enum CanLogAgriculturalVehicleFlags
    {
        Reaper = 0x01, 
        GrainDrop = 0x02
    }

    /// <summary>
    /// Bits are sparse: 0x01–0x20, 0x8000, 0x800000 and 0x40000000 upward are unnamed, so 0x10080
    /// decodes to BeltDriver | CheckEngine only.
    /// </summary>
    [Flags]
    internal enum CanLogCrashFlags
    {
        BeltPassenger = 0x40, 
        BeltDriver = 0x80, 
        ESP = 0x100, 
        Candle = 0x200, 
        FAP = 0x400, 
        EPC = 0x800, 
        MarkerLights = 0x1000, 
        LightNear = 0x2000, 
        LightFar = 0x4000, 
        CheckEngine = 0x10000, 
        OutLight = 0x20000, 
        WheelPreasure = 0x40000, 
        BreakWear = 0x80000, 
        Alert = 0x100000, 
        ABS = 0x200000, 
        FuelLow = 0x400000, 
        Stop = 0x1000000, 
        Oil = 0x2000000, 
        CoolerTemp = 0x4000000, 
        BreakSystem = 0x8000000, 
        Battery = 0x10000000, 
        SRS = 0x20000000,
    }

    /// <summary>
    /// Fifteen bits from 0x01 to 0x4000, all below 0x8000.
    /// </summary>
    [Flags]
    internal enum CanLogStateFlags
    {
        DoorDriver = 0x01,
        DoorAllPassengers = 0x02,
        DoorBack = 0x04,
        DoorFront = 0x08,
        BrakeHand = 0x10,
        BrakeFoot = 0x20,
        EngineWorking = 0x40,
        Webasto = 0x80,
        IgnitionOn = 0x100,
        AlarmAlert = 0x200,
        VehicleLocked = 0x400,
        IgnitionKey = 0x800,
        DynamicIgnitionOn = 0x1000,
        DoorFrontPassenger = 0x2000,
        DoorBackPassengers = 0x4000
    }
}
