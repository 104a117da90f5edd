/*
 * Device contract: OpenConnectionAsync reports success as a bool, while attempt status changes and
 * later connection loss are raised as events.
 */
using System;
using System.Threading.Tasks;

namespace AdmConfigurator.Models.Device.Core
{
    internal interface IDevice
    {
        event EventHandler<ConnectionAttemptStatusChangedArgs> ConnectionAttemptStatusChanged;
        event EventHandler ConnectionLost;
        
        IConnection Connection { get; }

        Task<bool> OpenConnectionAsync();
        void CloseConnection();
    }
}
