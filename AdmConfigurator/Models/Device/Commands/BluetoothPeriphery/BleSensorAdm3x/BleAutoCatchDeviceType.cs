/*
 * Flags selecting which BLE sensor types auto-catch looks for; types combine with bitwise OR.
 */
using System;

namespace AdmConfigurator.Models.Device.Commands.BluetoothPeriphery.BleSensorAdm3x
{
    [Flags]
    internal enum BleAutoCatchDeviceType
    {
        NoDevice = 0x00,
        ADM = 0x01,
        FuelEscort = 0x02,
        Technotone_DUT_E = 0x04,
        Technotone_GNOM = 0x08,
        Eurosens = 0x10,
        MieltaFantom = 0x20,
        TrackFuelCap = 0x40,
        EscortDu = 0x80,
        EscortGcam = 0x100,
        Italon = 0x200,
        Escort_TH_BLE = 0x400,
        Technocom_TKLS_AIR = 0x800,

        /// <summary>
        /// 0xFF covers only the first eight types, ADM through EscortDu; EscortGcam (0x100) and
        /// later bits are included only by ExtendedAll.
        /// </summary>
        All = 0xFF,

        ExtendedAll = 0xFFFF
    }
}
