/*
 * Builds an IDevice for a given address string.
 */
using AdmConfigurator.Models.Device.Core.Adapter;

namespace AdmConfigurator.Models.Device.Core
{
    internal interface IDeviceFactory
    {
        IDevice CreateDevice(string address);
    }
}
