/*
 * Holds one Escort TH BLE sensor's readings and works out two input states from
 * AtmosphereOrInputsMask, once, in the constructor.
 */
using AdmConfigurator.ViewModels.Device;

namespace AdmConfigurator.Models.Device.Commands.BluetoothPeriphery.BleSensorAdm3x
{
    internal class BleEscortThBleSensorInfo : BleFuelSensorInfoBase
    {
        public double Voltage { get; set; }
        public uint Light { get; set; }
        public EscortThBleInputsPresenceMode Inputs { get; set; }
        /// <summary>
        /// The mask is decoded whatever Inputs says.
        /// </summary>
        public uint AtmosphereOrInputsMask { get; set; }
        public double Humidity { get; set; }

        public BleEscortThBleSensorInfo(int index, string address, BleAutoCatchDeviceType bleDeviceType, uint firmwareVersion,
            int rssi, int lastMessageTimeSec,
            ushort fuelLevel, int fuelTemperature, double voltage, uint light, EscortThBleInputsPresenceMode inputs,
            uint atmosphereOrInputsMask, double humidity)
            : base(index, address, bleDeviceType, firmwareVersion, rssi, lastMessageTimeSec, fuelLevel, fuelTemperature)
        {
            Voltage = voltage;
            Light = light;
            Inputs = inputs;
            AtmosphereOrInputsMask = atmosphereOrInputsMask;
            Humidity = humidity;

            // For values 0 to 3, bit 0 drives input 1 and bit 1 drives input 2: 3 sets both, 2
            // sets only input 2 and 1 sets only input 1. Any other value, such as 0 or 5, clears
            // both.
            switch (AtmosphereOrInputsMask)
            {
                case 3:
                    inputState1 = true;
                    inputState2 = true;
                    break;
                case 2:
                    inputState1 = false;
                    inputState2 = true;
                    break;
                case 1:
                    inputState1 = true;
                    inputState2 = false;
                    break;
                default:
                    inputState1 = false;
                    inputState2 = false;
                    break;
            }
        }


        /// <summary>
        /// These are computed only at construction, so a later change to the settable
        /// AtmosphereOrInputsMask does not update them.
        /// </summary>
        public bool inputState1 { get; }
        public bool inputState2 { get; }


    }
}
