/*
 * Wraps a TCP client as an IConnection for the remote link. OpenAsync creates a new TcpClient with
 * Nagle disabled and the stored timeout as both send and receive timeout, connects it and keeps
 * its NetworkStream. Read and Write pass straight to that stream and catch its exceptions.
 * Failures are logged and signalled through DataError, and Read also signals a zero-byte read.
 * SetReadTimeout may be called before or after opening, and Close releases stream and client so
 * DataAvailable is false again.
 */
using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device.Core;
using AdmConfigurator.Models.Logging;
using NLog;

namespace AdmConfigurator.Models.Device.Remote
{
    class AdmRcConnection : IConnection
    {
        /// <summary>
        /// 90 s, used for both send and receive timeouts until SetReadTimeout replaces it.
        /// </summary>
        private const int NetworkTimeoutDefaultMs = 90000;
        private readonly ILogger _remoteLogger = LogManager.GetLogger("RemoteLogger");
        private readonly string _address;
        private readonly int _port;
        /// <summary>
        /// Holds the latest SetReadTimeout value so that a timeout set before OpenAsync still
        /// reaches the new socket, where it also becomes the send timeout.
        /// </summary>
        private int _socketReceiveTimeout = NetworkTimeoutDefaultMs;
        private TcpClient _client;
        private NetworkStream _stream;

        public event EventHandler DataError;

        /// <summary>
        /// Reports false when no stream exists, i.e. before a successful OpenAsync or after Close.
        /// </summary>
        public bool DataAvailable => _stream?.DataAvailable ?? false;

        public AdmRcConnection(string address, int port)
        {
            _address = address;
            _port = port;
        }

        public async Task<ConnectionAttemptStatus> OpenAsync(int tryCount)
        {
            try
            {
                _client = new TcpClient();
                // Disabling Nagle's algorithm sends small packets, such as a single keep-alive
                // byte, without waiting to coalesce them.
                _client.Client.NoDelay = true;
                _client.Client.SendTimeout = _socketReceiveTimeout;
                _client.Client.ReceiveTimeout = _socketReceiveTimeout;

                await _client.ConnectAsync(_address, _port);

                _stream = _client.GetStream();

                return ConnectionAttemptStatus.Success;
            }
            catch (Exception ex)
            {
                using (new ScopedMappedLogicalContext(LogContextMember.ConnectionType, ConnectionLogPrefix.Remote))
                {
                    _remoteLogger.Info(ex, $"Opening TCP connection to '{_address}:{_port}' failed");
                }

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
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            try
            {
                // Throws NullReferenceException when nothing is open, which the catch below turns
                // into a logged error and a DataError.
                var bytesRead = _stream.Read(buffer, offset, count);

                // A zero-byte read means the peer closed the stream, so DataError is raised while
                // 0 is still returned.
                if (bytesRead == 0)
                    RaiseDataError();

                return bytesRead;
            }
            catch (Exception ex)
            {
                using (new ScopedMappedLogicalContext(LogContextMember.ConnectionType, ConnectionLogPrefix.Remote))
                {
                    _remoteLogger.Error(ex, "I/O: Read error");
                }

                RaiseDataError();

                // Callers see the same 0 for an I/O error as for a closed stream.
                return 0;
            }
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            try
            {
                _stream.Write(buffer, offset, count);
            }
            catch (Exception ex)
            {
                using (new ScopedMappedLogicalContext(LogContextMember.ConnectionType, ConnectionLogPrefix.Remote))
                {
                    _remoteLogger.Error(ex, "I/O: Write error");
                }

                RaiseDataError();
            }
        }

        /// <summary>
        /// A socket receive timeout of 0 means reads block indefinitely.
        /// </summary>
        public void SetReadTimeout(int timeoutMs)
        {
            _socketReceiveTimeout = timeoutMs;

            if (_client != null)
                _client.Client.ReceiveTimeout = _socketReceiveTimeout;
        }

        protected virtual void RaiseDataError()
        {
            DataError?.Invoke(this, EventArgs.Empty);
        }
    }
}
