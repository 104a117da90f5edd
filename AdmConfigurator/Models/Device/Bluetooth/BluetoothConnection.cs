/*
 * Opens a serial-port (RFCOMM) connection to one Bluetooth address and exposes it as a byte stream
 * with timeouts. OpenAsync runs on a thread-pool task and starts an asynchronous connect.
 * ConnectRequestCallback either sets the shared AutoResetEvent on success or stores the
 * SocketException, which OpenAsync maps to a ConnectionAttemptStatus once its wait ends. Read and
 * Write need a successful open; their failures are logged, reported through DataError and not
 * rethrown. Close releases the stream and client and sets the event, so a pending wait ends early.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device.Core;
using AdmConfigurator.Models.Logging;
using InTheHand.Net;
using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;
using NLog;

namespace AdmConfigurator.Models.Device.Bluetooth
{
    internal class BluetoothConnection : IConnection
    {
        /// <summary>
        /// Таймаут подключения в мс.
        /// </summary>
        private const int ConnectTimeoutMilliseconds = 10000;

        /// <summary>
        /// Таймаут операций ввода-вывода в мс.
        /// </summary>
        private const int IoOperationTimeoutMilliseconds = 3000;

        private readonly ILogger _bluetoothLogger = LogManager.GetLogger("BluetoothLogger");

        
        private readonly BluetoothEndPoint _endPoint;
        
        private BluetoothClient _client;
        
        private NetworkStream _stream;
        
        /// <summary>
        /// Shared with the connect callback, which sets it on success; Close also sets it.
        /// </summary>
        private readonly AutoResetEvent _socketIsConnectedEvent;

        /// <summary>
        /// Written on the callback thread and read by OpenAsync after its wait. It is reset to null
        /// at the start of each attempt.
        /// </summary>
        private SocketException _socketException;

        public event EventHandler DataError;
        
        public bool DataAvailable
        {
            get
            {
                // Returns false before a successful open or after Close, instead of throwing.
                if (_stream == null)
                    return false;

                return _stream.DataAvailable;
            }
        }

        public BluetoothConnection(BluetoothAddress address)
        {
            _socketIsConnectedEvent = new AutoResetEvent(false);
            _endPoint = new BluetoothEndPoint(address, BluetoothService.SerialPort);
        }

        public Task<ConnectionAttemptStatus> OpenAsync(int tryCount)
        {
            return Task.Run(() =>
            {
                try
                {
                    // Clears what a previous attempt or Close left behind, so that a stale error
                    // or a stale Set cannot decide this attempt.
                    _socketException = null;
                    _socketIsConnectedEvent.Reset();
                    
                    _client = new BluetoothClient();
                    // The client is passed as state, so the callback ends the connect on the same
                    // object.
                    _client.BeginConnect(_endPoint, ConnectRequestCallback, _client);

                    // This is a failure when no signal comes within 10000 ms, or when Close sent
                    // the signal and nulled _client. On a socket error the callback does not set
                    // the event, so the full timeout elapses before the stored exception is
                    // examined.
                    if (!_socketIsConnectedEvent.WaitOne(ConnectTimeoutMilliseconds) || _client == null)
                    {
                        if (_socketException != null)
                        {
                            using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
                            {
                                _bluetoothLogger.Info(
                                    _socketException,
                                    "Connection failed on try #{0} cause socket error. Address: {1}. SocketError: {2}.",
                                    tryCount,
                                    _endPoint.Address,
                                    _socketException.SocketErrorCode);
                            }

                            return ConvertSocketExceptionToStatus(_socketException.SocketErrorCode);
                        }
                        
                        return ConnectionAttemptStatus.Fail;
                    }

                    // The 3000 ms timeouts apply to each Read and Write call on this stream.
                    _stream = _client.GetStream();
                    _stream.ReadTimeout = IoOperationTimeoutMilliseconds;
                    _stream.WriteTimeout = IoOperationTimeoutMilliseconds;

                    using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
                    {
                        _bluetoothLogger.Info(
                            "Connection successfull on try #{0}. Address: {1}",
                            tryCount,
                            _endPoint.Address);
                    }

                    return ConnectionAttemptStatus.Success;
                }
                catch (Exception exception)
                {
                    using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
                    {
                        _bluetoothLogger.Info(
                            exception,
                            "Connection failed on try #{0} cause unknown error. Address: {1}",
                            tryCount,
                            _endPoint.Address);
                    }

                    return ConnectionAttemptStatus.Fail;
                }
            });
        }

        private void ConnectRequestCallback(IAsyncResult asyncResult)
        {
            try
            {
                // Any other state object yields null. Nothing is signalled, and OpenAsync times
                // out.
                BluetoothClient client = asyncResult.AsyncState as BluetoothClient;

                if (client != null)
                {
                    client.EndConnect(asyncResult);
                    _socketIsConnectedEvent.Set();
                }
            }
            catch (SocketException socketException)
            {
                // No Set here. OpenAsync finds the exception only after its wait times out.
                _socketException = socketException;
            }
            catch (ObjectDisposedException)
            {
                using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
                {
                    _bluetoothLogger.Warn(
                        "Не удалось установить соединение, т.к. объект Socket уже закрыт.");
                }
            }
            catch (Exception exception)
            {
                using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
                {
                    _bluetoothLogger.Error(
                        exception,
                        "Непредвиденная ошибка при установке Bluetooth-соединения");
                }
            }
        }

        private ConnectionAttemptStatus ConvertSocketExceptionToStatus(SocketError socketError)
        {
            // For example, HostDown becomes UsedByAnotherHost; any code not listed becomes Fail.
            switch (socketError)
            {
                case SocketError.NetworkUnreachable:
                    return ConnectionAttemptStatus.NeedReAuthorize;
                
                case SocketError.AddressAlreadyInUse:
                    return ConnectionAttemptStatus.UsedByAnotherAppplication;
                
                case SocketError.HostDown:
                    return ConnectionAttemptStatus.UsedByAnotherHost;
                
                case SocketError.InvalidArgument:
                    return ConnectionAttemptStatus.BluetoothAdapterFatalError;

                default:
                    return ConnectionAttemptStatus.Fail;
            }
        }

        public void Close()
        {
            if (_stream != null)
            {
                _stream.Close();
                _stream = null;
            }

            if (_client != null)
            {
                _client.Close();
                _client = null;
            }

            // Wakes an OpenAsync that is still waiting. It then sees _client as null and returns
            // Fail.
            _socketIsConnectedEvent?.Set();
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            try
            {
                // If no open has succeeded, _stream is null and the resulting exception is handled
                // by the catch below.
                return _stream.Read(buffer, offset, count);
            }
            catch (Exception exception)
            {
                using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
                {
                    _bluetoothLogger.Error(exception, "Ошибка ввода-вывода при чтении данных.");
                }

                RaiseDataError();
                // A failed read returns 0, the same value as end of stream, so DataError is what
                // tells the two apart.
                return 0;
            }
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            try
            {
                _stream.Write(buffer, offset, count);
            }
            catch (Exception exception)
            {
                using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
                {
                    _bluetoothLogger.Error(exception, "Ошибка ввода-вывода при записи данных.");
                }

                // The failure is reported only through DataError; the caller sees a normal return.
                RaiseDataError();
            }
        }

        protected virtual void RaiseDataError()
        {
            // Copying to a local prevents a NullReferenceException if a handler is removed
            // concurrently.
            EventHandler handler = DataError;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
