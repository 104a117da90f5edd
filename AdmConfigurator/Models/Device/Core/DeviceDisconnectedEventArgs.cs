using System;
using AdmConfigurator.Models.Device.Core.Adapter;

namespace AdmConfigurator.Models.Device.Core
{
    /// <summary>
    /// Данные о пришедшем событии об отккючении АДМ.
    /// </summary>
    internal class DeviceDisconnectedEventArgs : EventArgs
    {
        /// <summary>
        /// Произошла ошибка связи с АДМ в результате отсутствия связи или какого-либо внутреннего исключения?
        /// </summary>
        public bool CommunicationErrorOccurred
        {
            // Read-only after construction. False means the disconnect did not come from a
            // communication error or an internal exception.
            get;
        }

        /// <summary>
        /// Тип адаптера, адртес которого пришел.
        /// </summary>
        public AdapterType AdapterType
        {
            get;
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="communicationErrorOccurred">Произошла ошибка связи с АДМ в результате отсутствия связи или какого-либо внутреннего исключения?</param>
        /// <param name="adapterType">Тип адаптера, адртес которого пришел.</param>
        public DeviceDisconnectedEventArgs(bool communicationErrorOccurred, AdapterType adapterType)
        {
            // No validation happens here; both values are kept exactly as given.
            CommunicationErrorOccurred = communicationErrorOccurred;
            AdapterType = adapterType;
        }
    }
}
