// Stand-in for 32feet (InTheHand.Net), which NuGet does not serve here: holds only what the program calls.
using System;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace InTheHand.Net.Sockets
{
    /// <summary>What is known about a remote device. With no radio nothing is: not paired, never used, no name.</summary>
    public class BluetoothDeviceInfo
    {
        public BluetoothDeviceInfo(BluetoothAddress address)
        {
            DeviceAddress = address ?? throw new ArgumentNullException(nameof(address));
        }

        public BluetoothAddress DeviceAddress { get; }
        public string DeviceName => null;
        public bool Authenticated => false;
        public DateTime LastUsed => DateTime.MinValue;
    }

    /// <summary>Bluetooth RFCOMM client. This PC has no Bluetooth radio here: discovery finds nothing and connecting fails.</summary>
    public class BluetoothClient : IDisposable
    {
        private bool _closed;

        public TimeSpan InquiryLength { get; set; } = TimeSpan.FromSeconds(10);

        public BluetoothDeviceInfo[] DiscoverDevices(int? maxDevices, bool authenticated, bool remembered, bool unknown, bool discoverableOnly)
        {
            ObjectDisposedException.ThrowIf(_closed, this);
            return Array.Empty<BluetoothDeviceInfo>();
        }

        /// <summary>Completes at once, as a failed connect; <see cref="EndConnect"/> throws the SocketException.</summary>
        public IAsyncResult BeginConnect(BluetoothEndPoint remoteEP, AsyncCallback requestCallback, object state)
        {
            ArgumentNullException.ThrowIfNull(remoteEP);
            ObjectDisposedException.ThrowIf(_closed, this);
            var completion = new TaskCompletionSource(state);
            // No radio: the Bluetooth address family cannot be used.
            completion.SetException(new SocketException((int)SocketError.AddressFamilyNotSupported));
            requestCallback?.Invoke(completion.Task);
            return completion.Task;
        }

        public void EndConnect(IAsyncResult asyncResult)
        {
            if (asyncResult is not Task task)
                throw new ArgumentException("Not a result of BeginConnect.", nameof(asyncResult));
            task.GetAwaiter().GetResult(); // rethrows the SocketException
        }

        public NetworkStream GetStream()
        {
            ObjectDisposedException.ThrowIf(_closed, this);
            throw new InvalidOperationException("The client is not connected.");
        }

        public void Close() => _closed = true;
        public void Dispose() => Close();
    }
}
