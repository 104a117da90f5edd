/*
 * Serial port link to the device. OpenAsync opens the port on a background task with fixed
 * settings and maps failures to a ConnectionAttemptStatus, Read and Write pass through to the
 * port, and Close shuts it down. Read and Write catch any exception from the port, log it and
 * raise DataError; after a failure Read returns 0. Both the failed-open path and Close go through
 * SafeDisconnect. It uses reflection on private fields of the SerialPort internal stream to stop
 * that stream's event loop thread before the stream and the port are closed.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device.Core;
using AdmConfigurator.Models.Logging;
using NLog;

namespace AdmConfigurator.Models.Device.Usb
{
	internal class UsbConnection : IConnection
	{
		public event EventHandler DataError;
		
		/// <summary>
		/// False after Close, since Close clears the port reference.
		/// </summary>
		public bool DataAvailable => _serialPort != null && _serialPort.BytesToRead > 0;

		private readonly ILogger _usbLogger = LogManager.GetLogger("UsbLogger");
		/// <summary>
		/// Compared with SerialPortFixerException.ErrorCode to tell a port held by another
		/// application apart from other failures.
		/// </summary>
		private const int DeviceIsBusyErrorCode = 5;
		private const int EventLoopEndingWaitTimeout = 2000;
		/// <summary>
		/// Also serves as ReadTimeout, so a Read that gets no bytes within 10 seconds takes the
		/// error path, returning 0 and raising DataError.
		/// </summary>
		private const int SerialPortOperationTimeout = 10000;
		private const int SerialPortOperationsBufferSize = 1024 * 100;
		private const int SerialPortBaudRate = 19200;
		private const Parity SerialPortParity = Parity.None;
		private readonly string _serialPortName;
		private SerialPort _serialPort;
		private Stream _internalSerialStream;

		public UsbConnection(string serialPortName)
		{
			if (serialPortName == null)
			{
				throw new ArgumentNullException(nameof(serialPortName));
			}

			_serialPortName = serialPortName;
		}

		public Task<ConnectionAttemptStatus> OpenAsync(int tryCount)
		{
			return Task<ConnectionAttemptStatus>.Factory.StartNew(() =>
			{
				try
				{
					// порт может остаться отрытым, т.к. по непонятным причинам иногда в Dispose он завершается эксепшеном, а отслеживание этого ещё работает не полностью,
					// поэтому эмулируем закрытие порта из другого приложения
					SerialPortFixer.Execute(_serialPortName);

					_serialPort = CreateSerialPort(_serialPortName);
					_serialPort.Open();

					// The base stream is kept so SafeDisconnect can reach its event loop later.
					// The two discards drop any bytes left in the port buffers before the first
					// exchange.
					_internalSerialStream = _serialPort.BaseStream;
					_serialPort.DiscardInBuffer();
					_serialPort.DiscardOutBuffer();
					return ConnectionAttemptStatus.Success;
				}
				catch (Exception e)
				{
					try
					{
						// http://connect.microsoft.com/VisualStudio/feedback/details/97987/system-io-ports-serialport-dispose-doesnt-close-file-handle
						var internalSerialStream = _internalSerialStream;
						// When Open failed before BaseStream was taken, the stream is read from
						// the private internalSerialStream field of SerialPort so it can still be
						// shut down.
						if (internalSerialStream == null)
						{
							var serialPortStreamField = typeof(SerialPort).GetField("internalSerialStream", BindingFlags.Instance | BindingFlags.NonPublic);
							if (serialPortStreamField == null)
							{
								using (new ScopedMappedLogicalContext("ConnectionType", "USB"))
								{
									_usbLogger.Warn(e,
											"An exception occured while creating the serial port adaptor, the internal stream reference was not acquired and we were unable to get it using reflection. The serial port may not be accessible any further until the serial port object finalizer has been run.");
								}
							}
							else
							{
								internalSerialStream = (Stream)serialPortStreamField.GetValue(_serialPort);
							}
						}

						using (new ScopedMappedLogicalContext("ConnectionType", "USB"))
						{
							_usbLogger.Debug(e, "An error occurred while constructing the serial port adaptor");
						}
						// Runs whether or not a stream was found; with a null stream only the port
						// itself is closed.
						SafeDisconnect(_serialPort, internalSerialStream);
					}
					catch (Exception ex)
					{
						using (new ScopedMappedLogicalContext("ConnectionType", "USB"))
						{
							_usbLogger.Error(ex, "Ошибка при освобождении ресурсов COM-порта после его неудачного открытия");
						}
					}

					// Only a SerialPortFixerException with code 5 counts as a busy port. Any other
					// exception, whether from the fixer, Open or the buffer discards, gives Fail.
					var exception = e as SerialPortFixerException;
					if (exception != null && exception.ErrorCode == DeviceIsBusyErrorCode)
					{
						return ConnectionAttemptStatus.UsedByAnotherAppplication;
					}

					return ConnectionAttemptStatus.Fail;
				}
			});
		}

		public void Close()
		{
			if (_serialPort == null)
			{
				return;
			}

			// Clearing both fields afterwards makes a second Close return at once and makes
			// DataAvailable false.
			SafeDisconnect(_serialPort, _internalSerialStream);
			_serialPort = null;
			_internalSerialStream = null;
		}

		public int Read(byte[] buffer, int postition, int length)
		{
			var countByteRed = 0;

			try
			{
				countByteRed = _serialPort.Read(buffer, postition, length);
			}
			catch (Exception e)
			{
				using (new ScopedMappedLogicalContext("ConnectionType", "USB"))
				{
					_usbLogger.Error(e, "Ошибка при чтении данных в COM-порт: {0}", _serialPortName);
				}
				RaiseDataError();
			}
			return countByteRed;
		}

		public void Write(byte[] buffer, int position, int length)
		{
			try
			{
				_serialPort.Write(buffer, position, length);
			}
			catch (Exception e)
			{
				using (new ScopedMappedLogicalContext("ConnectionType", "USB"))
				{
					_usbLogger.Error(e, "Ошибка при записи данных в COM-порт: {0}", _serialPortName);
				}
				RaiseDataError();
			}
		}

		private SerialPort CreateSerialPort(string serialPortName)
		{
			if (serialPortName == null)
			{
				throw new ArgumentNullException(nameof(serialPortName));
			}

			// This constructor sets only name, baud rate and parity, so data bits, stop bits and
			// handshake keep the SerialPort defaults.
			return new SerialPort(serialPortName, SerialPortBaudRate, SerialPortParity)
			{
				RtsEnable = true,
				ReadTimeout = SerialPortOperationTimeout,
				WriteTimeout = SerialPortOperationTimeout,
				ReadBufferSize = SerialPortOperationsBufferSize,
				WriteBufferSize = SerialPortOperationsBufferSize
			};
		}

		private void SafeDisconnect(SerialPort port, Stream internalSerialStream)
		{
			// http://blogs.msdn.com/b/bclteam/archive/2006/06/02/617236.aspx
			GC.SuppressFinalize(port);

			if (internalSerialStream != null)
			{
				GC.SuppressFinalize(internalSerialStream);
				// The event loop thread is stopped before the stream is closed. Each close sits in
				// its own try, so a failure on the stream still lets the port be closed; such
				// failures are logged only at Debug level.
				ShutdownEventLoopHandler(internalSerialStream);

				try
				{
					using (new ScopedMappedLogicalContext("ConnectionType", "USB"))
					{
						_usbLogger.Debug("Disposing internal serial stream");
					}
					internalSerialStream.Close();
				}
				catch (Exception e)
				{
					using (new ScopedMappedLogicalContext("ConnectionType", "USB"))
					{
						_usbLogger.Debug(e, "Exception in serial stream shutdown of port {0}.", port.PortName);
					}
				}
			}

			try
			{
				using (new ScopedMappedLogicalContext("ConnectionType", "USB"))
				{
					_usbLogger.Debug("Disposing serial port");
				}
				port.Close();
			}
			catch (Exception e)
			{
				using (new ScopedMappedLogicalContext("ConnectionType", "USB"))
				{
					_usbLogger.Debug(e, "Exception in port {0} shutdown.", port.PortName);
				}
			}
		}

		private void ShutdownEventLoopHandler(Stream internalSerialStream)
		{
			try
			{
				using (new ScopedMappedLogicalContext("ConnectionType", "USB"))
				{
					_usbLogger.Debug("Working around .NET SerialPort class Dispose bug");
				}
				// If any needed private field is missing, the workaround ends with a warning and
				// closing goes on without it.
				var eventRunnerField = internalSerialStream.GetType().GetField("eventRunner", BindingFlags.Instance | BindingFlags.NonPublic);
				if (eventRunnerField == null)
				{
					using (new ScopedMappedLogicalContext("ConnectionType", "USB"))
					{
						_usbLogger.Warn("Unable to find EventLoopRunner field. SerialPort workaround failure. Application may crash after disposing SerialPort unless .NET 1.1 unhandled exception policy is enabled from the application's config file.");
					}
					return;
				}
				var runnerValue = eventRunnerField.GetValue(internalSerialStream);
				var runnerType = runnerValue.GetType();
				var endEventLoopField = runnerType.GetField("endEventLoop", BindingFlags.Instance | BindingFlags.NonPublic);
				var eventLoopEndedSignalField = runnerType.GetField("eventLoopEndedSignal", BindingFlags.Instance | BindingFlags.NonPublic);
				var waitCommEventWaitHandleField = runnerType.GetField("waitCommEventWaitHandle", BindingFlags.Instance | BindingFlags.NonPublic);
				if (endEventLoopField == null || eventLoopEndedSignalField == null || waitCommEventWaitHandleField == null)
				{
					using (new ScopedMappedLogicalContext("ConnectionType", "USB"))
					{
						_usbLogger.Warn(
							"Unable to find the EventLoopRunner internal wait handle or loop signal fields. SerialPort workaround failure. Application may crash after disposing SerialPort unless .NET 1.1 unhandled exception policy is enabled from the application's config file.");
					}
					return;
				}

				using (new ScopedMappedLogicalContext("ConnectionType", "USB"))
				{
					_usbLogger.Debug("Waiting for the SerialPort internal EventLoopRunner thread to finish...");
				}
				var eventLoopEndedSignal = (WaitHandle)eventLoopEndedSignalField.GetValue(runnerValue);
				var waitCommEventWaitHandle = (ManualResetEvent)waitCommEventWaitHandleField.GetValue(runnerValue);
				// Tells the runner loop to stop, then keeps setting the wait handle it blocks on,
				// every 2 seconds, until eventLoopEndedSignal reports that the loop has ended.
				endEventLoopField.SetValue(runnerValue, true);
				do
				{
					waitCommEventWaitHandle.Set();
				}
				while (!eventLoopEndedSignal.WaitOne(EventLoopEndingWaitTimeout));
				using (new ScopedMappedLogicalContext("ConnectionType", "USB"))
				{
					_usbLogger.Debug("Wait completed. Now it is safe to continue disposal.");
				}
			}
			catch (Exception e)
			{
				// Any reflection or cast failure is logged and swallowed so the rest of the
				// disposal still runs.
				using (new ScopedMappedLogicalContext("ConnectionType", "USB"))
				{
					_usbLogger.Error(e,
							"SerialPort workaround failure. Application may crash after disposing SerialPort unless .NET 1.1 unhandled exception policy is enabled from the application's config file.");
				}
			}
		}

		protected virtual void RaiseDataError()
		{
			var handler = DataError;
			handler?.Invoke(this, EventArgs.Empty);
		}
	}
}
