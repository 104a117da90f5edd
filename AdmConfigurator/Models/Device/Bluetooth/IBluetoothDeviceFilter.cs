/*
 * Contract for filtering discovered Bluetooth devices by name: raw names are normalized, then
 * checked against a name prefix and against an IMEI part that can be set and switched on or off.
 */
namespace AdmConfigurator.Models.Device.Bluetooth
{
    internal interface IBluetoothDeviceFilter
    {
        bool IsImeiFilterEnabled { get; }
        bool ImeiPartExists { get; }
        void SetDeviceNameImeiPart(string deviceNameImeiPart);
        void SetImeiFilterState(bool isImeiFilterEnabled);
        string NormalizeDeviceName(string rawDeviceName);
        bool FilterDeviceByNamePrefix(string deviceName);
        bool FilterDeviceByImeiPart(string deviceName);
    }
}
