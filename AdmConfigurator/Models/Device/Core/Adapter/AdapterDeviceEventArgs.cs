using System;

namespace AdmConfigurator.Models.Device.Core.Adapter
{
    /// <summary>
    /// Аргументы обнаружения устроства.
    /// </summary>
    internal class AdapterDeviceEventArgs : EventArgs
    {
        /// <summary>
        /// Адрес найденного устроства.
        /// </summary>
        public string DeviceAddress 
        { 
            // Set only by the constructor, so a handler sees the address exactly as it was passed
            // in, including null.
            get; 
        }

        /// <summary>
        /// Тип адаптера, связанный с найденным устройством.
        /// </summary>
        public AdapterType AdaterType 
        { 
            get; 
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="deviceAddress">Адрес найденного устройства.</param>
        /// <param name="adaterType">Тип адаптера, связанный с найденным устройством.</param>
        public AdapterDeviceEventArgs(string deviceAddress, AdapterType adaterType)
        {
            DeviceAddress = deviceAddress;
            // Both values are fixed once this object exists.
            AdaterType = adaterType;
        }
    }
}
