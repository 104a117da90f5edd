/*
 * Packet layouts a sensor may send, with Unknown for any layout not recognized.
 */
namespace AdmConfigurator.ViewModels.Device
{
    enum BleAdm31PacketType
    {
        Unknown,
        PacketType1,
        TempLightHumidPacketType,
        TempLightHumidHallPacketType
    }
}
