/*
 * Bridges the InTheHand Bluetooth stack to the IAdapter contract. The scanner reports devices, the
 * shared filter decides which are ADM devices, and each accepted one is re-raised as DeviceFound
 * with its address string. Initialize hooks the Win32 radio events and installs a handler that
 * answers pairing requests automatically; until it runs, no address can enter the disconnected
 * list. That list is shared by three handlers: the radio-event handler adds to it, the
 * scanner-ready handler clears it, and the relevance check rejects any address in it. Close
 * unhooks and disposes the objects Initialize created.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using AdmConfigurator.Models.Device.Core;
using AdmConfigurator.Models.Device.Core.Adapter;
using AdmConfigurator.Models.Logging;
using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;
using NLog;

namespace AdmConfigurator.Models.Device.Bluetooth
{
    /// <summary>
    /// Адаптер для работы с Bluetooth.
    /// </summary>
    internal class BluetoothAdapter : IAdapter
    {
        /// <summary>
        /// PIN returned to devices that ask for legacy pairing; other authentication methods are
        /// confirmed without a PIN.
        /// </summary>
        private const string LegacyPairingPinCode = "1234";

        private readonly ILogger _bluetoothLogger = LogManager.GetLogger("BluetoothLogger");

        /// <summary>
        /// Addresses of filtered devices that lost the Connected state. A found device whose
        /// address is listed here is not reported. The list is emptied whenever the scanner signals
        /// it is prepared for work.
        /// </summary>
        private readonly List<string> _disconnectedDevices;

        /// <summary>
        /// Null until Initialize reaches its assignment, which is why Close checks for null.
        /// </summary>
        private BluetoothWin32Events _bluetoothWin32EventsInstance;

        private BluetoothWin32Authentication _bluetoothAuthentication;

        private readonly IBluetoothScanner _bluetoothScanner;

        private readonly IBluetoothDeviceFilter _bluetoothDeviceFilter;

        private readonly IBluetoothUnusedDeviceCleaner _unusedDeviceCleaner;

        /// <summary>
        /// Конструктор класса <see cref="BluetoothAdapter"/>.
        /// </summary>
        public BluetoothAdapter()
        {
            // Scanner events are subscribed here, so they reach this adapter even if Initialize
            // never succeeds.
            _bluetoothScanner = new BluetoothScanner("AdapterScanner", true, false);
            _bluetoothScanner.ScannerIsPreparedForWork += OnScannerIsPreparedForWork;
            _bluetoothScanner.DeviceFound += OnDeviceFound;
            _bluetoothDeviceFilter = new BluetoothDeviceFilter();

            // The cleaner receives the same filter instance that this adapter configures through
            // SetDeviceNameImeiPart and SetImeiFilterState.
            _unusedDeviceCleaner = new BluetoothUnusedDeviceCleaner(_bluetoothDeviceFilter);

            DeviceFactory = new BluetoothDeviceFactory();
            _disconnectedDevices = new List<string>();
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
        public AdapterType AdapterType => AdapterType.Bluetooth; 

        /// <summary>
        /// Фабрика устройств.
        /// </summary>
        public IDeviceFactory DeviceFactory { get; }

        /// <summary>
        /// Состояние инициализации адаптера.
        /// </summary>
        public bool IsInitialized { get; private set; }

        /// <summary>
        /// Инициализирует адаптер.
        /// </summary>
        /// <param name="pairingOperationIsFinishedSignal">Сигнал, что операция сопряжения завершена.</param>
        public void Initialize(AutoResetEvent pairingOperationIsFinishedSignal)
        {
            // Reset first, so a failed re-initialization leaves the adapter reported as not
            // initialized.
            IsInitialized = false;

            try
            {
                // Симулируем обращение к классам Bluetooth, чтобы вызвать
                // System.PlatformNotSupportedException в случае если адаптера нет в системе.
                using (new BluetoothClient())
                {
                }

                // Pairing requests delivered by the stack are handled by
                // OnAuthenticationRequestReceived without user input.
                _bluetoothAuthentication = new BluetoothWin32Authentication(OnAuthenticationRequestReceived);

                _bluetoothWin32EventsInstance = BluetoothWin32Events.GetInstance();
                // The InRange event carries state changes, not just range changes. The handler
                // uses its lost states to detect dropped connections.
                _bluetoothWin32EventsInstance.InRange += OnBluetoothDeviceOutOfRange; 

                // The caller's pairing-finished signal is handed to the cleaner, which is started
                // only after the stack has proved available.
                _unusedDeviceCleaner.Start(pairingOperationIsFinishedSignal);

                // Reached only when every step above succeeded. Any exception leaves IsInitialized
                // false and is logged, never rethrown.
                IsInitialized = true;
            }
            catch (PlatformNotSupportedException platformNotSupportedException)
            {
                using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
                {
                    _bluetoothLogger.Error(
                        platformNotSupportedException,
                        "Bluetooth-адаптер отсутствует или не поддерживается");
                }
            }
            catch (Win32Exception win32Exception)
            {
                // Ошибка может возникнуть, если не удалось подключить StackFactory.dll или загрузить
                // строку с описанием ошибки из system32/stackfactorymsg.dll.
                using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
                {
                    // Logs both the HRESULT and the native Win32 code, since either may be needed
                    // to identify the system failure.
                    _bluetoothLogger.Warn(
                        win32Exception,
                        "Не удалось инициализировать компонент работы с Bluetooth из-за системной ошибки. HRESULT: {0}. Win32-код ошибки: {1}",
                        win32Exception.ErrorCode,
                        win32Exception.NativeErrorCode);
                }
            }
            catch (Exception exception)
            {
                using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
                {
                    // Catch-all, so that no initialization failure escapes to the caller.
                    _bluetoothLogger.Warn(
                        exception,
                        "Неизвестная ошибка при инициализации компонента работы с Bluetooth");
                }
            }
        }

        /// <summary>
        /// Закрывает адаптер.
        /// </summary>
        public void Close()
        {
            using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
                _bluetoothLogger.Info("Closing Bluetooth adapter...");

            // Any exception is logged and swallowed. If disposing the events object throws, the
            // authentication object is left undisposed.
            try
            {
                if (_bluetoothWin32EventsInstance != null)
                {
                    // Unsubscribe before Dispose, so that no further radio event reaches this
                    // adapter.
                    _bluetoothWin32EventsInstance.InRange -= OnBluetoothDeviceOutOfRange;
                    _bluetoothWin32EventsInstance.Dispose();
                }

                if (_bluetoothAuthentication != null)
                    _bluetoothAuthentication.Dispose();

                using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
                    _bluetoothLogger.Info("Bluetooth adapter closed");
            }
            catch (Exception exception)
            {
                using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
                    _bluetoothLogger.Error(exception, "Error during closing bluetooth adapter");
            }
        }

        /// <summary>
        /// Запускает процедуру поиска устройств.
        /// </summary>
        public void StartDiscovery()
        {
            // Results arrive later through the scanner's DeviceFound event and pass through
            // OnDeviceFound.
            _bluetoothScanner.StartScan();
        }

        /// <summary>
        /// Останавливает процедуру поиска устройств.
        /// </summary>
        public void StopDiscovery()
        {
            _bluetoothScanner.StopScan();
        }

        /// <summary>
        /// Очищает таблицу активных устройств.
        /// </summary>
        public void ClearActiveDevices()
        {
            // У данного адаптера нет таблицы активных устройств.
        }

        /// <summary>
        /// Задает часть имени похожего на Imei-часть.
        /// </summary>
        /// <param name="deviceNameImeiPart">Первый блок имени устройства ADM (или ADM NBIOT).</param>
        public void SetDeviceNameImeiPart(string deviceNameImeiPart)
        {
            // Stored in the shared filter. CheckFoundDeviceRelevance uses it only while the IMEI
            // filter is enabled.
            _bluetoothDeviceFilter.SetDeviceNameImeiPart(deviceNameImeiPart);
        }

        /// <summary>
        /// Устанавливает доступно ли прохождение фильтра по Imei-части.
        /// </summary>
        /// <param name="isImeiFilterEnabled">True, если доступно, false - иначе.</param>
        public void SetImeiFilterState(bool isImeiFilterEnabled)
        {
            _bluetoothDeviceFilter.SetImeiFilterState(isImeiFilterEnabled);
        }

        /// <summary>
        /// Обрабатывет событие окончания инициализации сканера.
        /// </summary>
        /// <param name="sender">Ссылка на сканер.</param>
        /// <param name="eventArgs">Аргументы события.</param>
        private void OnScannerIsPreparedForWork(object sender, EventArgs eventArgs)
        {
            // Each new scanner session starts with an empty disconnected list, so devices that
            // dropped earlier can be reported again.
            _disconnectedDevices.Clear();
        }

        /// <summary>
        /// Обрабатывает ивент обнаружения устройств.
        /// </summary>
        /// <param name="sender">Ссылка на сканер.</param>
        /// <param name="deviceFoundArgs">Аргументы события.</param>
        private void OnDeviceFound(object sender, BluetoothDeviceFoundEventArgs deviceFoundArgs)
        {
            BluetoothDeviceInfo foundBluetoothDevice = deviceFoundArgs.BluetoothDeviceInformation;

            // Devices that fail the relevance check are dropped silently here; any logging happens
            // inside the check.
            if (CheckFoundDeviceRelevance(foundBluetoothDevice))
            {
                // The same ToString form is stored in _disconnectedDevices, so addresses reported
                // here and addresses recorded on disconnect can be compared.
                string deviceAddress = foundBluetoothDevice.DeviceAddress.ToString();
                AdapterDeviceEventArgs adapterDeviceEventArgs = new AdapterDeviceEventArgs(deviceAddress, AdapterType.Bluetooth);
                RaiseDeviceFound(adapterDeviceEventArgs);
            }
        }

        /// <summary>
        /// Обработчик ивента выхода Bluetooth устройства из зоны действия.
        /// </summary>
        /// <param name="sender">Ссылка на объект отправивший событие.</param>
        /// <param name="e">Аргументы события.</param>
        private void OnBluetoothDeviceOutOfRange(object sender, BluetoothWin32RadioInRangeEventArgs e)
        {
            // Unlike CheckFoundDeviceRelevance, this passes the raw device name to the prefix
            // filter, without normalizing it first.
            if (e.Device == null || !_bluetoothDeviceFilter.FilterDeviceByNamePrefix(e.Device.DeviceName))
                return;

            // Only a change whose lost states include Connected marks the device. A change without
            // that flag is ignored, even for an ADM device.
            if (e.LostStates.HasFlag(BluetoothDeviceInfoProperties.Connected))
            {
                _disconnectedDevices.Add(e.Device.DeviceAddress.ToString());
            }
        }

        /// <summary>
        /// Обработчик ивента наступления события, что сигнал аутентификации получен.
        /// </summary>
        /// <param name="sender">Ссылка на объект отправивший событие.</param>
        /// <param name="eventArgs">Аргументы события.</param>
        private void OnAuthenticationRequestReceived(object sender, BluetoothWin32AuthenticationEventArgs eventArgs)
        {
            string deviceAddress;
            string deviceName;

            // Missing device data falls back to "<Unknown>" so that the log line below can always
            // be built.
            ParseAuthenticationRequestParameters(eventArgs, out deviceAddress, out deviceName);

            string logString = ConstructAuthenticationDataLogStirng(eventArgs, deviceName, deviceAddress);

            using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
                _bluetoothLogger.Info(logString);

            // Legacy requests get the fixed PIN. Every other method is accepted by setting
            // Confirm, without checking the number or passkey shown.
            if (eventArgs.AuthenticationMethod == BluetoothAuthenticationMethod.Legacy)
                eventArgs.Pin = LegacyPairingPinCode;
            else
                eventArgs.Confirm = true;

            // The " with PIN-code" suffix appears only when Pin is non-null after the branch
            // above.
            using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
                _bluetoothLogger.Info("Authetnticaion confirmed" + (eventArgs.Pin == null ? "" : " with PIN-code"));
        }

        /// <summary>
        /// Определяет, соответствует ли найденное устройство ADM (или ADM NBIOT).
        /// </summary>
        /// <param name="deviceInfo">Данные об устройстве.</param>
        /// <returns>True, если соответствует, false - иначе.</returns>
        private bool CheckFoundDeviceRelevance(BluetoothDeviceInfo deviceInfo)
        {
            // Checks run in order: address, normalized name, name prefix, disconnected list, then
            // IMEI part. The first failing check decides the result.
            if (deviceInfo.DeviceAddress == null)
                return false;

            string deviceName = deviceInfo.DeviceName;
            string normalizedDeviceName = _bluetoothDeviceFilter.NormalizeDeviceName(deviceName);
            string deviceAddress = deviceInfo.DeviceAddress.ToString();

            // A name that the filter cannot normalize is rejected without any logging.
            if (normalizedDeviceName == null)
                return false;

            // Non-ADM names are still logged through the helper, with the third argument null.
            if (!_bluetoothDeviceFilter.FilterDeviceByNamePrefix(normalizedDeviceName))
            {
                BluetoothLoggerHelper.LogFoundDevice(deviceName, deviceAddress, null);
                return false;
            }

            using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
            {
                _bluetoothLogger.Info(
                    "ADM device is identifed. Name: {0} Address: {1}",
                    deviceName,
                    deviceAddress);
            }

            // Runs after the identification log, so a disconnected ADM device is logged as
            // identified before it is rejected.
            if (_disconnectedDevices.Contains(deviceAddress))
            {
                using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
                {
                    _bluetoothLogger.Info(
                        "ADM device had been disconnected. Name: {0} Address: {1}",
                        deviceName,
                        deviceAddress);
                }

                return false;
            }

            // With the IMEI filter on but no IMEI part set, every device is rejected. With the
            // filter off, any device that reached this point is accepted.
            if (_bluetoothDeviceFilter.IsImeiFilterEnabled)
            {
                if (!_bluetoothDeviceFilter.ImeiPartExists)
                    return false;

                // Compares against the normalized name, the same form that was used for the prefix
                // check.
                return _bluetoothDeviceFilter.FilterDeviceByImeiPart(normalizedDeviceName); 
            }

            return true;
        }

        private static void ParseAuthenticationRequestParameters(
            BluetoothWin32AuthenticationEventArgs eventArgs,
            out string deviceAddress,
            out string deviceName)
        {
            // Defaults used when the request carries no device or lacks a field.
            deviceAddress = "<Unknown>";
            deviceName = "<Unknown>";

            if (eventArgs.Device != null)
            {
                if (eventArgs.Device.DeviceAddress != null)
                    deviceAddress = eventArgs.Device.DeviceAddress.ToString();

                if (eventArgs.Device.DeviceName != null)
                    deviceName = eventArgs.Device.DeviceName;
            }
        }

        private static string ConstructAuthenticationDataLogStirng(
            BluetoothWin32AuthenticationEventArgs eventArgs,
            string deviceName,
            string deviceAddress)
        {
            // NumberOrPasskey is nullable. When it has no value, the log shows the literal text
            // null.
            return string.Format(
                "Authentication request received:\r\n\tDeviceName: {0}\r\n\tDeviceAddress: {1}\r\n" +
                "\tAuthenticationMethod: {2}\r\n\tPasskey: {3}",
                deviceName,
                deviceAddress,
                eventArgs.AuthenticationMethod,
                eventArgs.NumberOrPasskey.HasValue ? eventArgs.NumberOrPasskey.ToString() : "null");
        }

        protected virtual void RaiseDeviceFound(AdapterDeviceEventArgs e)
        {
            // Copying to a local prevents a NullReferenceException if a handler is removed between
            // the null check and the call.
            EventHandler<AdapterDeviceEventArgs> handler = DeviceFound;

            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
