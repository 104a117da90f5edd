/*
 * Sets up the shared fuel-info reader for BLE fuel sensors by supplying the request text and the
 * regex for each sensor's common fields.
 */
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;

namespace AdmConfigurator.Models.Device.Commands.BluetoothPeriphery.BleSensorAdm3x
{
    internal class BleFuelInfoCommand : AdmConfigurator.Models.Device.Commands.Fuel.FuelInfoCommandBase
    {
        private const string CommonDataIdPartRegexPattern = @"\[(?<index>\d+)\]:\s*(?<address>[0-9A-F]+)";

        public BleFuelInfoCommand()
        {
            CommandData = "BLEFUELINFO";
            // Matches e.g. "[2]: A1B2C3D4E5F6 ... LMT: 15; R:-70". Hex letters in the address must
            // be upper case.
            string regexString = CommonDataIdPartRegexPattern + @".*?" + "LMT:" + @"\s*" + @"(?<lmt>\d+)" + @";\s+" + @"R:" + @"(?<rssi>-?\d+)";

            base.CommonDataRegex = new Regex(regexString);
        }
    }
}
