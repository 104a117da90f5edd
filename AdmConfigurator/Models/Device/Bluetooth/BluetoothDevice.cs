/*
 * Drives one Bluetooth device from its address to an open connection and reports each stage
 * through ConnectionAttemptStatusChanged. OpenConnectionAsync marks the device active and runs
 * OpenConnectionInternalAsync. That pass pairs the device if it is not authenticated, then calls
 * ConnectDevice, which retries Connection.OpenAsync a bounded number of times. A NeedReAuthorize
 * result leads to one more pass that first unpairs the device. CloseConnection clears the shared
 * _isConnectionActive flag, which the open path checks before starting and around each connect
 * retry so that a pending open gives up. A DataError from the connection is passed on as
 * ConnectionLost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device.Core;
using AdmConfigurator.Models.Device.Core.Adapter;
using AdmConfigurator.Models.Logging;
using NLog;
using InTheHand.Net;
using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;

namespace AdmConfigurator.Models.Device.Bluetooth
{
    /// <summary>
    /// Implements IDevice over a single BluetoothAddress; the Connection is created once in the
    /// constructor and reused for every open attempt.
    /// </summary>
    internal class BluetoothDevice : IDevice
    {
        private readonly ILogger _bluetoothLogger = NLog.LogManager.GetLogger("BluetoothLogger");

        /// <summary>
        /// Both loops allow five tries 3000 ms apart, and the pause also follows the last failed
        /// try, so a fully failed pairing spends about 15 s in pauses alone.
        /// </summary>
        private const int PairingMaxTryCount = 5;
        private const int PairingTryTimeoutMilliseconds = 3000;
        private const int ConnectionMaxTryCount = 5;
        private const int ConnectionTryTimeoutMilliseconds = 3000;

        /// <summary>
        /// Failure counts per status for the current ConnectDevice round; only the statuses seeded
        /// by ConstructConnectionErrorCounters are counted.
        /// </summary>
        private readonly Dictionary<ConnectionAttemptStatus, int> _connectionErrorCounters;
        /// <summary>
        /// A counted status stops the retry loop once it has occurred more than this many times,
        /// which is on its third occurrence.
        /// </summary>
        private const int ConnectionErrorCountThreshold = 2;
        private readonly BluetoothAddress _address;
        /// <summary>
        /// Set to true by OpenConnectionAsync and to false by CloseConnection; volatile so that a
        /// close made on another thread is seen by an open loop that is already running.
        /// </summary>
        private volatile bool _isConnectionActive = false;

        public IConnection Connection { get; private set; }

        public event EventHandler<ConnectionAttemptStatusChangedArgs> ConnectionAttemptStatusChanged;
        public event EventHandler ConnectionLost;

        public BluetoothDevice(string address)
        {
            _address = BluetoothAddress.Parse(address);
            _connectionErrorCounters = ConstructConnectionErrorCounters();
            _isConnectionActive = false;

            Connection = new BluetoothConnection(_address);
            // OnConnectionDataError turns any data error on this connection into the
            // ConnectionLost event.
            Connection.DataError += OnConnectionDataError;
        }

        public Task<bool> OpenConnectionAsync()
        {
            // This must be set before the internal open, which returns false at once while the
            // flag is false.
            _isConnectionActive = true;
            return OpenConnectionInternalAsync(false);
        }

        /// <summary>
        /// Закрытие соединения
        /// </summary>
        public void CloseConnection()
        {
            try
            {
                // Cleared first so that an open still running on another task stops at its next
                // check instead of reconnecting after this close.
                _isConnectionActive = false;

                if (Connection != null)
                {    
                    // Unsubscribed before closing, so data errors from the closing connection no
                    // longer raise ConnectionLost.
                    Connection.DataError -= OnConnectionDataError;
                    Connection.Close();

                    // Each log call is wrapped in a ScopedMappedLogicalContext with ConnectionType
                    // set to BT, which is disposed right after the call.
                    using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
                    {
                        _bluetoothLogger.Info("Connection successfull closed. Address: {0}", _address);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from the unsubscription or from Close is logged here and not
                // rethrown to the caller.
                using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
                {
                    _bluetoothLogger.Error(ex, "Ошибка при освобождении ресурсов устройства. Адрес: {0}", _address);
                }
            }
        }

        /// <summary>
        /// Runs one open pass: cancellation check, Start event, unpairing on a retry, pairing if
        /// needed, then the connect loop. The flag is true only when ConnectDevice calls back after
        /// NeedReAuthorize, and ConnectDevice does not call back when the flag is set, so the
        /// recursion goes at most one level deep.
        /// </summary>
        private async Task<bool> OpenConnectionInternalAsync(bool isRetryCauseOfNetworUnreachable = false)
        {
            if (!_isConnectionActive)
            {
                using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
                {
                    _bluetoothLogger.Info($"Connection to {_address} cancelled #2");
                }

                // A cancelled open returns false without raising a Fail event.
                return false;
            }

            RaiseConnectionAttemptStatusChanged(ConnectionAttemptStatus.Start);

            if (isRetryCauseOfNetworUnreachable)
            {
                // On the retry pass the device is unpaired first so that it can be paired again
                // below; if unpairing fails, the pass reports Fail.
                RaiseConnectionAttemptStatusChanged(ConnectionAttemptStatus.NeedReAuthorize);

                if (!UnPairDevice())
                {
                    using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
                    {
                        _bluetoothLogger.Warn("Can't unpair device. Address: {0}", _address);    
                    }

                    RaiseConnectionAttemptStatusChanged(ConnectionAttemptStatus.Fail);
                    return false;
                }
            }

            // Read after the optional unpair step; a device that is already authenticated skips
            // pairing and goes straight to the connect loop.
            var deviceInfo = new BluetoothDeviceInfo(_address);

            //пытаемся спарить только если устройство не спарено
            if (!deviceInfo.Authenticated)
            {
                bool pairingSuccess = await PairDevice(PairingMaxTryCount, PairingTryTimeoutMilliseconds);
                if (!pairingSuccess)
                {
                    using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
                    {
                        _bluetoothLogger.Warn("Can't pair during {0} tryings", PairingMaxTryCount);
                    }

                    RaiseConnectionAttemptStatusChanged(ConnectionAttemptStatus.Fail);
                    return false;
                }
            }

            return await ConnectDevice(ConnectionMaxTryCount, ConnectionTryTimeoutMilliseconds, isRetryCauseOfNetworUnreachable);
        }

        /// <summary>
        /// Пару для устройства
        /// </summary>
        private async Task<bool> PairDevice(int tryMaxCount, int tryTimeoutMilliseconds)
        {
            try
            {
                using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
                {
                    _bluetoothLogger.Info("Start device pairing, address {0}...", _address);
                }

                // tryCount starts at 0 and is sent with each AuthorizationTry event, so with
                // tryMaxCount 5 the tries are numbered 0 to 4.
                int tryCount = 0;
                bool pairingSuccess;
                do
                {
                    using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
                    {
                        _bluetoothLogger.Info("Pairing try #{0}...", tryCount);
                    }

                    RaiseConnectionAttemptStatusChanged(ConnectionAttemptStatus.AuthorizationTry, tryCount);

                    // PairRequest is called with a null PIN; a result of 0 counts as success, and
                    // any other value is logged as the error code before the next try.
                    int errorCode = BluetoothSecurity.PairRequest(_address, null);
                    pairingSuccess = errorCode == 0;
                    if (pairingSuccess)
                    {
                        using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
                        {
                            _bluetoothLogger.Info("Pairing #{0} successfull address {1}", tryCount, _address);

                            return true;
                        }
                    }

                    using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
                    {
                        _bluetoothLogger.Info("Pairing failed #{0} address {1}. ErrorCode: {2}", tryCount, _address, errorCode);
                    }
                    
                    tryCount++;
                    // This pause follows every failed try, including the last one, before the loop
                    // condition ends the loop.
                    await Task.Delay(tryTimeoutMilliseconds);
                } 
                while (!pairingSuccess && tryCount < tryMaxCount);

                return pairingSuccess;
            }
            catch (Exception ex)
            {
                // An exception from any pairing call ends all remaining tries and counts as a
                // failure.
                using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
                {
                    _bluetoothLogger.Error(ex, "Error during pairing process");
                }
                return false;
            }
        }

        /// <summary>
        /// Removes the device's pairing; a false result from RemoveDevice or any exception makes
        /// the retry pass fail.
        /// </summary>
        private bool UnPairDevice()
        {
            try
            {
                using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
                {
                    _bluetoothLogger.Info("Trying to unpair device. Address: {0}", _address);
                }
                
                return BluetoothSecurity.RemoveDevice(_address);
            }
            catch (Exception ex)
            {
                using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
                {
                    _bluetoothLogger.Error(ex, "Error during unpairing device. Address: {0}", _address);
                }

                return false;
            }
        }

        /// <summary>
        /// Calls Connection.OpenAsync up to tryMaxCount times, closing the connection and pausing
        /// tryTimeoutMilliseconds after each failure. It stops early on success, on cancellation,
        /// on NeedReAuthorize or when a counted error passes its threshold. Example with 5 tries:
        /// the attempts are numbered 0 to 4, and if all of them fail, tryCount ends at 5.
        /// </summary>
        private async Task<bool> ConnectDevice(int tryMaxCount, int tryTimeoutMilliseconds, bool isRetryCauseOfNeedReAuthorize)
        {
            int tryCount = 0;
            bool connectionSuccess = false;

            ConnectionAttemptStatus connectionAttemptStatus = ConnectionAttemptStatus.Fail;

            // The counters restart from zero for every round, including the retry pass, so
            // threshold counts never carry over from one round to the next.
            ResetConnectionErrorCounters();

            do
            {
                using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
                {
                    _bluetoothLogger.Info("Connecting try #{0}. Address: {1}.", tryCount, _address);
                }
                
                RaiseConnectionAttemptStatusChanged(ConnectionAttemptStatus.ConnectionTry, tryCount);
                // OpenAsync receives the try number; its returned status drives both the success
                // check and CanContinueConnection.
                connectionAttemptStatus = await Connection.OpenAsync(tryCount);
                connectionSuccess = connectionAttemptStatus == ConnectionAttemptStatus.Success;

                // This exits without a pause, and connectionAttemptStatus keeps the status that
                // stopped the loop for the reporting below.
                if (!CanContinueConnection(connectionAttemptStatus))
                    break;

                //только если не достигли максимального количества попыток и не удачное соединение
                //ставим паузу и делаем повторную попытку подключиться
                if (!connectionSuccess && tryCount < tryMaxCount)
                {
                    // Closed before the next try so that each OpenAsync call starts from a closed
                    // connection.
                    Connection.Close();

                    // Checked after the close so that a cancelled open does not wait out the
                    // pause.
                    if (!_isConnectionActive)
                        break;

                    tryCount++;
                    await Task.Delay(tryTimeoutMilliseconds);
                }
            }
            while (_isConnectionActive && !connectionSuccess && tryCount < tryMaxCount);

            // Cancellation overrides any result, so even a successful open returns false here if
            // CloseConnection ran in the meantime.
            if (!_isConnectionActive)
            {
                using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
                {
                    _bluetoothLogger.Info($"Connection to {_address} cancelled #1");
                }

                return false;
            }

            // NeedReAuthorize on the first pass starts one more full pass that unpairs, pairs and
            // connects; on that second pass the same status is reported as the failure instead.
            bool isNeedTryOpen = connectionAttemptStatus == ConnectionAttemptStatus.NeedReAuthorize;
            // unreachable network costil
            if (!isRetryCauseOfNeedReAuthorize && isNeedTryOpen)
            {
                using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
                {
                    _bluetoothLogger.Info("Try reopen connection cause of SocketError.UnreachableNetwork. Address: {0}", _address);
                }
                
                return await OpenConnectionInternalAsync(true);
            }
            else
            {
                if (!connectionSuccess)
                {
                    using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
                    {
                        _bluetoothLogger.Warn("Can't connect during {0} tryings", ConnectionMaxTryCount);
                    }

                    // A failure reports the last status returned by OpenAsync, such as
                    // UsedByAnotherHost, so handlers see why the connect failed.
                    RaiseConnectionAttemptStatusChanged(connectionAttemptStatus);
                }
                else
                {
                    RaiseConnectionAttemptStatusChanged(ConnectionAttemptStatus.Success);
                }
            }

            return connectionSuccess;
        }

        /// <summary>
        /// Decides whether the retry loop may go on after a status. NeedReAuthorize always stops
        /// it, and a counted status stops it once its counter exceeds
        /// ConnectionErrorCountThreshold; any other status lets it go on. Example:
        /// UsedByAnotherAppplication on tries 0, 1 and 2 raises its counter to 1, 2 and then 3, and
        /// the third one returns false.
        /// </summary>
        private bool CanContinueConnection(ConnectionAttemptStatus connectionAttemptStatus)
        {
            if (connectionAttemptStatus.Equals(ConnectionAttemptStatus.NeedReAuthorize))
            {
                return false;
            } 
            else if (_connectionErrorCounters.ContainsKey(connectionAttemptStatus))
            {
                _connectionErrorCounters[connectionAttemptStatus]++;
                if (_connectionErrorCounters[connectionAttemptStatus] > ConnectionErrorCountThreshold)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Seeds the three counted statuses; a status left out of this dictionary is never limited
        /// by the threshold.
        /// </summary>
        private Dictionary<ConnectionAttemptStatus, int> ConstructConnectionErrorCounters()
        {
            return new Dictionary<ConnectionAttemptStatus, int>()
            {
                { ConnectionAttemptStatus.UsedByAnotherHost, 0 },
                { ConnectionAttemptStatus.UsedByAnotherAppplication, 0 },
                { ConnectionAttemptStatus.BluetoothAdapterFatalError, 0 },
            };
        }

        private void ResetConnectionErrorCounters()
        {
            // The keys are copied to a list first so the dictionary is not written to while its
            // key collection is being enumerated.
            foreach (var errorType in _connectionErrorCounters.Keys.ToList())
            {
                _connectionErrorCounters[errorType] = 0;
            }
        }

        /// <summary>
        /// Any DataError from the connection is reported as ConnectionLost, without further checks.
        /// </summary>
        private void OnConnectionDataError(object sender, EventArgs e)
        {
            RaiseConnectionLost();
        }

        protected virtual void RaiseConnectionAttemptStatusChanged(ConnectionAttemptStatus status, object parameter = null)
        {
            // Copying the delegate to a local first avoids a null call if the last handler
            // unsubscribes between the check and the call.
            EventHandler<ConnectionAttemptStatusChangedArgs> raiseEvent 
                = ConnectionAttemptStatusChanged;
            if (raiseEvent != null)
            {
                // Every event carries AdapterType.Bluetooth, and parameter holds the try number
                // for AuthorizationTry and ConnectionTry.
                raiseEvent(this, new ConnectionAttemptStatusChangedArgs(AdapterType.Bluetooth, status, parameter));
            }
        }

        protected virtual void RaiseConnectionLost()
        {
            EventHandler raiseEvent
                = ConnectionLost;
            if (raiseEvent != null)
            {
                raiseEvent(this, EventArgs.Empty);
            }
        }
    }
}
