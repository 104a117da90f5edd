/*
 * Connects to a remote device through a server over TCP. It opens an AdmRcConnection, sends a
 * 33-byte identification packet holding the imei as packed BCD plus the password, and then reads
 * 5-byte status replies. While the server reports the device as waiting, a timer writes a
 * keep-alive byte every three minutes and reads block with no timeout. A Connected status switches
 * the read timeout to 90 s and reports success. Each stage is announced through
 * ConnectionAttemptStatusChanged, and any connection read or write error is turned into
 * ConnectionLost until CloseConnection unsubscribes.
 */
using System;
using System.Text;
using System.Timers;
using System.Threading.Tasks;
using NLog;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device.Core;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.Models.Device.Core.Adapter;
using Timer = System.Timers.Timer;
using AdmConfigurator.Models.Logging;

namespace AdmConfigurator.Models.Device.Remote
{
    class AdmRcDevice : IDevice
    {
        /// <summary>
        /// Interval of the auto-resetting keep-alive timer while waiting: 180000 ms, three minutes.
        /// </summary>
        public const int KeepAliveTimeoutMs = 180000;
        public const byte KeepAliveByte = 0xAA;
        private const int AdmRcImeiMaxSize = 8;     // 16 chars
        private const int AdmRcPasswordMaxSize = 8;
        private const int AdmRcProtocolVersion = 1;
        /// <summary>
        /// Request layout: bytes 0-2 header, 3 packet type, 4 protocol version, 5 imei length, 6-13
        /// imei, 14 password length, 15-22 password; bytes 23-32 stay zero.
        /// </summary>
        private const int AdmRcConnectionRequestPacketSize = 33;
        /// <summary>
        /// Response layout: bytes 0-2 header, 3 packet type, 4 device status.
        /// </summary>
        private const int AdmRcConnectionResponsePacketSize = 5;
        private const int DeviceConnectionWaitTimeoutMs = 0;     // Wait until connection established by remote device
        private const int DeviceWorkReadTimeoutMs = 90000;
        /// <summary>
        /// Fills every nibble and byte not taken by a digit, so an odd digit count ends in a low
        /// nibble of 0xF.
        /// </summary>
        private const byte BcdPaddingbyte = 0xFF;
        private const char Char0 = '0';
        private const char Char9 = '9';
        private readonly byte[] _imei;
        private readonly byte[] _password;
        private readonly int _imeiSize;
        private readonly int _passwordSize;
        private readonly string _idLogString;
        private readonly byte[] _sendBuffer;
        private readonly byte[] _receiveBuffer;
        /// <summary>
        /// Checked by the Elapsed handler, which runs on a timer thread and can still fire after
        /// Stop, so no keep-alive byte goes out once waiting has ended.
        /// </summary>
        private volatile bool _isKeepAliveTimerActive;
        private readonly Timer _waitDeviceKeepAliveTimer;
        private readonly ILogger _remoteLogger = LogManager.GetLogger("RemoteLogger");

        public IConnection Connection { get; }

        public event EventHandler<ConnectionAttemptStatusChangedArgs> ConnectionAttemptStatusChanged;
        public event EventHandler ConnectionLost;

        public AdmRcDevice(string serverAddress, int serverPort, string imei, string password)
            : this(serverAddress, serverPort)
        {
            _imei = new byte[AdmRcImeiMaxSize];
            var imeiStr = Encoding.ASCII.GetBytes(imei);
            // A 15-digit imei gives (15+1)/2 = 8 bytes, the last with a 0xF low nibble; a
            // non-digit ends the conversion early and shortens the count.
            var requiredImeiBytesSize = StrToBcd(imeiStr, _imei, AdmRcImeiMaxSize);
            _imeiSize = requiredImeiBytesSize;


            var passwordBytes = Encoding.ASCII.GetBytes(password);
            _password = new byte[AdmRcPasswordMaxSize];
            // Longer passwords are truncated, e.g. 10 ASCII chars become the first 8 bytes with
            // size 8.
            _passwordSize = passwordBytes.Length > AdmRcPasswordMaxSize ? AdmRcPasswordMaxSize : passwordBytes.Length;
            Buffer.BlockCopy(passwordBytes, 0, _password, 0, _passwordSize);

            _idLogString = $"imei:'{imei}'";
        }

        protected AdmRcDevice(string serverAddress, int serverPort)
        {
            if (serverAddress == null)
                throw new ArgumentNullException(nameof(serverAddress));

            if (serverPort == 0)
                throw new ArgumentException($"{nameof(serverPort)} is 0");

            Connection = new AdmRcConnection(serverAddress, serverPort);
            _sendBuffer = new byte[AdmRcConnectionRequestPacketSize];
            _receiveBuffer = new byte[AdmRcConnectionResponsePacketSize];
            // AutoReset repeats Elapsed every interval until Stop is called.
            _waitDeviceKeepAliveTimer = new Timer(KeepAliveTimeoutMs) { AutoReset = true };
        }

        public async Task<bool> OpenConnectionAsync()
        {
            try
            {
                RaiseConnectionAttemptStatusChanged(ConnectionAttemptStatus.Start);
                // From here on, any read or write failure, including those during the handshake,
                // also raises ConnectionLost.
                Connection.DataError += OnDataError;

                _waitDeviceKeepAliveTimer.Elapsed += WaitDeviceKeepAliveTimerOnElapsed;

                // Timeout 0 is stored before the socket exists and applied by OpenAsync, so the
                // handshake reads wait with no limit.
                SetConnectionReadTimeout(DeviceConnectionWaitTimeoutMs);

                // Open connection
                var remoteServerConnectionStatus = await Connection.OpenAsync(DeviceConnectionWaitTimeoutMs);
                if (remoteServerConnectionStatus != ConnectionAttemptStatus.Success)
                {
                    using (new ScopedMappedLogicalContext(LogContextMember.ConnectionType, ConnectionLogPrefix.Remote))
                    {
                        _remoteLogger.Info($"Connection to server for ID '{_idLogString}' failed");
                    }

                    RaiseConnectionAttemptStatusChanged(ConnectionAttemptStatus.RemoteServerConnectionError);
                    return false;
                }

                RaiseConnectionAttemptStatusChanged(ConnectionAttemptStatus.RemoteServerIdentification);

                // identify on server
                BuildFirstPacket();
                Connection.Write(_sendBuffer, 0, AdmRcConnectionRequestPacketSize);

                // One Read must deliver the whole 5-byte reply; a shorter count, including the 0
                // from a closed stream or read error, ends identification.
                var bytesRead = Connection.Read(_receiveBuffer, 0, AdmRcConnectionResponsePacketSize);
                if (bytesRead != AdmRcConnectionResponsePacketSize)
                {
                    using (new ScopedMappedLogicalContext(LogContextMember.ConnectionType, ConnectionLogPrefix.Remote))
                    {
                        _remoteLogger.Info($"Server identification for failed. Bytes count is not correct: " +
                                $"{bytesRead}/{AdmRcConnectionResponsePacketSize}");
                    }

                    RaiseConnectionAttemptStatusChanged(ConnectionAttemptStatus.RemoteServerIdentificationError);
                    return false;
                }

                AdmRcDeviceStatus deviceStatus;
                var responsePacketType = ProcessConnectionResponse(out deviceStatus);

                if (responsePacketType == AdmRcPacketType.DeviceStatus && deviceStatus == AdmRcDeviceStatus.Wait)
                {
                    RaiseConnectionAttemptStatusChanged(ConnectionAttemptStatus.RemoteDeviceWait);

                    // wait connection from device
                    // install device KA timer and keep read connection

                    _isKeepAliveTimerActive = true;
                    // Keeps the idle link alive while reads below block for as long as the device
                    // takes to connect.
                    _waitDeviceKeepAliveTimer.Start();

                    // Each new reply is re-parsed; the loop ends on a short read or on any reply
                    // other than a Wait status, e.g. 'N','R','C',1,1 ends it as Connected.
                    while (responsePacketType == AdmRcPacketType.DeviceStatus && deviceStatus == AdmRcDeviceStatus.Wait)
                    {
                        bytesRead = Connection.Read(_receiveBuffer, 0, AdmRcConnectionResponsePacketSize);
                        if (bytesRead != AdmRcConnectionResponsePacketSize)
                            break;

                        responsePacketType = ProcessConnectionResponse(out deviceStatus);
                    }

                    // Clearing the flag before Stop suppresses an Elapsed call that is already
                    // queued.
                    _isKeepAliveTimerActive = false;
                    _waitDeviceKeepAliveTimer.Stop();
                }

                ConnectionAttemptStatus connectionStatus;
                string logStr;

                if (responsePacketType == AdmRcPacketType.DeviceStatus && deviceStatus == AdmRcDeviceStatus.Connected)
                {
                    // Once the device is connected, reads are limited to 90 s instead of waiting
                    // forever.
                    SetConnectionReadTimeout(DeviceWorkReadTimeoutMs);

                    connectionStatus = ConnectionAttemptStatus.Success;
                    logStr = $"Success. Device with ID '{_idLogString}' is connected to server";

                    RaiseConnectionAttemptStatusChanged(ConnectionAttemptStatus.Success);
                }
                else
                {
                    // Every non-Connected outcome lands here, such as a short read while waiting,
                    // a wrong header, another packet type or an unknown status, and each is
                    // reported as the wait having expired.
                    connectionStatus = ConnectionAttemptStatus.Fail;
                    logStr = $"Fail. Waiting for device with IIDMEI '{_idLogString}' timeout is expired";

                    RaiseConnectionAttemptStatusChanged(ConnectionAttemptStatus.RemoteDeviceWaitTimeoutExpired);
                }

                using (new ScopedMappedLogicalContext(LogContextMember.ConnectionType, ConnectionLogPrefix.Remote))
                {
                    _remoteLogger.Info(logStr);
                }

                return connectionStatus == ConnectionAttemptStatus.Success;
            }
            catch (Exception ex)
            {
                using (new ScopedMappedLogicalContext(LogContextMember.ConnectionType, ConnectionLogPrefix.Remote))
                {
                    _remoteLogger.Error(ex, $"Connection open for ID: {_idLogString}. Unknown error");
                }

                RaiseConnectionAttemptStatusChanged(ConnectionAttemptStatus.Fail);
                return false;
            }
            finally
            {
                try
                {
                    // Runs on every exit path, so the timer is unhooked and disposed whatever the
                    // outcome.
                    _isKeepAliveTimerActive = false;

                    _waitDeviceKeepAliveTimer.Elapsed -= WaitDeviceKeepAliveTimerOnElapsed;
                    _waitDeviceKeepAliveTimer.Dispose();
                }
                catch (Exception ex)
                {
                    using (new ScopedMappedLogicalContext(LogContextMember.ConnectionType, ConnectionLogPrefix.Remote))
                    {
                        _remoteLogger.Error(ex, $"Connection KA timer dispose error. ID: {_idLogString}");
                    }
                }
            }
        }

        public void CloseConnection()
        {
            try
            {
                if (Connection != null)
                {
                    // Unsubscribing first means errors on this connection no longer raise
                    // ConnectionLost.
                    Connection.DataError -= OnDataError;
                    Connection.Close();
                    using (new ScopedMappedLogicalContext(LogContextMember.ConnectionType, ConnectionLogPrefix.Remote))
                    {
                        _remoteLogger.Info($"Connection successfully closed. ID: {_idLogString}");
                    }
                }
            }
            catch (Exception ex)
            {
                using (new ScopedMappedLogicalContext(LogContextMember.ConnectionType, ConnectionLogPrefix.Remote))
                {
                    _remoteLogger.Error(ex, $"Connection close error. ID: {_idLogString}");
                }
            }
        }

        private static readonly byte[] AdmRcHeader = {(byte)'N', (byte)'R', (byte)'C'};

        private void BuildFirstPacket()
        {
            // Zeroing all 33 bytes leaves unused imei and password slots and trailing bytes 0,
            // since only the used lengths are copied in.
            SetMemory(_sendBuffer, 0, _sendBuffer.Length);

            Buffer.BlockCopy(AdmRcHeader,   0, _sendBuffer, 0, AdmRcHeader.Length);      // header
            _sendBuffer[3] = (byte)AdmRcPacketType.Connection;                           // type
            _sendBuffer[4] = (byte)AdmRcProtocolVersion;                                 // proto ver
            _sendBuffer[5] = (byte)_imeiSize;                                            // imeiSize - 8 bytes
            // Copies only _imeiSize bytes, so the 0xFF padding of _imei is not sent; the slot
            // stays 8 bytes wide.
            Buffer.BlockCopy(_imei, 0, _sendBuffer, 6, _imeiSize);                       // imei

            if (_password != null)
            {
                // The password length sits at the fixed offset 14 after the 8-byte imei slot,
                // whatever the actual imei length.
                _sendBuffer[14] = (byte)_passwordSize;                               // pwdSize
                Buffer.BlockCopy(_password, 0, _sendBuffer, 15, _passwordSize);      // pwd
            }

            var logStr = $"ADM-RC. -> PT: {AdmRcPacketType.Connection}";
            using (new ScopedMappedLogicalContext(LogContextMember.ConnectionType, ConnectionLogPrefix.Remote))
            {
                _remoteLogger.Info(logStr);
            }
        }

        private void SetMemory(byte[] buffer, byte value, int size)
        {
            for (int i = 0; i < size; i++)
            {
                buffer[i] = value;
            }
        }

        /// <summary>
        /// Returns DeviceStatus only for a reply starting with 'N','R','C' and type 1; otherwise
        /// returns Unknown with status Unknown. For example, 'N','R','C',1,0 yields Wait, and
        /// 'N','R','C',1,7 yields DeviceStatus with status Unknown.
        /// </summary>
        private AdmRcPacketType ProcessConnectionResponse(out AdmRcDeviceStatus deviceStatus)
        {
            deviceStatus = AdmRcDeviceStatus.Unknown;

            for (int i = 0; i < AdmRcHeader.Length; i++)
            {
                if (_receiveBuffer[i] != AdmRcHeader[i])
                    return AdmRcPacketType.Unknown;
            }

            var responsePacketType = (AdmRcPacketType)_receiveBuffer[3];
            var logStr = $"ADM-RC. <- PT: {responsePacketType}";
            using (new ScopedMappedLogicalContext(LogContextMember.ConnectionType, ConnectionLogPrefix.Remote))
            {
                _remoteLogger.Info(logStr);
            }

            // Other packet types are logged above but reported as Unknown, which ends the wait
            // loop and fails the attempt.
            if (responsePacketType != AdmRcPacketType.DeviceStatus)
                return AdmRcPacketType.Unknown;

            var deviceStatusValue = (AdmRcDeviceStatus)_receiveBuffer[4];
            // Status bytes other than 0 and 1 leave the status Unknown.
            if (deviceStatusValue == AdmRcDeviceStatus.Wait || deviceStatusValue == AdmRcDeviceStatus.Connected)
                deviceStatus = deviceStatusValue;

            logStr = $"ADM-RC. <- DS: {deviceStatus}";
            using (new ScopedMappedLogicalContext(LogContextMember.ConnectionType, ConnectionLogPrefix.Remote))
            {
                _remoteLogger.Info(logStr);
            }
            return responsePacketType;
        }

        /// <summary>
        /// Translates the connection's read or write error into ConnectionLost for the device's
        /// listeners.
        /// </summary>
        private void OnDataError(object sender, EventArgs eventArgs)
        {
            RaiseConnectionLost();
        }

        protected virtual void RaiseConnectionAttemptStatusChanged(ConnectionAttemptStatus status)
        {
            ConnectionAttemptStatusChanged?.Invoke(this, new ConnectionAttemptStatusChangedArgs(AdapterType.Remote, status, null));
        }

        protected virtual void RaiseConnectionLost()
        {
            ConnectionLost?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Has effect only when Connection is an AdmRcConnection; for any other IConnection it does
        /// nothing.
        /// </summary>
        private void SetConnectionReadTimeout(int deviceConnectionWaitTimeoutMs)
        {
            (Connection as AdmRcConnection)?.SetReadTimeout(deviceConnectionWaitTimeoutMs);
        }

        /// <summary>
        ///  Converts ANSII string to BCD
        /// </summary>
        /// <remarks>
        /// String length must be correspond to destination buffer size.
        ///  BCD result example A0 59 25 F4
        /// Result will be pad with 0xFF 
        /// </remarks>
        /// <returns>Buffer copied</returns>
        private int StrToBcd(byte[] strBytes, byte[] data, int dataLen)
        {
            int i = 0; // source position
            if (strBytes != null && data != null)
            {
                // Pre-filling with 0xFF leaves every byte the loop does not reach as padding.
                SetMemory(data, BcdPaddingbyte, dataLen);
                // Digits are consumed two per output byte, with an even source index going into
                // the high nibble and an odd one into the low nibble; conversion stops at the
                // first non-digit or when dataLen bytes are full, so digits beyond 2*dataLen are
                // dropped.
                for (int j = 0; i < strBytes.Length && j < dataLen; i++)
                {
                    if (strBytes[i] < Char0 || strBytes[i] > Char9) break;

                    byte val = (byte)(strBytes[i] - Char0);
                    if (0 != (i % 2))
                    {
                        // data[j] holds digit<<4 | 0x0F from the previous step; ANDing with
                        // 0xF0|val keeps the high nibble and replaces the 0xF by val, e.g. 0x1F &
                        // 0xF2 = 0x12.
                        data[j] = (byte)(data[j] & (0xF0 | val));  // fill low nibble
                        j++;
                    }
                    else
                    {
                        // The low nibble starts as 0xF so a final unpaired digit stays padded,
                        // e.g. '5' becomes 0x5F.
                        data[j] = (byte)((val << 4) | 0x0f); // fill high nibble
                    }
                }
            }

            // Gives the bytes used, rounded up for an odd digit count: "12345" stops with i = 5
            // and gives 3 bytes 12 34 5F; a first non-digit at index 2 gives 1; null input gives
            // 0.
            return (i + 1) / 2;
        }

        private void WaitDeviceKeepAliveTimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            // Writes one 0xAA byte per timer tick, only while the wait loop is running.
            if (_isKeepAliveTimerActive)
            {
                Connection.Write(new[] { KeepAliveByte }, 0, 1);

                using (new ScopedMappedLogicalContext(LogContextMember.ConnectionType, ConnectionLogPrefix.Remote))
                {
                    _remoteLogger.Info($"ADM-RC. -> {KeepAliveByte:X02}");
                }
            }
        }

        /// <summary>
        /// Values match byte 4 of a DeviceStatus reply; Unknown marks any status
        /// ProcessConnectionResponse does not accept.
        /// </summary>
        private enum AdmRcDeviceStatus
        {
            Wait = 0,
            Connected = 1,
            Unknown = 255
        }

        /// <summary>
        /// Values match byte 3 of a packet; Unknown marks a reply with a bad header or an unhandled
        /// type.
        /// </summary>
        private enum AdmRcPacketType
        {
            Connection = 0,
            DeviceStatus = 1,
            Unknown = 255
        }
    }
}
