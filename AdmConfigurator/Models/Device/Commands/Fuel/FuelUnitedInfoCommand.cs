/*
 * Sends FUELINFO and lets the base parser read the sensor entries, matching only slots tagged BLE
 * whose address is upper-case hex.
 */
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.BluetoothPeriphery.BleSensorAdm3x;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.Fuel
{
    class FuelUnitedInfoCommand : FuelInfoCommandBase
    {
        private const string CommonDataIdPartRegexPattern = @"\[(?<index>\d+),(?<addrType>BLE)\]:\s*(?<address>[0-9A-F]+)";

        public FuelUnitedInfoCommand()
        {
            CommandData = "FUELINFO";

            // The BLE identity part comes first, and the shared LMT and RSSI tail follows it.
            var commonDataRegexPattern = CommonDataIdPartRegexPattern + CommonDataPayloadPattern;
            CommonDataRegex = new Regex(commonDataRegexPattern);
        }

    }
}
