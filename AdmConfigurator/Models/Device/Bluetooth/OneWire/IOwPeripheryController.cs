/*
 * Contract for 1-Wire sensor configuration: start and stop return an int result, completion
 * arrives through an event, and sensor info is read asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device.Commands.OneWire;

namespace AdmConfigurator.Models.Device.Bluetooth.OneWire
{
    internal interface IOwPeripheryController
    {
        Task<int> StartConfigAsync();
        Task<int> StopConfigAsync();
        event EventHandler<OwSensorsConfiguredArgs> OwSensorsConfigEnd;
        Task<List<OwTempSensorInfo>> GetOwSensorsInfoAsync();
    }
}
