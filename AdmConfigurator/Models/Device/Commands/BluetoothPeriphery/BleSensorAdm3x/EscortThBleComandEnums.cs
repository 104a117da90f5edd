/*
 * Flag for switching Escort TH BLE inputs on (1) or off (0).
 */
using System;

namespace AdmConfigurator.Models.Device.Commands.BluetoothPeriphery.BleSensorAdm3x
{
    [Flags]
    public enum EscortThBleInputsPresenceMode
    {
        InputsOff = 0x00,
        InputsOn = 0x01,
    }
}
