/*
 * Byte-stream connection contract: OpenAsync takes a try count and returns a
 * ConnectionAttemptStatus, Read and Write move bytes through a caller buffer with offset and
 * count, DataAvailable is polled before reads, and DataError reports stream problems.
 */
using System;
using System.Threading.Tasks;

namespace AdmConfigurator.Models.Device.Core
{
    /// <summary>
    /// Values are explicit, so they stay stable if members are reordered.
    /// </summary>
    internal enum ConnectionAttemptStatus
    {
        Start = 0,
        Success = 1,
        AuthorizationTry = 2,
        NeedReAuthorize = 3,
        ConnectionTry = 4,
        Fail = 5,
        UsedByAnotherAppplication = 6,
        UsedByAnotherHost = 7,
        BluetoothAdapterFatalError = 8,
        RemoteServerConnectionError = 9,
        RemoteServerIdentification = 10,
        RemoteServerIdentificationBadImeiError = 11,
        RemoteServerIdentificationError = 12,
        RemoteDeviceWait = 13,
        RemoteDeviceWaitTimeoutExpired = 14
    }

    internal interface IConnection
    {
        event EventHandler DataError;
        
        bool DataAvailable { get; }

        Task<ConnectionAttemptStatus> OpenAsync(int tryCount);
        void Close();

        int Read(byte[] buffer, int offset, int count);
        void Write(byte[] buffer, int offset, int count);
    }
}
