// Stand-in for 32feet (InTheHand.Net), which NuGet does not serve here: holds only what the program calls.
using System;
using System.Globalization;

namespace InTheHand.Net
{
    /// <summary>A 6-byte Bluetooth device address.</summary>
    public sealed class BluetoothAddress
    {
        private readonly ulong _value; // low 48 bits

        private BluetoothAddress(ulong value) { _value = value; }

        /// <summary>Parses "001122334455", "00:11:22:33:44:55" or "00-11-22-33-44-55".</summary>
        public static BluetoothAddress Parse(string s)
        {
            ArgumentNullException.ThrowIfNull(s);
            string hex = s.Trim();
            if (hex.Length == 17)
            {
                char sep = hex[2];
                if (sep != ':' && sep != '-')
                    throw new FormatException($"Not a Bluetooth address: '{s}'.");
                for (int i = 2; i < 17; i += 3)
                    if (hex[i] != sep)
                        throw new FormatException($"Not a Bluetooth address: '{s}'.");
                hex = hex.Replace(sep.ToString(), "");
            }
            if (hex.Length != 12 || !ulong.TryParse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out ulong value))
                throw new FormatException($"Not a Bluetooth address: '{s}'.");
            return new BluetoothAddress(value);
        }

        /// <summary>12 upper-case hex digits, e.g. "001122334455".</summary>
        public override string ToString() => _value.ToString("X12", CultureInfo.InvariantCulture);
    }

    /// <summary>A remote device address plus the service (RFCOMM profile) to connect to.</summary>
    public class BluetoothEndPoint
    {
        public BluetoothEndPoint(BluetoothAddress address, Guid service)
        {
            Address = address ?? throw new ArgumentNullException(nameof(address));
        }

        public BluetoothAddress Address { get; }
    }
}
