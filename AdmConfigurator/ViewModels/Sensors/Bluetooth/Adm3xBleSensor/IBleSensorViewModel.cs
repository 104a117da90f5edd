/*
 * A Bluetooth sensor entry with a settable index and address.
 */
namespace AdmConfigurator.ViewModels.Sensors.Bluetooth.Adm3xBleSensor
{
    interface IBleSensorViewModel
    {
        int Index { get; set; }
        string Address { get; set; }
    }
}
