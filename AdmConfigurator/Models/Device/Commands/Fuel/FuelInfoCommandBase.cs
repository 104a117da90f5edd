/*
 * Turns a multi-sensor info answer into a list of typed BLE sensor records. A derived command
 * supplies CommonDataRegex, and ProcessAnswerInternal runs it over the whole answer, treating the
 * text of each match as one sensor line. ParseCommonData reads the index, address, RSSI, LMT and
 * optional DT device type from that line. The device type then chooses which private Parse helpers
 * read the type-specific fields and which record class is built. Optional fields that are absent
 * fall back to zero, false or a default enum, while a missing main payload or an unhandled device
 * type throws, so no partial list is returned.
 */
using AdmConfigurator.Models.Device.Commands.BluetoothPeriphery.BleSensorAdm3x;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace AdmConfigurator.Models.Device.Commands.Fuel
{
    abstract class FuelInfoCommandBase : TextCommand<List<BleFuelSensorInfoBase>>
    {
        /// <summary>
        /// Searched anywhere in the sensor line; when it is absent, ParseCommonData keeps its
        /// FuelEscort default.
        /// </summary>
        private readonly Regex _deviceTypeRegex = new Regex(@"DT:\s*(?<deviceType>\d+)");
        private readonly Regex _firmwareRegex = new Regex(@"F:\s*(?<firmware>\d+)");
        private readonly Regex _serialNumberRegex = new Regex(@"SN:\s*(?<sn>\d+)");
        /// <summary>
        /// Shared fuel level and temperature block that every type in the outer default branch must
        /// carry: L: or P: with digits, then ';', then T: with an optionally negative number. For
        /// 'L:1500; T:-5', fuelLevelData is 1500 and fuelTempData is -5.
        /// </summary>
        private readonly Regex _mainPayloadBlockRegex = new Regex(@"(L|P):\s*(?<fuelLevelData>\d+);\s*T:\s*(?<fuelTempData>-?\d+)");

        /// <summary>
        /// Tail of every common pattern. The lazy .*? lets type-specific fields sit between the
        /// address and LMT:, and the match ends at the RSSI digits, so text after R: never reaches
        /// the helpers. '.' does not match a newline, so one match stays within one line of the
        /// answer.
        /// </summary>
        protected const string CommonDataPayloadPattern = @".*?LMT:\s*(?<lmt>\d+);\s+R:(?<rssi>-?\d+)";
        /// <summary>
        /// Must be assigned by the derived class before an answer is processed, with named groups
        /// index, address, lmt and rssi; left null, the Matches call throws NullReferenceException.
        /// </summary>
        protected Regex CommonDataRegex;

        /// <summary>
        /// The voltage must contain a decimal point: 'V:12.4' gives 12.4, while 'V:12' does not
        /// match and leaves the voltage at 0.
        /// </summary>
        private readonly Regex _escortVoltageRegex = new Regex(@"V:\s*(?<voltage>\d+\.\d+)");
        private readonly Regex _mieltaFantomVoltageRegex = new Regex(@"B:\s*(?<voltage>\d+\.\d+)");
        private readonly Regex _mieltaAngleRegex = new Regex(@"A:\s*(?<angle>\d+)");
        private readonly Regex _mieltaFlagsRegex = new Regex(@"Fl:\s*(?<flags>\d+)");
        private readonly Regex _mieltaFuelPercentRegex = new Regex(@"Lp:\s*(?<fuelLevelPercent>\d+)");
        /// <summary>
        /// All five Track fuel cap fields must appear in this order, with exactly these separators
        /// and single spaces. If any field is missing or reordered, nothing matches and every
        /// output keeps its default.
        /// </summary>
        private readonly Regex _trackFuelCapParamsRegex = new Regex(@"S:(?<capStat>\d+); T:(?<temp>-?\d+); B:(?<voltage>\d+)%; r:(?<capIsRotated>\d+); u:(?<capIsUnlocked>\d+)");
        /// <summary>
        /// The Escort DU base fields must appear in this exact order, with a semicolon after the
        /// decimal voltage.
        /// </summary>
        private readonly Regex _EscortDuBaseParamsRegex = new Regex(@"m:(?<duMode>\d+); F:(?<firmware>\d+); a\(rc\):(?<angleOrRotCount>\d+); T:(?<temp>-?\d+); B:(?<voltage>\d+\.\d+);");
        private readonly Regex _EscortDuExtParamsRegex = new Regex(@"te\(rs\):(?<evntTrigOrRotSpeed>\d+); lA:(?<lowerAngle>\d+); uA:(?<upperAngle>\d+);");
        private readonly Regex _eurosensBatteryRegex = new Regex(@"B:\s*(?<bat>\d+)");

        private readonly Regex _technotoneDtcMaskRegex = new Regex(@"DTC:\s*(?<dtcMask>\d+)");
        private readonly Regex _technocomAdcLevelRegex = new Regex(@"a:\s*(?<adcLevel>\d+)");
        private readonly Regex _technocomVoltageRegex = new Regex(@"V:\s*(?<voltage>\d+\.\d+)");
        private readonly Regex _technotoneFuelPercentRegex = new Regex(@"L:\s*(?<fuelLevelPercent>\d+)");
        /// <summary>
        /// The required whitespace before T: keeps 'LMT:' from being read as a temperature, because
        /// the T in it follows M.
        /// </summary>
        private readonly Regex _technotoneFuelTemperatureRegex = new Regex(@"\sT:\s*(?<fuelTemperature>-?\d+)");

        private readonly Regex _escortThBleInputsRegex = new Regex(@"I:\s*(?<withInputs>\d+)");
        private readonly Regex _escortThBleLightRegex = new Regex(@"L:\s*(?<light>\d+)");
        private readonly Regex _escortThBleAtmosphereOrInputsRegex = new Regex(@"E:\s*(?<atmosphereOrInputsMask>\d+)");
        /// <summary>
        /// Like the voltages, humidity needs a decimal point to match.
        /// </summary>
        private readonly Regex _escortThBleHumidityRegex = new Regex(@"H:\s*(?<humidity>\d+\.\d+)");

        /// <summary>
        /// Yields one record per match of CommonDataRegex, in the order the entries appear in the
        /// answer.
        /// </summary>
        protected override List<BleFuelSensorInfoBase> ProcessAnswerInternal(string answer)
        {
            var matches = CommonDataRegex.Matches(answer);

            // An answer without a single recognisable entry is treated as a parse failure, not as
            // an empty list.
            if (matches.Count == 0)
            {
                throw new CommandAnswerParsingException(CommandData);
            }

            var processedFuelInfoSensors = new List<BleFuelSensorInfoBase>();

            foreach (Match match in matches)
            {
                // Only the matched text is used as the sensor line, so every helper regex below
                // searches just that span.
                var fuelSensorLine = match.Value;
                ValidateParamString(fuelSensorLine, "fuelSensorString");

                int index;
                string address;
                int rssi;
                int lmtSec;
                BleAutoCatchDeviceType deviceType;

                ParseCommonData(match, fuelSensorLine, out index, out address, out rssi, out lmtSec, out deviceType);

                // NoDevice, TrackFuelCap, EscortDu and Technocom_TKLS_AIR are built without the
                // shared L:/P: payload; every other value goes to the default branch, which
                // requires it.
                switch (deviceType)
                {
                    case BleAutoCatchDeviceType.NoDevice:
                        // An empty slot keeps only the common fields.
                        processedFuelInfoSensors.Add(new BleUnknownFuelSensor(index, address, BleAutoCatchDeviceType.NoDevice, rssi, lmtSec));
                        break;
                    case BleAutoCatchDeviceType.TrackFuelCap:
                        BleTrackFuelCapSensorInfo.CapStatus cap;
                        int temperature;
                        uint voltage;
                        bool isRotated;
                        bool isUnlocked;
                        ParseTrackFuelParams(fuelSensorLine, out cap, out temperature, out voltage, out isRotated, out isUnlocked);
                        // Zeros fill the argument positions that the other branches fill with
                        // firmware and fuel level.
                        processedFuelInfoSensors.Add(new BleTrackFuelCapSensorInfo(index, address, deviceType, 0, rssi, lmtSec, 0, temperature, cap, voltage, isUnlocked, isRotated));
                        break;
                    case BleAutoCatchDeviceType.EscortDu:
                        BleEscortDuSensorInfo.Mode mode;
                        uint firmware;
                        uint angleOrRotCount;
                        int temp;
                        double voltageF;
                        ParseEscortDuParseBaseParams(fuelSensorLine, out mode, out firmware, out angleOrRotCount, out temp, out voltageF);
                        uint eventTrigerOrRotSpeed;
                        uint lowerAngle;
                        uint upperAngle;
                        // The extra DU fields are read separately, so a line carrying only the
                        // base block still builds a record, with these three values at 0.
                        ParseEscortDuParseExtraParams(fuelSensorLine, out eventTrigerOrRotSpeed, out lowerAngle, out upperAngle);
                        processedFuelInfoSensors.Add(new BleEscortDuSensorInfo(index, address, deviceType, firmware,
                            rssi, lmtSec, 0, temp, mode, angleOrRotCount, voltageF, eventTrigerOrRotSpeed, lowerAngle, upperAngle));
                        break;
                    case BleAutoCatchDeviceType.Technocom_TKLS_AIR:
                        // Technocom is read field by field, each value defaulting to 0 when
                        // absent. The percent and temperature come from the Technotone readers,
                        // which look for L: and a whitespace-prefixed T:, instead of from the
                        // L:/P: payload.
                        float voltageTechnocom = ParseTechnocomVoltage(fuelSensorLine);
                        uint adc = ParseTechnocomAdcLevel(fuelSensorLine);
                        ushort fuelPercent = ParseTechnotoneFuelLevelPercent(fuelSensorLine);
                        int fuelTemp = ParseTechnotoneFuelTemperature(fuelSensorLine);
                        uint firmwareVersion = 0;
                        ParseFirmwareVersion(fuelSensorLine, out firmwareVersion);

                        processedFuelInfoSensors.Add(new BleTechnocomTklsAirSensorInfo(index, address, deviceType, firmwareVersion, rssi, lmtSec,
                            fuelPercent, fuelTemp, voltageTechnocom, adc));
                        break;
                    default:
                        // Every remaining type, including numbers not defined in
                        // BleAutoCatchDeviceType, must carry the main payload; without it the
                        // whole answer fails with the "mainPayload" parameter named.
                        var match1 = _mainPayloadBlockRegex.Match(fuelSensorLine);

                        if (!match1.Success)
                            throw new CommandAnswerParsingException(CommandData, "mainPayload");

                        uint firmwareVer = 0;
                        // Eurosens and MieltaFantom lines are not searched for F:, so their
                        // firmwareVer stays 0.
                        switch (deviceType)
                        {
                            case BleAutoCatchDeviceType.Eurosens:
                            case BleAutoCatchDeviceType.MieltaFantom:
                                break;
                            default:
                                ParseFirmwareVersion(fuelSensorLine, out firmwareVer);
                                break;
                        }

                        ushort fuelLevel;
                        int fuelTemperature;
                        ParseMainPayload(match1, out fuelLevel, out fuelTemperature);

                        switch (deviceType)
                        {
                            case BleAutoCatchDeviceType.FuelEscort:
                            case BleAutoCatchDeviceType.EscortGcam:
                            case BleAutoCatchDeviceType.Italon:
                                // FuelEscort, EscortGcam and Italon share one record class and
                                // differ only in the device type stored.
                                double voltage2 = ParseEscortVoltage(fuelSensorLine);
                                processedFuelInfoSensors.Add(new BleEscortFuelSensorInfo(index, address, deviceType, firmwareVer,
                                    rssi, lmtSec, fuelLevel, fuelTemperature, voltage2));
                                break;
                            case BleAutoCatchDeviceType.Technotone_DUT_E:
                            case BleAutoCatchDeviceType.Technotone_GNOM:
                                uint dtcMask = ParseTechnotoneDtcMask(fuelSensorLine);
                                processedFuelInfoSensors.Add(new BleTechnotoneSensorInfo(index, address, deviceType, firmwareVer,
                                    rssi, lmtSec, fuelLevel, fuelTemperature, dtcMask));
                                break;
                            case BleAutoCatchDeviceType.Eurosens:
                                // The Eurosens serial number and battery percent are optional, and
                                // each is 0 when absent.
                                uint serialNumber = ParseEurosensSerialNumber(fuelSensorLine);
                                byte batteryPercent = ParseEurosensBatteryPercent(fuelSensorLine);
                                processedFuelInfoSensors.Add(new BleEurosensFuelSensorInfo(index, address, deviceType, firmwareVer,
                                    rssi, lmtSec, fuelLevel, fuelTemperature, batteryPercent, serialNumber));
                                break;
                            case BleAutoCatchDeviceType.MieltaFantom:
                                float voltage1 = ParseMieltaFantomVoltage(fuelSensorLine);
                                uint angle = ParseMieltaFantomAngle(fuelSensorLine);
                                uint fuelLevelPercent = ParseMieltaFuelLevelPercent(fuelSensorLine);
                                uint flagsMask = ParseMieltaFlagsMask(fuelSensorLine);
                                processedFuelInfoSensors.Add(new BleMieltaFantomFuelSensorInfo(index, address, deviceType, firmwareVer,
                                    rssi, lmtSec, fuelLevel, fuelTemperature, voltage1, angle, fuelLevelPercent, flagsMask));
                                break;
                            case BleAutoCatchDeviceType.Escort_TH_BLE:
                                EscortThBleInputsPresenceMode inputsMode;
                                // Escort_TH_BLE uses the same V: voltage reader as the Escort fuel
                                // sensors, plus four fields of its own.
                                double voltage3 = ParseEscortVoltage(fuelSensorLine);
                                ParseEscortInputs(fuelSensorLine, out inputsMode);
                                uint light = ParseEscortLight(fuelSensorLine);
                                uint atmosphereOrInputMask = ParseEscortAtmosphereOrInputMask(fuelSensorLine);
                                double humidiry = ParseEscortHumidity(fuelSensorLine);
                                processedFuelInfoSensors.Add(new BleEscortThBleSensorInfo(index, address, deviceType, firmwareVer,
                                    rssi, lmtSec, fuelLevel, fuelTemperature, voltage3, light, inputsMode, atmosphereOrInputMask, humidiry));
                                break;
                            default:
                                // A type with no branch here throws only after its payload has
                                // parsed, and every record collected so far is discarded.
                                throw new ArgumentOutOfRangeException(string.Format("Unknown BLEFUELINFO deviceType: {0}", deviceType));
                        }
                        break;
                }
            }
            return processedFuelInfoSensors;
        }

        /// <summary>
        /// Reads B: as a whole number. A value above 255, such as B:300, makes byte.Parse throw
        /// OverflowException instead of clamping.
        /// </summary>
        private byte ParseEurosensBatteryPercent(string fuelSensorLine)
        {
            byte batteryPercent = 0;
            var match = _eurosensBatteryRegex.Match(fuelSensorLine);
            if (match.Success)
            {
                var batteryPercentString = match.Groups["bat"].Value;
                ValidateParamString(batteryPercentString, "battery");
                batteryPercent = byte.Parse(batteryPercentString, NumberFormatInfo.InvariantInfo);
            }
            return batteryPercent;
        }

        /// <summary>
        /// Unlike the Eurosens battery field, the Mielta B: value needs a decimal point. The
        /// invariant format reads '.' as the separator in any locale.
        /// </summary>
        private float ParseMieltaFantomVoltage(string fuelSensorLine)
        {
            float result = 0f;
            var match = _mieltaFantomVoltageRegex.Match(fuelSensorLine);
            if (match.Success)
            {
                var voltageString = match.Groups["voltage"].Value;
                ValidateParamString(voltageString, "voltage");
                result = float.Parse(voltageString, NumberFormatInfo.InvariantInfo);
            }
            return result;
        }

        /// <summary>
        /// Returns 0 when no A: field is present.
        /// </summary>
        private uint ParseMieltaFantomAngle(string fuelSensorLine)
        {
            uint angle = 0;
            var match = _mieltaAngleRegex.Match(fuelSensorLine);
            if (match.Success)
            {
                var angleString = match.Groups["angle"].Value;
                ValidateParamString(angleString, "angle");
                angle = uint.Parse(angleString);
            }
            return angle;
        }

        /// <summary>
        /// Returns the Fl: value as a raw decimal number without interpreting its bits.
        /// </summary>
        private uint ParseMieltaFlagsMask(string fuelSensorLine)
        {
            uint flagMask = 0;
            var match = _mieltaFlagsRegex.Match(fuelSensorLine);
            if (match.Success)
            {
                var flagMaskString = match.Groups["flags"].Value;
                ValidateParamString(flagMaskString, "flags");
                flagMask = uint.Parse(flagMaskString);
            }
            return flagMask;
        }


        /// <summary>
        /// The regex needs the 'p' of Lp:, so the plain L: level field is not taken as the
        /// percentage.
        /// </summary>
        private uint ParseMieltaFuelLevelPercent(string fuelSensorLine)
        {
            uint flevelPercent = 0;
            var match = _mieltaFuelPercentRegex.Match(fuelSensorLine);
            if (match.Success)
            {
                var fuelLvlPercStr = match.Groups["fuelLevelPercent"].Value;
                ValidateParamString(fuelLvlPercStr, "fuelLevelPercent");
                flevelPercent = uint.Parse(fuelLvlPercStr);
            }
            return flevelPercent;
        }

        /// <summary>
        /// Reads all five Track fuel cap values from one match of the fixed-order block, so they
        /// are either all set or all left at Empty, 0 and false. The two flags are true only for
        /// exactly 1, so 'r:2' counts as not rotated. B: is parsed without its percent sign:
        /// 'B:87%' gives 87.
        /// </summary>
        private void ParseTrackFuelParams(string fuelSensorLine,
            out BleTrackFuelCapSensorInfo.CapStatus capStat, out int temperature, out uint voltage, out bool isRotated, out bool isUnlocked)
        {
            capStat = BleTrackFuelCapSensorInfo.CapStatus.Empty;
            temperature = 0;
            voltage = 0;
            isRotated = false;
            isUnlocked = false;
            var match = _trackFuelCapParamsRegex.Match(fuelSensorLine);
            if (match.Success)
            {
                var capStatStr = match.Groups["capStat"].Value;
                var tempStr = match.Groups["temp"].Value;
                var voltageStr = match.Groups["voltage"].Value;
                var isRotatedStr = match.Groups["capIsRotated"].Value;
                var isUnlockedStr = match.Groups["capIsUnlocked"].Value;

                ValidateParamString(capStatStr, "capStat");
                ValidateParamString(tempStr, "temp");
                ValidateParamString(voltageStr, "voltage");
                ValidateParamString(isRotatedStr, "capIsRotated");
                ValidateParamString(isUnlockedStr, "capIsUnlocked");

                // The status number is cast to CapStatus with no range check, so an undefined
                // number passes through as an undefined enum value.
                capStat = (BleTrackFuelCapSensorInfo.CapStatus)uint.Parse(capStatStr);
                temperature = int.Parse(tempStr);
                voltage = uint.Parse(voltageStr);
                isRotated = uint.Parse(isRotatedStr) == 1;
                isUnlocked = uint.Parse(isUnlockedStr) == 1;
            }
        }

        /// <summary>
        /// Leaves Mode.None and zeros unless the full base block matches.
        /// </summary>
        private void ParseEscortDuParseBaseParams(string fuelSensorLine,
            out BleEscortDuSensorInfo.Mode sensorMode, out uint firmware, out uint angleOrRotCount, out int temp, out double voltage)
        {
            sensorMode = BleEscortDuSensorInfo.Mode.None;
            firmware = 0;
            angleOrRotCount = 0;
            temp = 0;
            voltage = 0;
            var match = _EscortDuBaseParamsRegex.Match(fuelSensorLine);
            if (match.Success)
            {
                var duModeStr = match.Groups["duMode"].Value;
                var firmwareStr = match.Groups["firmware"].Value;
                var angleOrRotCountStr = match.Groups["angleOrRotCount"].Value;
                var tempStr = match.Groups["temp"].Value;
                var voltageStr = match.Groups["voltage"].Value;

                ValidateParamString(firmwareStr, "firmwareString");
                ValidateParamString(angleOrRotCountStr, "angleOrRotCountString");
                ValidateParamString(tempStr, "tempString");
                ValidateParamString(voltageStr, "voltageString");

                // The mode number is cast to Mode with no range check.
                sensorMode = (BleEscortDuSensorInfo.Mode)uint.Parse(duModeStr);
                angleOrRotCount = uint.Parse(angleOrRotCountStr);
                firmware = uint.Parse(firmwareStr);
                temp = int.Parse(tempStr);
                // The invariant format keeps '.' as the decimal separator regardless of the
                // machine locale.
                voltage = double.Parse(voltageStr, NumberFormatInfo.InvariantInfo);
            }
        }

        /// <summary>
        /// Independent of the base block: the te(rs), lA and uA fields are read together or all
        /// left at 0.
        /// </summary>
        private void ParseEscortDuParseExtraParams(string fuelSensorLine, out uint eventTrigerOrRotSpeed, out uint lowerAngle, out uint upperAngle)
        {
            eventTrigerOrRotSpeed = 0;
            lowerAngle = 0;
            upperAngle = 0;
            var match = _EscortDuExtParamsRegex.Match(fuelSensorLine);
            if (match.Success)
            {
                var eventTrigerOrRotSpeedStr = match.Groups["evntTrigOrRotSpeed"].Value;
                var lowerAngleStr = match.Groups["lowerAngle"].Value;
                var upperAngleStr = match.Groups["upperAngle"].Value;

                ValidateParamString(eventTrigerOrRotSpeedStr, "eventTrigerOrRotSpeedString");
                ValidateParamString(lowerAngleStr, "lowerAngleString");
                ValidateParamString(upperAngleStr, "upperAngleString");

                eventTrigerOrRotSpeed = uint.Parse(eventTrigerOrRotSpeedStr);
                lowerAngle = uint.Parse(lowerAngleStr);
                upperAngle = uint.Parse(upperAngleStr);
            }
        }

        /// <summary>
        /// Returns 0 when SN: is absent; a number above uint.MaxValue makes uint.Parse throw
        /// OverflowException.
        /// </summary>
        private uint ParseEurosensSerialNumber(string fuelSensorLine)
        {
            uint serialNumber = 0;
            var serialNumberMatch = _serialNumberRegex.Match(fuelSensorLine);
            if (serialNumberMatch.Success)
            {
                var serialNumberString = serialNumberMatch.Groups["sn"].Value;
                ValidateParamString(serialNumberString, "serialNumber");
                serialNumber = uint.Parse(serialNumberString);
            }
            return serialNumber;
        }

        /// <summary>
        /// Returns the DTC: value as a raw number, or 0 when it is absent.
        /// </summary>
        private uint ParseTechnotoneDtcMask(string fuelSensorLine)
        {
            uint dtcMask = 0;
            var match = _technotoneDtcMaskRegex.Match(fuelSensorLine);
            if (match.Success)
            {
                var dtcMaskString = match.Groups["dtcMask"].Value;
                ValidateParamString(dtcMaskString, "dtcMask");
                dtcMask = uint.Parse(dtcMaskString);
            }
            return dtcMask;
        }

        /// <summary>
        /// Matching is case-sensitive, so the upper-case A: angle fields of other sensors are not
        /// read as this ADC level.
        /// </summary>
        private uint ParseTechnocomAdcLevel(string fuelSensorLine)
        {
            uint result = 0;
            var match = _technocomAdcLevelRegex.Match(fuelSensorLine);
            if (match.Success)
            {
                var adcLevelString = match.Groups["adcLevel"].Value;
                ValidateParamString(adcLevelString, "adcLevel");
                result = uint.Parse(adcLevelString);
            }
            return result;
        }

        /// <summary>
        /// Uses the same V: pattern as ParseEscortVoltage but returns a float.
        /// </summary>
        private float ParseTechnocomVoltage(string fuelSensorLine)
        {
            float result = 0;
            var match = _technocomVoltageRegex.Match(fuelSensorLine);
            if (match.Success)
            {
                var voltageString = match.Groups["voltage"].Value;
                ValidateParamString(voltageString, "voltage");
                result = float.Parse(voltageString, NumberFormatInfo.InvariantInfo);
            }
            return result;
        }

        /// <summary>
        /// Takes the first L: in the line; ushort.Parse throws OverflowException for values above
        /// 65535.
        /// </summary>
        private ushort ParseTechnotoneFuelLevelPercent(string fuelSensorLine)
        {
            ushort fuelLevelPercent = 0;
            var match = _technotoneFuelPercentRegex.Match(fuelSensorLine);
            if (match.Success)
            {
                var fuelLevelPercentString = match.Groups["fuelLevelPercent"].Value;
                ValidateParamString(fuelLevelPercentString, "fuelLevelPercent");
                fuelLevelPercent = ushort.Parse(fuelLevelPercentString, NumberFormatInfo.InvariantInfo);
            }
            return fuelLevelPercent;
        }

        /// <summary>
        /// For '... L:40; T:-12; LMT:5; ...', the temperature is -12, and LMT: is skipped because
        /// its T is not preceded by whitespace.
        /// </summary>
        private int ParseTechnotoneFuelTemperature(string fuelSensorLine)
        {
            int fuelTemperature = 0;
            var match = _technotoneFuelTemperatureRegex.Match(fuelSensorLine);
            if (match.Success)
            {
                var fuelTemperatureString = match.Groups["fuelTemperature"].Value;
                ValidateParamString(fuelTemperatureString, "fuelTemperature");
                fuelTemperature = int.Parse(fuelTemperatureString, NumberFormatInfo.InvariantInfo);
            }
            return fuelTemperature;
        }

        /// <summary>
        /// The I: number is cast to EscortThBleInputsPresenceMode with no range check; when it is
        /// absent the result is InputsOff.
        /// </summary>
        private void ParseEscortInputs(string fuelSensorLine, out EscortThBleInputsPresenceMode inputs)
        {
            inputs = EscortThBleInputsPresenceMode.InputsOff;
            var match = _escortThBleInputsRegex.Match(fuelSensorLine);
            if (match.Success)
            {
                var withInputsString = match.Groups["withInputs"].Value;
                ValidateParamString(withInputsString, "withInputs");
                inputs = (EscortThBleInputsPresenceMode)uint.Parse(withInputsString, NumberFormatInfo.InvariantInfo);
            }
        }

        /// <summary>
        /// Returns the first L: number in the line, or 0 when there is none.
        /// </summary>
        private uint ParseEscortLight(string fuelSensorLine)
        {
            uint light = 0;
            var match = _escortThBleLightRegex.Match(fuelSensorLine);
            if (match.Success)
            {
                var lightString = match.Groups["light"].Value;
                ValidateParamString(lightString, "light");
                light = uint.Parse(lightString, NumberFormatInfo.InvariantInfo);
            }
            return light;
        }

        /// <summary>
        /// The E: value is kept as a raw number; which meaning applies is left to the record that
        /// receives it.
        /// </summary>
        private uint ParseEscortAtmosphereOrInputMask(string fuelSensorLine)
        {
            uint atmosphereOrInputsMask = 0u;
            var match = _escortThBleAtmosphereOrInputsRegex.Match(fuelSensorLine);
            if (match.Success)
            {
                var atmosphereOrInputsMaskString = match.Groups["atmosphereOrInputsMask"].Value;
                ValidateParamString(atmosphereOrInputsMaskString, "atmosphereOrInputsMask");
                atmosphereOrInputsMask = uint.Parse(atmosphereOrInputsMaskString, NumberFormatInfo.InvariantInfo);
            }
            return atmosphereOrInputsMask;
        }

        /// <summary>
        /// Returns 0.0 when no decimal H: value is present.
        /// </summary>
        private double ParseEscortHumidity(string fuelSensorLine)
        {
            double humidity = 0.0;
            var match = _escortThBleHumidityRegex.Match(fuelSensorLine);
            if (match.Success)
            {
                var humidityString = match.Groups["humidity"].Value;
                ValidateParamString(humidityString, "humidity");
                humidity = double.Parse(humidityString, NumberFormatInfo.InvariantInfo);
            }
            return humidity;
        }

        /// <summary>
        /// Shared by the FuelEscort, EscortGcam, Italon and Escort_TH_BLE branches.
        /// </summary>
        private double ParseEscortVoltage(string fuelSensorLine)
        {
            double result = 0;
            var match = _escortVoltageRegex.Match(fuelSensorLine);
            if (match.Success)
            {
                var matchString = match.Groups["voltage"].Value;
                ValidateParamString(matchString, "voltage");
                result = double.Parse(matchString, NumberFormatInfo.InvariantInfo);
            }
            return result;
        }

        /// <summary>
        /// Gives its result through an out parameter, which stays 0 when F: is absent.
        /// </summary>
        private void ParseFirmwareVersion(string fuelSensorLine, out uint firmwareVersion)
        {
            firmwareVersion = 0;
            var match = _firmwareRegex.Match(fuelSensorLine);
            if (match.Success)
            {
                var firmwareVersionString = match.Groups["firmware"].Value;
                ValidateParamString(firmwareVersionString, "firmware");
                firmwareVersion = uint.Parse(firmwareVersionString);
            }
        }

        /// <summary>
        /// Reads groups of a payload match that has already succeeded instead of searching again. A
        /// level above 65535 makes ushort.Parse throw OverflowException.
        /// </summary>
        private void ParseMainPayload(Match mainPayloadMatch, out ushort fuelLevel, out int fuelTemperature)
        {
            var fuelLevelDataString = mainPayloadMatch.Groups["fuelLevelData"].Value;
            ValidateParamString(fuelLevelDataString, "fuelLevel");
            fuelLevel = ushort.Parse(fuelLevelDataString);

            var fuelTempDataString = mainPayloadMatch.Groups["fuelTempData"].Value;
            ValidateParamString(fuelTempDataString, "fuelTemp");
            fuelTemperature = int.Parse(fuelTempDataString);
        }

        /// <summary>
        /// The index and address groups come from the derived pattern, and lmt and rssi from
        /// CommonDataPayloadPattern. With the FUELINFO pattern, '[2,BLE]: A1B2C3 L:1500; T:-5;
        /// LMT:10; R:-70' gives index 2, address A1B2C3, lmtSec 10 and rssi -70. With no DT:, the
        /// type is FuelEscort.
        /// </summary>
        private void ParseCommonData(Match match, string fuelSensorLine, out int index, out string address, out int rssi, out int lmtSec, out BleAutoCatchDeviceType deviceType)
        {
            var indexString = match.Groups["index"].Value;
            ValidateParamString(indexString, "index");
            index = int.Parse(indexString);

            address = match.Groups["address"].Value;
            ValidateParamString(address, "address");

            var rssiString = match.Groups["rssi"].Value;
            ValidateParamString(rssiString, "rssi");
            rssi = int.Parse(rssiString);

            var lmtSecString = match.Groups["lmt"].Value;
            ValidateParamString(lmtSecString, "lmt");
            lmtSec = int.Parse(lmtSecString);

            // A line without DT: is treated as FuelEscort, so it goes through the main-payload
            // path and needs L:/P: and T:.
            deviceType = BleAutoCatchDeviceType.FuelEscort;

            var deviceTypeMatch = _deviceTypeRegex.Match(fuelSensorLine);
            if (deviceTypeMatch.Success)
            {
                var deviceTypeString = deviceTypeMatch.Groups["deviceType"].Value;
                ValidateParamString(deviceTypeString, "deviceType");
                // The number is cast with no range check; an undefined value reaches the innermost
                // default branch of ProcessAnswerInternal and throws there.
                deviceType = (BleAutoCatchDeviceType)int.Parse(deviceTypeString);
            }
        }
    }
}
