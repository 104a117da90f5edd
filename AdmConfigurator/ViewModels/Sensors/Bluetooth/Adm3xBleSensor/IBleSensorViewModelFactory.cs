/*
 * Creates a Bluetooth sensor view model on each call.
 */
namespace AdmConfigurator.ViewModels.Sensors.Bluetooth.Adm3xBleSensor
{
    interface IBleSensorViewModelFactory
    {
        IBleSensorViewModel CreateBleSensorViewModel();
    }
}
