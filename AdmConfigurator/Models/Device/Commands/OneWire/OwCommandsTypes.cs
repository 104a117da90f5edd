/*
 * 1-Wire sensor status codes and iButton states; CountStates has value 2, the state count.
 */
namespace AdmConfigurator.Models.Device.Commands.OneWire
{
    internal enum OwSensorStatus
    {
        TempNoData = 0x00,
        NotPolledYet = 0x01,
        Ok = 0x02
    }

    internal enum iButtonState
    {
        Off,
        On,
        CountStates
    }
}
