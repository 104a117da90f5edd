// Stand-in for 32feet (InTheHand.Net), which NuGet does not serve here: holds only what the program calls.
using System;
using InTheHand.Net.Sockets;

namespace InTheHand.Net.Bluetooth
{
    public static class BluetoothService
    {
        /// <summary>Serial Port Profile UUID from the Bluetooth assigned numbers (0x1101).</summary>
        public static readonly Guid SerialPort = new Guid("00001101-0000-1000-8000-00805F9B34FB");
    }

    /// <summary>Pairing. With no radio both operations fail.</summary>
    public static class BluetoothSecurity
    {
        /// <summary>Win32 ERROR_DEVICE_NOT_CONNECTED.</summary>
        private const int ErrorDeviceNotConnected = 1167;

        /// <summary>Returns 0 on success, otherwise a Win32 error code.</summary>
        public static int PairRequest(BluetoothAddress device, string pin)
        {
            ArgumentNullException.ThrowIfNull(device);
            return ErrorDeviceNotConnected;
        }

        public static bool RemoveDevice(BluetoothAddress device)
        {
            ArgumentNullException.ThrowIfNull(device);
            return false;
        }
    }

    public enum BluetoothAuthenticationMethod
    {
        Legacy,
    }

    [Flags]
    public enum BluetoothDeviceInfoProperties
    {
        None = 0,
        Connected = 1,
    }

    public class BluetoothWin32AuthenticationEventArgs : EventArgs
    {
        public BluetoothDeviceInfo Device { get; }
        public BluetoothAuthenticationMethod AuthenticationMethod { get; }
        public int? NumberOrPasskey { get; }
        public string Pin { get; set; }
        public bool Confirm { get; set; }
    }

    /// <summary>Answers pairing requests from remote devices. With no radio none arrive, so the handler is never called.</summary>
    public sealed class BluetoothWin32Authentication : IDisposable
    {
        public BluetoothWin32Authentication(EventHandler<BluetoothWin32AuthenticationEventArgs> handler)
        {
            ArgumentNullException.ThrowIfNull(handler);
        }

        public void Dispose() { }
    }

    public class BluetoothWin32RadioInRangeEventArgs : EventArgs
    {
        public BluetoothDeviceInfo Device { get; }
        public BluetoothDeviceInfoProperties LostStates { get; }
    }

    /// <summary>Radio notifications. With no radio no event ever fires.</summary>
    public sealed class BluetoothWin32Events : IDisposable
    {
        private static readonly BluetoothWin32Events Instance = new BluetoothWin32Events();

        private BluetoothWin32Events() { }

        public static BluetoothWin32Events GetInstance() => Instance;

        public event EventHandler<BluetoothWin32RadioInRangeEventArgs> InRange { add { } remove { } }

        public void Dispose() { }
    }
}
