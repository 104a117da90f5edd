/*
 * Cleaner contract whose Start takes the pairing-finished AutoResetEvent.
 */
using System.Threading;

namespace AdmConfigurator.Models.Device.Bluetooth
{
    internal interface IBluetoothUnusedDeviceCleaner
    {
        void Start(AutoResetEvent pairingOperationIsFinishedSignal);
    }
}
