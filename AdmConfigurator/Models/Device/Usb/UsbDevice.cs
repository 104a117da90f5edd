/*
 * Device reached through one UsbConnection on a named serial port; the connection is created once
 * and reused by every open. OpenConnectionAsync reports Start, then makes up to five open
 * attempts, reporting each attempt's status through ConnectionAttemptStatusChanged. It returns
 * whether one of them succeeded.
 */
using System;
using System.IO.Ports;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device.Core;
using AdmConfigurator.Models.Device.Core.Adapter;
using AdmConfigurator.Models.Logging;
using NLog;

namespace AdmConfigurator.Models.Device.Usb
{
	internal class UsbDevice : IDevice
	{
		private const int ConnectionMaxTryCount = 5;
		private const int OpenTryTimeoutMilliseconds = 500;
		public IConnection Connection { get; private set; }
		public event EventHandler<ConnectionAttemptStatusChangedArgs> ConnectionAttemptStatusChanged;
		public event EventHandler ConnectionLost;
		private readonly ILogger _usbLogger = LogManager.GetLogger("UsbLogger");
		private readonly string _address;

		public UsbDevice(string serialPortName)
		{
			_address = serialPortName;
			Connection = new UsbConnection(_address);
		}

		public async Task<bool> OpenConnectionAsync()
		{
			using (new ScopedMappedLogicalContext("ConnectionType", "USB"))
			{
				_usbLogger.Info("Opening connection to address: {0}...", _address);
			}

			var connectionStatus = ConnectionAttemptStatus.Start;
			RaiseConnectionAttemptStatusChanged(connectionStatus);

			var tryCount = 0;
			// Built with 500 ms and called only between failed attempts.
			var smartDelay = new SmartDelay(OpenTryTimeoutMilliseconds);
			do
			{
				using (new ScopedMappedLogicalContext("ConnectionType", "USB"))
				{
					_usbLogger.Info("Connecting try #{0}. Address: {1}.", tryCount, _address);
				}
				// Any status other than Success, including a port used by another application,
				// leads to another attempt until five have failed.
				connectionStatus = await Connection.OpenAsync(tryCount);
				RaiseConnectionAttemptStatusChanged(connectionStatus);
				if (connectionStatus != ConnectionAttemptStatus.Success)
				{
					using (new ScopedMappedLogicalContext("ConnectionType", "USB"))
					{
						_usbLogger.Info("Connection failed on try #{0} cause socket error. Address: {1}.", tryCount, _address);
					}
					smartDelay.SleepIfNeed();
					// Counting starts at 0, so a success on the third attempt logs try #2. After
					// five failures tryCount is 5 and the loop ends.
					tryCount++;
				}
			}
			while (connectionStatus != ConnectionAttemptStatus.Success && tryCount < ConnectionMaxTryCount);

			if (connectionStatus != ConnectionAttemptStatus.Success)
			{
				using (new ScopedMappedLogicalContext("ConnectionType", "USB"))
				{
					_usbLogger.Warn("Can't connect during {0} tryings. Address: {1}", ConnectionMaxTryCount, _address);
				}
				return false;
			}

			using (new ScopedMappedLogicalContext("ConnectionType", "USB"))
			{
				_usbLogger.Info("Connection successfull on try #{0}. Address: {1}", tryCount, _address);
			}
			return true;
		}

		/// <summary>
		/// The success message is logged whenever Close returns; Close returns at once if the port
		/// was never opened.
		/// </summary>
		public void CloseConnection()
		{
			Connection.Close();
			using (new ScopedMappedLogicalContext("ConnectionType", "USB"))
			{
				_usbLogger.Info("Connection successfull closed. Address: {0}.", _address);
			}
		}

		protected virtual void RaiseConnectionAttemptStatusChanged(ConnectionAttemptStatus status)
		{
			var handler = ConnectionAttemptStatusChanged;
			handler?.Invoke(this, new ConnectionAttemptStatusChangedArgs(AdapterType.Usb, status));
		}

		protected virtual void RaiseConnectionLost()
		{
			var handler = ConnectionLost;
			handler?.Invoke(this, EventArgs.Empty);
		}
	}
}
