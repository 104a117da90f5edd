using System;
using System.Collections.Generic;
using AdmConfigurator.Models.Device.Core.Adapter;

namespace AdmConfigurator.Models.Device.Core
{
    /// <summary>
    /// Данные о событии о завершении инициализации адаптеров.
    /// </summary>
    internal class AdaptersInitializedEventArgs : EventArgs
    {
        /// <summary>
        /// Карта признаков того, успешно ли была выполнена инициализация отдельых типов адаптеров.
        /// </summary>
        public Dictionary<AdapterType, bool> AdapterInitializationStates { get; private set; }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="adapterInitializationStates">Карта признаков того, успешно ли была выполнена инициализация отдельных типов адаптеров.</param>
        public AdaptersInitializedEventArgs(Dictionary<AdapterType, bool> adapterInitializationStates)
        {
            // The caller's dictionary is stored by reference, not copied. Changes the caller makes
            // after the event are visible to handlers.
            AdapterInitializationStates = adapterInitializationStates;
        }
    }
}
