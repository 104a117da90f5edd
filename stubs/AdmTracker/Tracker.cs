// Stand-in for the ADM tracker and its remote-configuration server, used to run the program's device code here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace AdmTracker
{
    /// <summary>
    /// The tracker's side of the text protocol: one command line in, its answer frame(s) out.
    /// Settings live in one key/value store seeded from the profile; a write stores its arguments and is answered
    /// with the read-back form of the new value, a read is answered with the read-back form of the stored value.
    /// Not thread-safe: the caller serialises calls.
    /// </summary>
    internal sealed class Tracker
    {
        private const byte SyncAnswerStart = 0x03;
        private const byte FrameEnd = 0x00;
        private const byte CanScanAnswerStart = 0x02;
        private const byte AsyncAnswerStart = 0x05;
        private const byte AsyncStringData = 0x03;
        private const string HeadsetAddress = "0011AABBCCDD";
        private const int CanTagCount = 64;
        private const int CanTagBytes = 16;
        private const string Unrecognized = "Unrecognized command";

        /// <summary>
        /// Read-back forms that are not "NAME value" ({0} = name, {1} = stored value): the program's parsers need
        /// these ('=' in TSTIME/TSMODE/TMODE/MAKECALLTIME/RINGS/MAXACC/BATALARM/BMODE/SOSPOL/PROTOCOL/SETHOST/PIN,
        /// quotes in NAME). Looked up by the full key, then by the key without its index digits.
        /// </summary>
        private static readonly Dictionary<string, string> ReadBackForms = new Dictionary<string, string>(StringComparer.Ordinal)
        {
            ["NAME"] = "{0} '{1}'",
            ["SETHOST"] = "{0}={1}",
            ["PIN"] = "{0}={1}",
            ["PROTOCOL"] = "{0}={1}",
            ["TSTIME"] = "{0}={1}",
            ["TSMODE"] = "{0}={1}",
            ["TMODE"] = "{0}={1}",
            ["MAKECALLTIME"] = "{0}={1}",
            ["RINGS"] = "{0}={1}",
            ["MAXACC"] = "{0}={1}",
            ["BATALARM"] = "{0}={1}",
            ["BMODE"] = "{0}={1}",
            ["SOSPOL"] = "{0}={1}",
        };

        private readonly Profile _profile;
        private readonly Dictionary<string, string> _settings = new Dictionary<string, string>(StringComparer.Ordinal);
        private ushort _packetNumber;
        private bool _canScanStarted;

        public Tracker(Profile profile, string imei, string password)
        {
            _profile = profile;
            Imei = imei;
            Password = password;
            LoadProfileSettings();
        }

        public string Imei { get; }

        /// <summary>The tracker's password; the server checks it, PASS old,new changes it.</summary>
        public string Password { get; private set; }

        public string GetSetting(string command)
        {
            string value;
            return _settings.TryGetValue(KeyOf(NameOf(command)), out value) ? value : null;
        }

        public void SetSetting(string command, string value)
        {
            _settings[KeyOf(NameOf(command))] = value ?? string.Empty;
        }

        /// <summary>
        /// Answers one command (its text without terminator). Returns the bytes to send: one 03…00 frame, except
        /// CANREADALL (one frame per tag slot), COM3 0 (the 02-headed CAN scan result), and the searches of the
        /// tracker's periphery (BTSCANSTART, HSCONNECT, BLEAUTOCATCH, OWCONFIG 1), whose findings follow as asynchronous frames.
        /// <paramref name="rawBytesToFollow"/> is the size of a raw firmware image announced by the command.
        /// </summary>
        public byte[] Execute(string commandLine, out int rawBytesToFollow)
        {
            rawBytesToFollow = 0;
            string line = commandLine.Trim();
            int space = line.IndexOf(' ');
            string name = (space < 0 ? line : line.Substring(0, space)).ToUpperInvariant();
            string args = space < 0 ? string.Empty : line.Substring(space + 1).Trim();

            switch (name)
            {
                case "WHO": return Frame(_profile.Who);
                case "MINORVER": return Frame("MINORVER " + _profile.MinorVersion);
                case "IMEI": return Frame("IMEI " + Imei);
                case "USB": return Frame(args == Password ? "PASS OK" : "PASS ERROR");
                case "PASS": return Frame(ChangePassword(args));
                case "COM0": return Frame(PollPacket());
                case "COM3": return CanScan(args);
                case "GSMSIGNAL": return Frame(GsmSignal());
                case "RESET": return Frame("reset...");
                case "RELOAD": return Frame("Reloading...");
                case "ERASE": return Frame(Erase(args));
                case "CONFIGWRITESTART":
                case "CONFIGWRITESTOP": return Frame(name);
                case "QLVERSION": return Frame("QLVERSION " + _profile.QlVersion);
                case "SCVERSION": return Frame("SCVERSION " + _profile.ScVersion);
                case "UPDATE": return Frame(Update(args, out rawBytesToFollow));
                case "BTUPDATE": return Frame(BluetoothUpdate(args, out rawBytesToFollow));
                case "CAMUPLOADNUL":
                    _settings["CAMUPLOADSIZE"] = "0";
                    return Frame("CAMUPLOADNUL OK");
                case "CAMUPLOADSIZE": return Frame("CAMUPLOADSIZE " + _settings["CAMUPLOADSIZE"]);
                case "TACHOGETCARDNUMBER": return Frame(TachoCardNumber(args));
                case "TACHOGETDDD": return Frame("TACHOGETDDD start upload");
                case "CANMEMORY":
                case "CANNUL":
                case "CANDEF":
                case "CANID": return Frame(CanStorage(name, args));
                case "CANREADALL": return CanReadAll();
                case "OUTPUT": return Frame(Output(args));
                case "ININFO": return Frame(InputInformation(args));
                case "INTRUE":
                case "INFALSE":
                case "INFILTER": return Frame(InputSetting(name, args));
                case "EVENTLIST":
                case "EVENTLISTADD":
                case "EVENTLISTCLEAR":
                case "EVENTLISTSHOW": return Frame(EventList(name, args));
                case "BLESENSOR":
                case "BLEFUEL":
                case "FUEL": return Frame(SensorSlots(name, args));
                case "BTSCANSTART":
                    return Frame("BTSCANSTART scan is started")
                        .Concat(AsyncFrame("BTSCANSTART [1] Headset. Address: " + HeadsetAddress))
                        .Concat(AsyncFrame("BTSCANSTART scan is over")).ToArray();
                case "HSCONNECT":
                    return Frame(args == "0" ? "Disconnecting device " + HeadsetAddress : "Connecting device " + args)
                        .Concat(AsyncFrame(string.Format("HSCONNECT {0}, {1}: {2} OK", HeadsetAddress,
                            args == "0" ? 0 : 1, args == "0" ? "Disconnect" : "Connect"))).ToArray();
                case "BLEAUTOCATCH":
                    return args.StartsWith("0", StringComparison.Ordinal)
                        ? Frame("BLEAUTOCATCH stopped")
                        : Frame("BLEAUTOCATCH is started")
                            .Concat(AsyncFrame("BLEAUTOCATCH [0; 1] name: 'ADM31'; address: 'AABBCCDDEEFF'; rssi: -55"))
                            .Concat(AsyncFrame("BLEAUTOCATCH scan is over")).ToArray();
                case "OWCONFIG":
                    return args == "1"
                        ? Frame("OWCONFIG started").Concat(AsyncFrame("OWCONFIG sensors 2")).ToArray()
                        : Frame("OWCONFIG 2");
            }

            if (name.StartsWith("PIN", StringComparison.Ordinal) && _settings.ContainsKey(name))
            {
                // PIN<i> <pin> sets the SIM's PIN, bare PIN<i> removes it (the program sends only these two forms).
                _settings[name] = args;
                return Frame(string.Format(ReadBackForms["PIN"], name, args));
            }

            if (name == "PROTOCOL" && args == "???")
            {
                args = string.Empty; // "is the protocol busy?": never busy, answered with the current value
            }

            return Frame(Setting(name, args));
        }

        /// <summary>The generic rule: a known setting is read (no arguments) or written (arguments), both answered with its read-back form.</summary>
        private string Setting(string name, string args)
        {
            string key = KeyOf(name);
            if (!_settings.ContainsKey(key))
            {
                return Unrecognized;
            }

            if (args.Length > 0)
            {
                _settings[key] = NormalizeWrite(key, args);
            }

            string value = _settings[key];
            string shownName = name;
            if (key.StartsWith("SETHOST", StringComparison.Ordinal))
            {
                shownName = key;                                  // DN<i> writes are answered as SETHOST<i>
                value = value.Length == 0 ? ":0" : value;         // disabled server
            }
            else if (key.StartsWith("PROTOCOL", StringComparison.Ordinal))
            {
                shownName = "PROTOCOL";                           // "PROTOCOL0=…" would read as value 0
            }

            return string.Format(CultureInfo.InvariantCulture, FormOf(key), shownName, value);
        }

        private static string FormOf(string key)
        {
            string form;
            if (ReadBackForms.TryGetValue(key, out form) || ReadBackForms.TryGetValue(key.TrimEnd("0123456789".ToCharArray()), out form))
            {
                return form;
            }

            return "{0} {1}";
        }

        private static string NameOf(string command)
        {
            string trimmed = (command ?? string.Empty).Trim();
            int space = trimmed.IndexOf(' ');
            return (space < 0 ? trimmed : trimmed.Substring(0, space)).ToUpperInvariant();
        }

        /// <summary>DN&lt;i&gt; is stored as SETHOST&lt;i&gt;; bare SETPROTOCOL/PROTOCOL are server 0's.</summary>
        private static string KeyOf(string name)
        {
            if (name.Length > 2 && name.StartsWith("DN", StringComparison.Ordinal) && name.Substring(2).All(char.IsDigit))
            {
                return "SETHOST" + name.Substring(2);
            }

            if (name == "SETPROTOCOL" || name == "PROTOCOL")
            {
                return name + "0";
            }

            return name;
        }

        /// <summary>SETHOST&lt;i&gt; a,b,c,d,port and SETHOST&lt;i&gt; a.b.c.d:port / DN&lt;i&gt; host:port are stored as "host:port", SETHOST&lt;i&gt; 0 as "".</summary>
        private static string NormalizeWrite(string key, string args)
        {
            if (!key.StartsWith("SETHOST", StringComparison.Ordinal))
            {
                return args;
            }

            if (args == "0")
            {
                return string.Empty;
            }

            string[] parts = args.Split(',');
            return parts.Length == 5 ? string.Join(".", parts, 0, 4) + ":" + parts[4] : args;
        }

        private void LoadProfileSettings()
        {
            _settings.Clear();
            foreach (var setting in _profile.Settings)
            {
                _settings[setting.Key] = setting.Value;
            }
        }

        private string ChangePassword(string args)
        {
            string[] parts = args.Split(',');
            if (parts.Length != 2 || parts[0] != Password || parts[1].Length == 0)
            {
                return "PASS ERROR";
            }

            Password = parts[1];
            return "NEW PASS " + Password;
        }

        private string Erase(string args)
        {
            switch (args.ToUpperInvariant())
            {
                case "EEPROM":
                    LoadProfileSettings(); // factory reset: settings back to the profile's
                    return "ERASE EEPROM";
                case "FLASH":
                    _packetNumber = 0;     // the track storage is emptied
                    return "Erasing...";
                default:
                    return Unrecognized;
            }
        }

        /// <summary>UPDATE = GPRS update; UPDATE USB|BT,&lt;size&gt; announces a raw image of that size.</summary>
        private static string Update(string args, out int rawBytesToFollow)
        {
            rawBytesToFollow = 0;
            if (args.Length == 0)
            {
                return "start update";
            }

            string[] parts = args.Split(',');
            int size;
            if (parts.Length != 2 || !int.TryParse(parts[1], NumberStyles.None, CultureInfo.InvariantCulture, out size))
            {
                return "UPDATE ERROR";
            }

            rawBytesToFollow = size;
            return "UPDATE " + size.ToString(CultureInfo.InvariantCulture);
        }

        private static string BluetoothUpdate(string args, out int rawBytesToFollow)
        {
            rawBytesToFollow = 0;
            int size;
            if (!int.TryParse(args, NumberStyles.None, CultureInfo.InvariantCulture, out size))
            {
                return "BTUPDATE ERROR";
            }

            rawBytesToFollow = size;
            return "BTUPDATE " + size.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>Signal level from the profile; gsg/gsl say whether data reaches a server: 100 = sent, 60 = no server address.</summary>
        private string GsmSignal()
        {
            string host;
            bool hasServer = _settings.TryGetValue("SETHOST0", out host) && host.Length > 0;
            int state = hasServer ? 100 : 60;
            return string.Format(CultureInfo.InvariantCulture, "Signal: {0}%, gsg:{1}, gsl:{1}", _profile.GsmSignalPercent, state);
        }

        private string TachoCardNumber(string args)
        {
            string card;
            if (!_settings.TryGetValue("TACHOCARD" + args, out card))
            {
                return "TACHOGETCARDNUMBER ERROR";
            }

            return "TACHOGETCARDNUMBER " + args + ": " + card;
        }

        /// <summary>
        /// COM0: the current record as a hex string, little-endian. Navigation block (34 bytes) always; then the
        /// outputs, analog-input, pulse-input and fuel blocks that the stored PROTOCOL flags (4, 8, 16, 32) select.
        /// </summary>
        private string PollPacket()
        {
            uint protocol = 0;
            string protocolValue;
            if (_settings.TryGetValue("PROTOCOL0", out protocolValue))
            {
                uint.TryParse(protocolValue, NumberStyles.None, CultureInfo.InvariantCulture, out protocol);
            }

            byte blocks = (byte)(protocol & 0x3C);
            var packet = new List<byte>(67);
            var navigation = new byte[34];
            navigation[3] = blocks;
            navigation[4] = (byte)_profile.Firmware;
            _packetNumber++;
            PutUInt16(navigation, 5, _packetNumber);
            PutUInt16(navigation, 7, 0);                                        // status flags
            Buffer.BlockCopy(BitConverter.GetBytes(_profile.Latitude), 0, navigation, 9, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(_profile.Longitude), 0, navigation, 13, 4);
            PutUInt16(navigation, 19, 0);                                       // speed x10: standing still
            navigation[25] = _profile.Satellites;
            PutUInt32(navigation, 26, (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            PutUInt16(navigation, 30, _profile.PowerMv);
            PutUInt16(navigation, 32, _profile.BatteryMv);
            packet.AddRange(navigation);

            if ((blocks & 4) != 0)
            {
                byte outputBits = 0;
                bool[] outputs = OutputStates();
                for (int i = 0; i < outputs.Length && i < 8; i++)
                {
                    outputBits |= (byte)(outputs[i] ? 1 << i : 0);
                }

                packet.AddRange(new byte[] { outputBits, 0, 0, 0 });            // outputs, -, inputs, input alarms
            }

            if ((blocks & 8) != 0) packet.AddRange(new byte[12]);              // analog inputs: nothing connected
            if ((blocks & 16) != 0) packet.AddRange(new byte[8]);              // pulse inputs
            if ((blocks & 32) != 0) packet.AddRange(new byte[9]);              // fuel sensors
            packet[2] = (byte)packet.Count;
            return Convert.ToHexString(packet.ToArray());
        }

        /// <summary>
        /// COM3 &lt;sec&gt; sets the scan time, COM3 1 starts a scan, COM3 0 stops it and answers 02 00 00 N with N 7-byte
        /// containers: one per CAN id seen on the bus (code, length 4, id) and a closing one (FE FD + checksum).
        /// </summary>
        private byte[] CanScan(string args)
        {
            int code;
            if (!int.TryParse(args, NumberStyles.None, CultureInfo.InvariantCulture, out code))
            {
                return Frame("COM3 ERROR");
            }

            if (code != 0)
            {
                _canScanStarted |= code == 1;
                return Frame("COM3 " + code.ToString(CultureInfo.InvariantCulture));
            }

            uint[] found = _canScanStarted ? Profile.CanBusIds : new uint[0];
            _canScanStarted = false;
            var answer = new List<byte> { CanScanAnswerStart, 0, 0, 0 };
            if (found.Length > 0)
            {
                answer[3] = (byte)(found.Length + 1);
                foreach (uint id in found)
                {
                    answer.AddRange(new byte[] { 0x01, 0x00, 0x04 });
                    answer.AddRange(BitConverter.GetBytes(id));
                }

                int checksum = answer.Skip(4).Sum(b => b) & 0xFFFF;
                answer.AddRange(new byte[] { 0x00, 0x00, 0x04, 0xFE, 0xFD, (byte)checksum, (byte)(checksum >> 8) });
            }

            return answer.ToArray();
        }

        /// <summary>CANMEMORY / CANNUL (clear) / CANDEF (FMS preset) / CANID 1,i,id,mask (id 0 = delete), answered with "total,free,max,remaining".</summary>
        private string CanStorage(string name, string args)
        {
            switch (name)
            {
                case "CANNUL":
                    ClearCanTags();
                    break;
                case "CANDEF":
                    ClearCanTags();
                    for (int i = 0; i < Profile.FmsPreset.Length; i++)
                    {
                        _settings["CANID" + i] = Profile.FmsPreset[i].Item1 + "," + Profile.FmsPreset[i].Item2;
                    }

                    break;
                case "CANID":
                    uint[] values;
                    if (!TryParseNumbers(args, 4, out values) || values[1] >= CanTagCount)
                    {
                        return "CANID ERROR";
                    }

                    string key = "CANID" + values[1];
                    if (values[2] == 0)
                    {
                        _settings.Remove(key);
                    }
                    else
                    {
                        _settings[key] = values[2] + "," + values[3];
                    }

                    return string.Format(CultureInfo.InvariantCulture, "CANID {0},{1},{2},{3}", values[0], values[1], values[2], CanStorageInformation());
            }

            return name + " " + CanStorageInformation();
        }

        private string CanStorageInformation()
        {
            int used = Enumerable.Range(0, CanTagCount).Count(i => _settings.ContainsKey("CANID" + i));
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}",
                CanTagCount * CanTagBytes, (CanTagCount - used) * CanTagBytes, CanTagCount, CanTagCount - used);
        }

        private void ClearCanTags()
        {
            for (int i = 0; i < CanTagCount; i++)
            {
                _settings.Remove("CANID" + i);
            }
        }

        /// <summary>CANREADALL: one frame per tag slot (the program waits for as many as CANMEMORY's maximum): "CANREADALL 1,index,id,value,mask".</summary>
        private byte[] CanReadAll()
        {
            var frames = new List<byte>();
            for (int i = 0; i < CanTagCount; i++)
            {
                string tag;
                string[] idAndMask = _settings.TryGetValue("CANID" + i, out tag) ? tag.Split(',') : new[] { "0", "0" };
                frames.AddRange(Frame(string.Format(CultureInfo.InvariantCulture, "CANREADALL 1,{0},{1},0,{2}", i, idAndMask[0], idAndMask[1])));
            }

            return frames.ToArray();
        }

        private bool[] OutputStates()
        {
            string value;
            if (!_settings.TryGetValue("OUTPUT", out value))
            {
                return new bool[0];
            }

            return value.Split(',').Select(s => s.Trim() == "1").ToArray();
        }

        /// <summary>
        /// OUTPUT: read gives one digit per output, output 0 rightmost ("OUTPUT 0"); OUTPUT ? gives "OUTPUT 0,s0;1,s1";
        /// OUTPUT s sets output 0, OUTPUT i,s sets output i; a write is answered like a read.
        /// </summary>
        private string Output(string args)
        {
            if (!_settings.ContainsKey("OUTPUT"))
            {
                return Unrecognized;
            }

            bool[] outputs = OutputStates();
            if (args == "?")
            {
                return "OUTPUT " + string.Join(";", outputs.Select((s, i) => i + "," + (s ? 1 : 0)));
            }

            if (args.Length > 0)
            {
                uint[] values;
                bool ok = args.Contains(',') ? TryParseNumbers(args, 2, out values) : TryParseNumbers("0," + args, 2, out values);
                if (!ok || values[0] >= outputs.Length || values[1] > 1)
                {
                    return "OUTPUT ERROR";
                }

                outputs[values[0]] = values[1] == 1;
                _settings["OUTPUT"] = string.Join(",", outputs.Select(s => s ? "1" : "0"));
            }

            return "OUTPUT " + string.Concat(outputs.Reverse().Select(s => s ? "1" : "0"));
        }

        /// <summary>ININFO i: "ININFO i: Filter time t InTrue min..max InFalse min..max", from INFILTER/INTRUE/INFALSE i.</summary>
        private string InputInformation(string args)
        {
            string filter, inTrue, inFalse;
            if (!_settings.TryGetValue("INFILTER" + args, out filter) || !_settings.TryGetValue("INTRUE" + args, out inTrue)
                || !_settings.TryGetValue("INFALSE" + args, out inFalse))
            {
                return Unrecognized;
            }

            return string.Format(CultureInfo.InvariantCulture, "ININFO {0}: Filter time {1} InTrue {2} InFalse {3}",
                args, filter, inTrue.Replace(",", ".."), inFalse.Replace(",", ".."));
        }

        /// <summary>INTRUE/INFALSE i,min,max and INFILTER i,t: stored under NAME+i, answered with the command.</summary>
        private string InputSetting(string name, string args)
        {
            int comma = args.IndexOf(',');
            string key = comma < 0 ? null : name + args.Substring(0, comma).Trim();
            if (key == null || !_settings.ContainsKey(key))
            {
                return Unrecognized;
            }

            uint[] values;
            if (!TryParseNumbers(args, name == "INFILTER" ? 2 : 3, out values))
            {
                return name + " ERROR";
            }

            _settings[key] = string.Join(",", values.Skip(1));
            return name + " " + string.Join(",", values);
        }

        /// <summary>
        /// Alarm numbers. Old form: EVENTLISTSHOW, EVENTLISTADD n, EVENTLISTCLEAR; new form: EVENTLIST, EVENTLIST n,
        /// EVENTLIST 255 (clear). The list reads "(1)=n1, (2)=n2"; an add is answered with the list.
        /// </summary>
        private string EventList(string name, string args)
        {
            string stored;
            if (!_settings.TryGetValue("EVENTLIST", out stored))
            {
                return Unrecognized;
            }

            bool oldForm = name != "EVENTLIST";
            string title = oldForm ? "EVENT LIST" : "EVENTLIST";
            var numbers = stored.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            if (name == "EVENTLISTCLEAR" || (name == "EVENTLIST" && args == "255"))
            {
                _settings["EVENTLIST"] = string.Empty;
                return title + " CLEARED";
            }

            if ((name == "EVENTLISTADD" || name == "EVENTLIST") && args.Length > 0)
            {
                numbers.Add(args);
                _settings["EVENTLIST"] = string.Join(",", numbers);
            }
            else if (name == "EVENTLISTADD" || (name == "EVENTLISTSHOW" && args.Length > 0))
            {
                return Unrecognized;
            }

            if (numbers.Count == 0)
            {
                return title + " EMPTY";
            }

            return title + ": " + string.Join(", ", numbers.Select((n, i) => "(" + (i + 1) + ")=" + n));
        }

        /// <summary>
        /// BLE and fuel sensor slots, stored under NAME+i: NAME i,address writes slot i (the empty address "0", FUEL "*",
        /// empties it); a read or write is answered with every slot: "BLESENSOR (0):address,(1):0", "FUEL [0,BLE]:address,[1,485]:5,[2]:*".
        /// </summary>
        private string SensorSlots(string name, string args)
        {
            var slots = Enumerable.Range(0, 8).Where(i => _settings.ContainsKey(name + i)).ToList();
            if (slots.Count == 0)
            {
                return Unrecognized;
            }

            if (args.Length > 0)
            {
                string[] parts = args.Split(',');
                string key = name + parts[0].Trim();
                if (parts.Length != 2 || !_settings.ContainsKey(key))
                {
                    return name + " ERROR";
                }

                _settings[key] = parts[1].Trim();
            }

            return name + " " + string.Join(",", slots.Select(i => SensorSlot(name, i, _settings[name + i])));
        }

        private static string SensorSlot(string name, int index, string address)
        {
            if (name != "FUEL")
            {
                return "(" + index + "):" + address;
            }

            return "[" + index + (address == "*" ? string.Empty : address.Length == 12 ? ",BLE" : ",485") + "]:" + address;
        }

        private static bool TryParseNumbers(string args, int count, out uint[] values)
        {
            string[] parts = args.Split(',');
            values = new uint[parts.Length];
            if (parts.Length != count)
            {
                return false;
            }

            for (int i = 0; i < parts.Length; i++)
            {
                if (!uint.TryParse(parts[i].Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out values[i]))
                {
                    return false;
                }
            }

            return true;
        }

        private static void PutUInt16(byte[] buffer, int offset, ushort value)
        {
            buffer[offset] = (byte)value;
            buffer[offset + 1] = (byte)(value >> 8);
        }

        private static void PutUInt32(byte[] buffer, int offset, uint value)
        {
            PutUInt16(buffer, offset, (ushort)value);
            PutUInt16(buffer, offset + 2, (ushort)(value >> 16));
        }

        /// <summary>An asynchronous string packet: 05, 03, the text, 00 (what the tracker reports of a search it runs).</summary>
        private static byte[] AsyncFrame(string text)
        {
            return new[] { AsyncAnswerStart, AsyncStringData }.Concat(Frame(text).Skip(1)).ToArray();
        }

        /// <summary>A synchronous answer: 03 &lt;ASCII text&gt; 00.</summary>
        private static byte[] Frame(string text)
        {
            byte[] payload = Encoding.ASCII.GetBytes(text.Replace('\0', ' '));
            var frame = new byte[payload.Length + 2];
            frame[0] = SyncAnswerStart;
            Buffer.BlockCopy(payload, 0, frame, 1, payload.Length);
            frame[frame.Length - 1] = FrameEnd;
            return frame;
        }
    }
}
