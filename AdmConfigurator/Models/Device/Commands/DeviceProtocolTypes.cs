/*
 * Declares device-wide enums in two namespaces: a feature bit set, pulse input and static modes
 * whose Description attributes carry Enum_Type_Name strings read through
 * EnumDescriptionTypeConverter, and the status bit set that IPollData exposes.
 */
using System;

namespace AdmConfigurator.Models.Device.Commands
{    
    /// <summary>
    /// Each feature is one bit, so capabilities combine with OR; for example Glonass | Can | SdCard
    /// = 0x01 + 0x20 + 0x100 = 0x121.
    /// </summary>
    [Flags]
    internal enum DeviceFeatures
    {
        None = 0x00,
        
        Glonass = 0x01,
        AnalogInputs = 0x02,
        PulseInputs = 0x04,
        Rs232 = 0x08,
        Rs485 = 0x10,
        Can = 0x20,
        Outputs = 0x40,
        Accelerometer = 0x80,
        SdCard = 0x100,
        Voice = 0x200
    }
}

namespace AdmConfigurator.Models.Device
{
    /// <summary>
    /// Values are fixed numbers and not contiguous: 0 to 5 are modes, Disabled is 255, and a value
    /// such as 6 has no name.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(Peldevio.UI.Converters.EnumDescriptionTypeConverter))]
    internal enum PulseInputMode
    {
        [System.ComponentModel.Description("Enum_PulseInputMode_FrequencyMeter")]
        FrequencyMeter = 0,

        [System.ComponentModel.Description("Enum_PulseInputMode_FlowMeter")]
        FlowMeter = 1,

        [System.ComponentModel.Description("Enum_PulseInputMode_DifferentialFlowMeter")]
        DifferentialFlowMeter = 2,

        [System.ComponentModel.Description("Enum_PulseInputMode_Discrete")]
        Discrete = 3,

        [System.ComponentModel.Description("Enum_PulseInputMode_InstantFlowMeter")]
        InstantFlowMeter = 4,

        [System.ComponentModel.Description("Enum_PulseInputMode_Phased")]
        Phased = 5,

        [System.ComponentModel.Description("Enum_PulseInputMode_Disabled")]
        Disabled = 255,
    }

    /// <summary>
    /// Carries no Flags attribute, and 0x03 equals Injection | Accelerometer bitwise, so each value
    /// names one whole mode rather than a combination.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(Peldevio.UI.Converters.EnumDescriptionTypeConverter))]
    internal enum StaticMode
    {
        [System.ComponentModel.Description("Enum_StaticMode_Disabled")]
        Disabled = 0x00,
        [System.ComponentModel.Description("Enum_StaticMode_Injection")]
        Injection = 0x01,
        [System.ComponentModel.Description("Enum_StaticMode_Accelerometer")]
        Accelerometer = 0x02,
        [System.ComponentModel.Description("Enum_StaticMode_Speed")]
        Speed = 0x03
    }

    /// <summary>
    /// Sixteen status bits from 0x0001 to 0x8000 fit in 16 bits; for example 0x0021 decodes to
    /// DeviceWasReloaded plus CoordinatesAreInvalid.
    /// </summary>
    [Flags]
    internal enum StatusFlags
    {
        /// <summary>
        /// HasFlag(None) is true for every value, so test for no bits set by comparing with None.
        /// </summary>
        None                        = 0x00,
        DeviceWasReloaded           = 0x00_0001,
        Sim1IsUsed                  = 0x00_0002,
        ServerConnectionLost        = 0x00_0004,
        SecurityModeEnabled         = 0x00_0008,
        BatteryLowVoltage           = 0x00_0010,
        CoordinatesAreInvalid       = 0x00_0020,
        StayFixedCoordinates        = 0x00_0040,
        ExternalPowerDisconnected   = 0x00_0080,
        IsAlarmActivated            = 0x00_0100,
        GpsAnthennaBroken           = 0x00_0200,
        GpsAnthennaShortCircuit     = 0x00_0400,
        
        /// <summary>
        /// Высокое напряжение внешнего питания
        /// </summary>
        PowerHighVoltage                 = 0x00_0800,
        SdCardRecordingEnabled           = 0x00_1000,
        CaseBroken                       = 0x00_2000,
        GsmBaseStationsCoordinates       = 0x00_4000,
        PttButtonIsPressed               = 0x00_8000
    }
}
