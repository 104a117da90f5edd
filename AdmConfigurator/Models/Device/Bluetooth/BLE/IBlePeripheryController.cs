/*
 * Contract for BLE sensor auto-configuration: start and stop return a bool outcome, results arrive
 * through a per-sensor event and a scan-completed event, and separate async queries read ADM
 * sensor info and two fuel info lists.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using AdmConfigurator.Models.Device.Commands.BluetoothPeriphery.BleSensorAdm3x;

namespace AdmConfigurator.Models.Device.Bluetooth.BLE
{
    internal interface IBlePeripheryController
    {
        Task<bool> StartAutoConfAsync(bool isRssiFilterEnabled);
        Task<bool> StopAutoConfAsync();

        event EventHandler<BleSensorConfiguredArgs> BleSensorConfigured;
        event EventHandler BleSensorScanIsCompleted;

        Task<List<BleAdmSensorInfo>> GetBleSensorInfoAsync();

        Task<List<BleFuelSensorInfoBase>> GetBleFuelInformation();

        Task<List<BleFuelSensorInfoBase>> GetFuelUnitedInformation();
    }
}
