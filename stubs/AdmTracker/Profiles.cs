// Stand-in for the ADM tracker and its remote-configuration server, used to run the program's device code here.
using System;
using System.Collections.Generic;

namespace AdmTracker
{
    /// <summary>
    /// What a tracker model is and the settings it starts with.
    /// A settings command is known to the model only if its key is in <see cref="Settings"/>.
    /// </summary>
    internal sealed class Profile
    {
        public string Model { get; private set; }
        /// <summary>Answer to WHO: "0, model name,features,device type,firmware,0".</summary>
        public string Who { get; private set; }
        public uint Firmware { get; private set; }
        public string MinorVersion { get; private set; }
        public string QlVersion { get; private set; }
        public string ScVersion { get; private set; }
        public int GsmSignalPercent { get; private set; }
        public float Latitude { get; private set; }
        public float Longitude { get; private set; }
        /// <summary>GPS satellites in the low nibble, GLONASS in the high one (COM0 byte 25).</summary>
        public byte Satellites { get; private set; }
        public ushort PowerMv { get; private set; }
        public ushort BatteryMv { get; private set; }

        /// <summary>
        /// Starting values, key = command name (with its index, e.g. SETGPRS1, INTRUE0), value = the arguments of its
        /// write form. Keys that are no command of their own: EVENTLIST (numbers, comma separated), INTRUE/INFALSE i
        /// ("min,max"), INFILTER i, OUTPUT (states by output index), CANID i ("id,mask"), TACHOCARD slot, CAMUPLOADSIZE.
        /// </summary>
        public IReadOnlyDictionary<string, string> Settings { get; private set; }

        /// <summary>CAN ids the tracker sees on the vehicle bus (what a COM3 scan finds): the FMS gateway's frames.</summary>
        public static readonly uint[] CanBusIds =
        {
            0x18FEF100, 0x18FEE900, 0x18FEFC00, 0x0CF00400, 0x18FEE500, 0x18FEC100, 0x18FEEE00, 0x18FEF500, 0x18FEF200
        };

        /// <summary>FMS tags CANDEF stores: id and data-byte mask (masks as the program's FMS filter lists them).</summary>
        public static readonly Tuple<uint, uint>[] FmsPreset =
        {
            Tuple.Create(0x18FEF100u, 6u), Tuple.Create(0x18FEE900u, 240u), Tuple.Create(0x18FEFC00u, 2u),
            Tuple.Create(0x0CF00400u, 24u), Tuple.Create(0x18FEE500u, 15u), Tuple.Create(0x18FEC100u, 15u),
            Tuple.Create(0x18FEEE00u, 1u), Tuple.Create(0x18FEF500u, 24u), Tuple.Create(0x18FEF200u, 3u)
        };

        /// <summary>Settings every profile has: peripherals the stand-in answers whatever the model.</summary>
        private static void AddCommon(Dictionary<string, string> s)
        {
            s["IBUTTON"] = "0";
            s["DEBUGINFO"] = "0";
            s["CAMUPLOADSIZE"] = "3";
            s["TACHOCARD0"] = "RUD0000000000001";
            s["TACHOCARD1"] = "";
        }

        public static Profile Get(string model)
        {
            switch ((model ?? string.Empty).Trim().ToUpperInvariant())
            {
                case "ADM50": return Adm50();
                case "ADM100": return Adm100();
                case "ADM007BLE": return Adm007Ble();
                default: throw new ArgumentException("Unknown model '" + model + "': ADM50, ADM100 or ADM007BLE.", nameof(model));
            }
        }

        /// <summary>ADM50, firmware 3: personal tracker, one SIM, one server, beacon mode, alarm numbers.</summary>
        private static Profile Adm50()
        {
            var s = new Dictionary<string, string>(StringComparer.Ordinal)
            {
                ["NAME"] = "ADM50",
                ["SETGPRS0"] = "internet,,",
                ["SETHOST0"] = "127.0.0.1:5000",
                ["PIN0"] = "",
                ["TRACK"] = "3,10,300,5",
                ["PERIOD"] = "10,120",
                ["EVENTLIST"] = "+79001234567",
                ["BATALARM"] = "0,3500",
                ["BTIME"] = "300,600,3600,1200",
                ["BMODE"] = "1,0,0",
                ["TSTIME"] = "600",
                ["TSMODE"] = "1,1",
                ["SOSPOL"] = "0",
                ["DMODE"] = "1",
                ["OUTPUT"] = "0",
            };
            AddCommon(s);
            return new Profile
            {
                Model = "ADM50", Who = "0, ADM50,0,ADM50,3,0", Firmware = 3, MinorVersion = "0",
                QlVersion = "'MC60ECAR01A12', 'MC60_SDK_1.2'", ScVersion = "'A7672E','SDK_1.0'", GsmSignalPercent = 80,
                Latitude = 55.75f, Longitude = 37.625f, Satellites = 0x48, PowerMv = 5000, BatteryMv = 4100,
                Settings = s
            };
        }

        /// <summary>ADM100, firmware 0: vehicle tracker, two SIMs, one server, 2 analog and 2 pulse inputs, 1 output, RS-485 fuel sensors.</summary>
        private static Profile Adm100()
        {
            var s = new Dictionary<string, string>(StringComparer.Ordinal)
            {
                ["NAME"] = "ADM100",
                ["SETGPRS0"] = "internet,,",
                ["SETGPRS1"] = "internet,,",
                ["SIMPRIORITY"] = "0",
                ["PIN0"] = "",
                ["PIN1"] = "",
                ["SETHOST0"] = "127.0.0.1:5000",
                ["SETPROTOCOL0"] = "0",
                ["PROTOCOL0"] = "0",
                ["TRACK"] = "3,10,300,5",
                ["PERIOD"] = "10,120",
                ["INSTATIC"] = "0,1",
                ["INFILTER0"] = "100",
                ["INTRUE0"] = "5000,30000",
                ["INFALSE0"] = "0,3000",
                ["INFILTER1"] = "100",
                ["INTRUE1"] = "5000,30000",
                ["INFALSE1"] = "0,3000",
                ["IMPULSE"] = "0,0",
                ["OUTPUT"] = "0",
                ["LLS485"] = "0,0,0",
            };
            AddCommon(s);
            return new Profile
            {
                Model = "ADM100", Who = "0, ADM100,0,ADM100,0,0", Firmware = 0, MinorVersion = "0",
                QlVersion = "'MC60ECAR01A12', 'MC60_SDK_1.2'", ScVersion = "'A7672E','SDK_1.0'", GsmSignalPercent = 80,
                Latitude = 55.75f, Longitude = 37.625f, Satellites = 0x48, PowerMv = 12500, BatteryMv = 4100,
                Settings = s
            };
        }

        /// <summary>
        /// ADM007 BLE, firmware 32: the ADM100's settings (it reads one SIM and one analog input of them), a speed static
        /// threshold, alarm numbers, BLE sensors (BLESENSOR0..4, two enrolled) and fuel sensors (FUEL0..2); an empty slot
        /// holds the empty address of the write form ("0", FUEL "*").
        /// </summary>
        private static Profile Adm007Ble()
        {
            Profile profile = Adm100();
            var s = new Dictionary<string, string>(profile.Settings, StringComparer.Ordinal)
            {
                ["NAME"] = "ADM007BLE",
                ["SPEEDSTATIC"] = "5",
                ["EVENTLIST"] = "",
                ["BLESENSOR0"] = "A1B2C3D4E5F6",
                ["BLESENSOR1"] = "A1B2C3D4E5F7",
            };
            for (int i = 2; i < 5; i++) s["BLESENSOR" + i] = "0";
            for (int i = 0; i < 3; i++) s["FUEL" + i] = "*";
            profile.Model = "ADM007BLE";
            profile.Who = "0, ADM007BLE,0,ADM007BLE,32,0";
            profile.Firmware = 32;
            profile.Settings = s;
            return profile;
        }
    }
}
