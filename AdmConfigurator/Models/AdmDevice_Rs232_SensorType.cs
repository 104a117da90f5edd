/*
 * Seven RS-232 sensor kinds with explicit values 0 to 6. The numbering differs from
 * Rs232_SensorType, so a cast maps by number and not by meaning: Camera (1) here becomes
 * LlsAutotracker (1) there.
 */
namespace AdmConfigurator.Models
{
    internal enum AdmDevice_Rs232_SensorType
    {
        LLS_Omnicom = 0x00000000,
        Camera = 0x00000001,
        CANLog_SH = 0x00000002,
        CANLog_COM = 0x00000003,
        LLS_Autotracker = 0x00000004,
        CANLog_COMPLUS = 0x00000005,
        Tachograph_VDO = 0x00000006
    }
}
