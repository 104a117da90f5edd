using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Interop;
using AdmConfigurator.Models.Device.Core;
using AdmConfigurator.Models.Device.Core.Adapter;
using AdmConfigurator.Models.Logging;
using NLog;

namespace AdmConfigurator.Models.Device.Usb
{
	/// <summary>
	/// Адаптер для работы с устройствами, подключенными по USB (виртуальный COM-порт).
	/// Находит COM-порты USB-устройств и узнаёт об их подключении и отключении из сообщений WM_DEVICECHANGE окна.
	/// </summary>
	internal class UsbAdapter : IAdapter
	{
		private const int WmDeviceChange = 0x0219;
		private const int DbtDeviceArrival = 0x8000;
		private const int DbtDeviceRemoveComplete = 0x8004;
		private const int DbtDevTypPort = 0x0003;

		/// <summary>
		/// Смещение поля dbch_devicetype в структуре DEV_BROADCAST_HDR
		/// </summary>
		private const int DeviceTypeOffset = 4;

		/// <summary>
		/// Устройства класса Ports (COM и LPT), с их именами и идентификаторами Plug and Play
		/// </summary>
		private const string SerialPortDevicesQuery =
			"SELECT Name, PNPDeviceID FROM Win32_PnPEntity WHERE ClassGuid = '{4d36e978-e325-11ce-bfc1-08002be10318}'";

		/// <summary>
		/// Начало идентификатора Plug and Play устройства на шине USB
		/// </summary>
		private const string UsbDeviceIdPrefix = @"USB\";

		/// <summary>
		/// Имя COM-порта в имени устройства: "USB Serial Device (COM5)"
		/// </summary>
		private static readonly Regex PortNameRegex = new Regex(@"\((?<port>COM\d+)\)", RegexOptions.IgnoreCase);

		private readonly ILogger _usbLogger = LogManager.GetLogger("UsbLogger");

		/// <summary>
		/// Guards _activePorts. UpdatePorts runs on pool threads started both by StartDiscovery and
		/// by window messages, so two scans can overlap.
		/// </summary>
		private readonly object _portsSync = new object();

		/// <summary>
		/// Порты, о которых сообщено как о найденных устройствах
		/// </summary>
		private readonly List<string> _activePorts;

		/// <summary>
		/// Written by the caller's thread and read by pool threads in UpdatePorts.
		/// </summary>
		private volatile bool _isDiscoveryStarted;

		/// <summary>
		/// Конструктор класса <see cref="UsbAdapter"/>.
		/// </summary>
		public UsbAdapter()
		{
			DeviceFactory = new UsbDeviceFactory();
			_activePorts = new List<string>();
		}

		/// <summary>
		/// Событие возникающее при обнаружении устройств.
		/// </summary>
		public event EventHandler<AdapterDeviceEventArgs> DeviceFound;

		/// <summary>
		/// Событие возникающее при потере устройства.
		/// </summary>
		public event EventHandler<AdapterDeviceEventArgs> DeviceLost;

		/// <summary>
		/// Тип адаптера.
		/// </summary>
		public AdapterType AdapterType => AdapterType.Usb;

		/// <summary>
		/// Фабрика устройств.
		/// </summary>
		public IDeviceFactory DeviceFactory { get; }

		/// <summary>
		/// Состояние инициализации адаптера.
		/// </summary>
		public bool IsInitialized { get; private set; }

		/// <summary>
		/// Окно, сообщения WM_DEVICECHANGE которого слушает адаптер.
		/// </summary>
		public HwndSource WindowSource { get; set; }

		/// <summary>
		/// Инициализирует адаптер: начинает слушать сообщения окна о подключении и отключении устройств.
		/// </summary>
		/// <param name="pairingOperationIsFinishedSignal">Сигнал, что операция сопряжения завершена (для USB не нужен).</param>
		public void Initialize(AutoResetEvent pairingOperationIsFinishedSignal)
		{
			// The hook is attached only here. If WindowSource is null now, or set later, plug
			// events are not seen and only StartDiscovery scans.
			WindowSource?.AddHook(OnWindowMessage);
			IsInitialized = true;
		}

		/// <summary>
		/// Закрывает адаптер.
		/// </summary>
		public void Close()
		{
			WindowSource?.RemoveHook(OnWindowMessage);
			IsInitialized = false;
		}

		/// <summary>
		/// Запускает процедуру поиска устройств.
		/// </summary>
		public void StartDiscovery()
		{
			_isDiscoveryStarted = true;
			// Runs on the thread pool so the caller, possibly the UI thread, does not wait for the
			// WMI query.
			Task.Run(() => UpdatePorts());
		}

		/// <summary>
		/// Останавливает процедуру поиска устройств.
		/// </summary>
		public void StopDiscovery()
		{
			// Lost ports are still reported while stopped; only new ports are held back.
			_isDiscoveryStarted = false;
		}

		/// <summary>
		/// Очищает таблицу активных устройств, чтобы о ещё подключенных портах было сообщено снова.
		/// </summary>
		public void ClearActiveDevices()
		{
			lock (_portsSync)
			{
				// The next scan reports every present port as found again. A port removed in the
				// meantime gets no DeviceLost.
				_activePorts.Clear();
			}
		}

		/// <summary>
		/// Задает часть имени похожего на Imei-часть.
		/// </summary>
		/// <param name="deviceNameImeiPart">Первый блок имени устройства ADM (или ADM NBIOT).</param>
		public void SetDeviceNameImeiPart(string deviceNameImeiPart)
		{
			// У COM-порта нет имени устройства, фильтровать по нему нечего.
		}

		/// <summary>
		/// Устанавливает доступно ли прохождение фильтра по Imei-части.
		/// </summary>
		/// <param name="isImeiFilterEnabled">True, если доступно, false - иначе.</param>
		public void SetImeiFilterState(bool isImeiFilterEnabled)
		{
			// У COM-порта нет имени устройства, фильтровать по нему нечего.
		}

		/// <summary>
		/// Обработчик сообщений окна: при подключении или отключении COM-порта пересматривает список портов.
		/// </summary>
		private IntPtr OnWindowMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			if (msg == WmDeviceChange)
			{
				int eventType = wParam.ToInt32();
				// lParam points to DEV_BROADCAST_HDR. Only port-type devices trigger a rescan, and
				// both arrival and removal lead to the same full rescan.
				if ((eventType == DbtDeviceArrival || eventType == DbtDeviceRemoveComplete)
				    && lParam != IntPtr.Zero
				    && Marshal.ReadInt32(lParam, DeviceTypeOffset) == DbtDevTypPort)
				{
					Task.Run(() => UpdatePorts());
				}
			}

			// handled is left false, so other hooks and the window procedure still get the
			// message.
			return IntPtr.Zero;
		}

		/// <summary>
		/// Сообщает о пропавших портах и, если идёт поиск, о новых.
		/// </summary>
		private void UpdatePorts()
		{
			// The WMI query runs outside the lock, so other scans and ClearActiveDevices are not
			// blocked by it.
			List<string> presentPorts = FindUsbSerialPorts();
			var lostPorts = new List<string>();
			var foundPorts = new List<string>();

			lock (_portsSync)
			{
				// ToList takes a snapshot, because removing from _activePorts while enumerating it
				// would throw.
				foreach (string port in _activePorts.Where(port => !presentPorts.Contains(port)).ToList())
				{
					_activePorts.Remove(port);
					lostPorts.Add(port);
				}

				if (_isDiscoveryStarted)
				{
					// Where is evaluated lazily, so a port listed twice in presentPorts is added
					// only once: Contains already sees the first copy.
					foreach (string port in presentPorts.Where(port => !_activePorts.Contains(port)))
					{
						_activePorts.Add(port);
						foundPorts.Add(port);
					}
				}
			}

			// Events are raised after the lock is released, so handlers never run while it is
			// held. Losses are reported before finds.
			foreach (string port in lostPorts)
			{
				using (new ScopedMappedLogicalContext("ConnectionType", "USB"))
				{
					_usbLogger.Info("USB serial port is removed: {0}", port);
				}
				DeviceLost?.Invoke(this, new AdapterDeviceEventArgs(port, AdapterType.Usb));
			}

			foreach (string port in foundPorts)
			{
				using (new ScopedMappedLogicalContext("ConnectionType", "USB"))
				{
					_usbLogger.Info("USB serial port is found: {0}", port);
				}
				DeviceFound?.Invoke(this, new AdapterDeviceEventArgs(port, AdapterType.Usb));
			}
		}

		/// <summary>
		/// Находит COM-порты, которые создают устройства на шине USB.
		/// </summary>
		/// <returns>Имена портов</returns>
		private List<string> FindUsbSerialPorts()
		{
			var ports = new List<string>();
			try
			{
				// A port named in a PnP device name is used only if Windows also lists it as a
				// current port name.
				string[] portNames = SerialPort.GetPortNames();
				using (var searcher = new ManagementObjectSearcher(SerialPortDevicesQuery))
				using (ManagementObjectCollection devices = searcher.Get())
				{
					foreach (ManagementBaseObject device in devices)
					{
						var deviceId = device["PNPDeviceID"] as string;
						var deviceName = device["Name"] as string;
						if (deviceId == null || deviceName == null
						    || !deviceId.StartsWith(UsbDeviceIdPrefix, StringComparison.OrdinalIgnoreCase))
						{
							continue;
						}

						Match portNameMatch = PortNameRegex.Match(deviceName);
						// Uppercased because _activePorts compares names case-sensitively: "com5"
						// and "COM5" must count as one port. On a failed match Value is empty,
						// hence the Success check.
						string portName = portNameMatch.Groups["port"].Value.ToUpperInvariant();
						if (portNameMatch.Success && portNames.Contains(portName, StringComparer.OrdinalIgnoreCase))
						{
							ports.Add(portName);
						}
					}
				}
			}
			catch (Exception exception)
			{
				using (new ScopedMappedLogicalContext("ConnectionType", "USB"))
				{
					// The ports collected before the error are returned, so UpdatePorts reports
					// other active ports as lost.
					_usbLogger.Error(exception, "Error during USB serial ports search");
				}
			}

			return ports;
		}
	}
}
