using System;
using AdmConfigurator.Models.Device.Core.Adapter;

namespace AdmConfigurator.Models.Device.Core
{
    /// <summary>
    /// Данные о событии об окончании попытки соединения.
    /// </summary>
    internal class ConnectionAttemptStatusChangedArgs : EventArgs
    {
        /// <summary>
        /// Тип адаптера, с которым была выполнена попытка.
        /// </summary>
        public AdapterType AdapterType { get; private set; }

        /// <summary>
        /// Дополнительный необязательный параметр. Для попыток связи с использованием COM-порта или BlueTooth таким объект является интерфейс IConnectionAttemptController.
        /// При этом если имеется необходимость повторить неудачную попытку соединения, нужно передать это значение в методы соединения. 
        /// </summary>
        public object Parameter { get; private set; }

        /// <summary>
        /// Статус соединения.
        /// </summary>
        public ConnectionAttemptStatus Status { get; private set; }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="adapterType">Тип адаптера, с которым была выполнена попытка.</param>
        /// <param name="status">Статус соединения.</param>
        /// <param name="parameter">> Дополнительный необязательный параметр. Для попыток связи с использованием COM-порта или BlueTooth таким объект является интерфейс IConnectionAttemptController. При этом если имеется необходимость повторить неудачную попытку соединения, нужно передать это значение в методы соединения. </param>
        public ConnectionAttemptStatusChangedArgs(AdapterType adapterType, ConnectionAttemptStatus status, object parameter = null)
        {
            // Parameter defaults to null. Handlers must expect null whenever the caller did not
            // supply it. For a retry, the same object is passed back to the connect methods, so it
            // must not be replaced or wrapped on the way.
            Status = status;
            AdapterType = adapterType;
            Parameter = parameter;
        }
    }
}
