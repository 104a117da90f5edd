/*
 * Logs a found Bluetooth device to the same "BluetoothLogger" that BluetoothDevice uses, with
 * ConnectionType set to BT.
 */
using AdmConfigurator.Models.Device.Core;
using AdmConfigurator.Models.Logging;
using NLog;

namespace AdmConfigurator.Models.Device.Bluetooth
{
    internal static class BluetoothLoggerHelper
    {
        private static readonly ILogger BluetoothLogger = NLog.LogManager.GetLogger("BluetoothLogger");

        public static void LogFoundDevice(string deviceName, string deviceAddress, string scannerName = null)
        {
            // A scanner name becomes a "name: " prefix, and a null name or address is written as
            // the text null.
            string logPrefix = scannerName != null ? $"{scannerName}: " : string.Empty;

            using (new ScopedMappedLogicalContext("ConnectionType", "BT"))
            {
                BluetoothLogger.Info("{0}Bluetooth device is found. Name: {1}. Address: {2}", logPrefix, deviceName ?? "null", deviceAddress ?? "null");
            }
        }
    }
}
