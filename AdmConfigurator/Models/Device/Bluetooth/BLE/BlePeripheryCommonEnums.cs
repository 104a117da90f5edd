/*
 * Distinguishes the two kinds of BLE sensor, ADM and fuel.
 */
namespace AdmConfigurator.Models.Device.Bluetooth.BLE
{
    internal enum BleSensorType
    {
        ADM,
        Fuel
    }
}
