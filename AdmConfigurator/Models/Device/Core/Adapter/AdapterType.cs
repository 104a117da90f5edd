/*
 * NotSelected, value 0, is what a default AdapterType holds.
 */
using System;

namespace AdmConfigurator.Models.Device.Core.Adapter
{
    [Serializable]
    public enum AdapterType
    {
        NotSelected,
        Usb,
        Bluetooth,
        Remote
    }
}
