/*
 * Holds one BLE fuel cap sensor reading. The base class takes identity, signal and fuel values,
 * and this type adds cap status flags, battery percentage and opened/rotated booleans, all set
 * once in the constructor.
 */
using System;

namespace AdmConfigurator.Models.Device.Commands.BluetoothPeriphery.BleSensorAdm3x
{
    internal class BleTrackFuelCapSensorInfo : BleFuelSensorInfoBase
    {
        /// <summary>
        /// Each value is its own bit, so states can be combined: 0x01 | 0x20 = 0x21 means detached
        /// with a rotation event.
        /// </summary>
        [Flags]
        public enum CapStatus
        {
            Empty = 0x00,
            DetachmentFlag = 0x01,
            DetachmentEventFlag = 0x02,
            AttachmentEventFlag = 0x04,
            UnlockFlag = 0x08,
            RotationFlag = 0x10,
            RotationEventFlag = 0x20,
        }

        public CapStatus CapStat
        {
            get;
        }

        public bool IsCapRotated
        {
            get;
        }

        public bool IsCapOpened
        {
            get;
        }

        public uint BatteryVoltagePercent
        {
            get;
        }

        public BleTrackFuelCapSensorInfo(int index, string address, BleAutoCatchDeviceType bleDeviceType, uint firmwareVersion, int rssi, int lastMessageTimeSec,
            ushort fuelLevel, int fuelTemperature, CapStatus capStatus, uint batteryVoltagePercent, bool isCapOpened, bool isCapRotated)
            : base(index, address, bleDeviceType, firmwareVersion, rssi, lastMessageTimeSec, fuelLevel, fuelTemperature)
        {
            // The opened and rotated booleans are stored as passed, separately from CapStat, and
            // are not checked against its flags.
            CapStat = capStatus;
            BatteryVoltagePercent = batteryVoltagePercent;
            IsCapOpened = isCapOpened;
            IsCapRotated = isCapRotated;
        }
    }
}
