/*
 * Matches Bluetooth device names against three fixed board substrings and an optional IMEI suffix.
 * Names should go through NormalizeDeviceName first, because both checks compare lowercase text
 * with case-sensitive calls.
 */
namespace AdmConfigurator.Models.Device.Bluetooth
{
    internal class BluetoothDeviceFilter : IBluetoothDeviceFilter
    {
        public bool IsImeiFilterEnabled { get; private set; }
        /// <summary>
        /// An IMEI part counts only when it has at least 4 characters, so "1234" qualifies but
        /// "123" does not.
        /// </summary>
        public bool ImeiPartExists => (_deviceNameImeiPart != null) && (_deviceNameImeiPart.Length >= 4);

        private const string Adm007BoardFilterString = "adm007";
        private const string Adm307BoardFilterString = "adm333";
        private const string Adm500BoardFilterString = "adm500";

        private string _deviceNameImeiPart;

        public void SetImeiFilterState(bool isImeiFilterEnabled)
        {
            IsImeiFilterEnabled = isImeiFilterEnabled;
        }

        public void SetDeviceNameImeiPart(string deviceNameImeiPart)
        {
            // A null argument is ignored and keeps the previous part; any other value is trimmed
            // and lowercased the same way as device names.
            if (deviceNameImeiPart != null)
            {
                _deviceNameImeiPart = deviceNameImeiPart.Trim().ToLowerInvariant();
            }
        }

        public string NormalizeDeviceName(string rawDeviceName)
        {
            if (string.IsNullOrWhiteSpace(rawDeviceName))
            {
                // A null, empty or whitespace-only name becomes null.
                return null;
            }

            return rawDeviceName.Trim().ToLowerInvariant();
        }

        public bool FilterDeviceByNamePrefix(string deviceName)
        {
            // Matches the board strings anywhere in the name, not only at its start, so a raw
            // "ADM500-1" has to be normalized to "adm500-1" to match.
            return deviceName.Contains(Adm007BoardFilterString)
                   || deviceName.Contains(Adm307BoardFilterString)
                   || deviceName.Contains(Adm500BoardFilterString);
        }

        public bool FilterDeviceByImeiPart(string deviceName)
        {
            // Expects an IMEI part to have been set, as ImeiPartExists checks; for example, part
            // "1234" matches "adm500_561234".
            return deviceName.EndsWith(_deviceNameImeiPart);
        }
    }
}
