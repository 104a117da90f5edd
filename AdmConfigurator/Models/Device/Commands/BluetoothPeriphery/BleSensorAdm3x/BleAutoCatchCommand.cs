/*
 * Builds the BLEAUTOCATCH text command that starts or stops automatic capture of BLE devices, and
 * checks the device's reply. Both constructors write the device type number first. For any type
 * other than NoDevice, they append comma-separated options, each one only if the option before it
 * was given. The reply is judged by the start or stop wording chosen at construction.
 */
using System;
using AdmConfigurator.Models.Device.Commands.Core.Text;

namespace AdmConfigurator.Models.Device.Commands.BluetoothPeriphery.BleSensorAdm3x
{
    [CLSCompliant(false)]
    internal class BleAutoCatchCommand : TextCommand<bool>
    {
        /// <summary>
        /// True when a type other than NoDevice was given; it decides which reply wording counts as
        /// success.
        /// </summary>
        private readonly bool _isStartComamnd;

        public const string CommandName = "BLEAUTOCATCH";

        public BleAutoCatchCommand(BleAutoCatchDeviceType deviceType, int rssi, int? scanTime = null)
        {
            // This overload writes the type as ushort and always adds the level when starting. For
            // example, a type numbered 1 with level -80 and time 30 gives "BLEAUTOCATCH 1,-80,30".
            CommandData = String.Format("{0} {1}", CommandName, (ushort) deviceType);

            _isStartComamnd = deviceType != BleAutoCatchDeviceType.NoDevice;
            if (!_isStartComamnd)
                return;

            CommandData += String.Format(",{0}", rssi);

            if (!scanTime.HasValue)
                return;

            CommandData += String.Format(",{0}", scanTime.Value);
        }

        public BleAutoCatchCommand(BleAutoCatchDeviceType deviceType, bool? rssiFilterEnabled = null, int? rssi = null, int? scanTime = null)
        {
            // This overload writes the type as byte. For example, a type numbered 1 with the
            // filter on, level -80 and no time gives "BLEAUTOCATCH 1,1,-80".
            CommandData = String.Format("{0} {1}", CommandName, (byte)deviceType);

            _isStartComamnd = deviceType != BleAutoCatchDeviceType.NoDevice;
            if (!_isStartComamnd)
                return;

            //версия микропрограммы, для которой команда запускала поиск устройств по-умолчанию, была старше, 
            //у неё не было возможности фильтрации по RSSI и сканирования по времени
            if (!rssiFilterEnabled.HasValue)
                return;

            // The filter flag is sent as 1 or 0.
            CommandData += String.Format(",{0}", Convert.ToInt32(rssiFilterEnabled.Value));

            if (!rssi.HasValue)
                return;

            CommandData += String.Format(",{0}", rssi.Value);

            if (!scanTime.HasValue)
                return;

            CommandData += String.Format(",{0}", scanTime.Value);
        }

        protected override bool ProcessAnswerInternal(string answer)
        {
            // Starting expects "is started" and stopping expects "stopped", both matched in any
            // letter case.
            return _isStartComamnd
                ? answer.ToLowerInvariant().Contains("is started")
                : answer.ToLowerInvariant().Contains("stopped");
        }
    }
}
