/*
 * Holds one Technotone fuel sensor's readings: the shared fuel data plus a read-only DtcMask that
 * is set only in the constructor.
 */
using AdmConfigurator.ViewModels.Device;

namespace AdmConfigurator.Models.Device.Commands.BluetoothPeriphery.BleSensorAdm3x
{
    internal class BleTechnotoneSensorInfo : BleFuelSensorInfoBase
    {
        public uint DtcMask
        {
            get;
        }

        public BleTechnotoneSensorInfo(int index, string address, BleAutoCatchDeviceType bleDeviceType, uint firmwareVersion, int rssi, int lastMessageTimeSec,
            ushort fuelLevel, int fuelTemperature, uint dtcMask) : base(index, address, bleDeviceType, firmwareVersion, rssi, lastMessageTimeSec, fuelLevel, fuelTemperature)
        {
            DtcMask = dtcMask;
        }
    }
}
