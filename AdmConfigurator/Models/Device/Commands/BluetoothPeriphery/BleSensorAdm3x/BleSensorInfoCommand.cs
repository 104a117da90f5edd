/*
 * Reads the device's list of paired ADM BLE sensors and builds one BleAdmSensorInfo for each
 * sensor record. ProcessAnswerInternal finds each record with the common-data regex, and
 * ParseCommonInformation turns its groups into a new object. A type-specific helper then fills the
 * extra fields by searching only that record's matched text. Any bad record stops the whole parse
 * with an exception, so no partial list is returned.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;
using AdmConfigurator.ViewModels.Device;

namespace AdmConfigurator.Models.Device.Commands.BluetoothPeriphery.BleSensorAdm3x
{
    internal class BleSensorInfoCommand : TextCommand<List<BleAdmSensorInfo>>
    {
        /// <summary>
        /// A record reads e.g. "[0]: A1B2C3D4E5F6; DT:5; PT:0; F: 12; V: 3.05; R: -65; LMT: 10; S:
        /// 0". Type-specific fields count only if they sit in the lazy gap between V: and R:.
        /// Without Singleline, each record must stay on one line.
        /// </summary>
        private readonly Regex _bleSensorCommonDataRegex = new Regex(@"\[(?<index>\d+)\]:\s*(?<address>[0-9A-F]+);\s*DT:(?<deviceType>\d+);\s*PT:(?<packetType>\d+);\s*F:\s*(?<firmware>\d+);\s*V:\s*(?<voltage>\d+\.\d+);.*?R:\s*(?<rssi>-?\d+);\s*LMT:\s*(?<lmt>\d+);\s*S:\s*(?<status>\d+)");
        /// <summary>
        /// Temperature may be negative, and both temperature and light need a decimal point, e.g.
        /// "T: -3.5; L: 12.0; H: 40".
        /// </summary>
        private readonly Regex _bleAdm31DataRegex = new Regex(@"T:\s*(?<temp>-?\d+\.\d+);\s*L:\s*(?<light>\d+\.\d+);\s*H:\s*(?<humidity>\d+)");
        private readonly Regex _bleAdm32DataRegex = new Regex(@"A:(?<angle>\d+)");
        /// <summary>
        /// Only one digit is taken after A!:.
        /// </summary>
        private readonly Regex _bleAdm34SosDataRegex = new Regex(@"A!:(?<alarmState>\d)");

        public BleSensorInfoCommand()
        {
            CommandData = "BLESENSORINFO";
        }

        protected override List<BleAdmSensorInfo> ProcessAnswerInternal(string answer)
        {
            var matches = _bleSensorCommonDataRegex.Matches(answer);

			// No records is an error here, unlike the pairing-list commands, which return null.
			if (matches.Count == 0)
                throw new CommandAnswerParsingException(CommandData);

            var bleSensorInfos = new List<BleAdmSensorInfo>();
            foreach (Match match in matches)
            {
                var bleSensorInfo = ParseCommonInformation(match);
            
			    // The numeric DT code picks the helper. ADM31, ADM31 black box and ADM35 share the
			    // temperature, light and humidity format.
			    switch (bleSensorInfo.SensorType)
			    {
					case BleAdmSensorType.Adm31:
					case BleAdmSensorType.Adm31BlackBox:
				    case BleAdmSensorType.Adm35:
						ParseAdm31Information(bleSensorInfo, match.Value);
					    break;

				    case BleAdmSensorType.Adm32:
					    ParseAdm32Information(bleSensorInfo, match.Value);
					    break;

					case BleAdmSensorType.Adm34Sos:
				    	ParseAdm34SosInformation(bleSensorInfo, match.Value);
						break;

				    // Unknown ADM types are kept with only their common fields.
				    case BleAdmSensorType.AdmUnknown:
				    case BleAdmSensorType.AdmUnknownCfg:
					    break;
					// Any other code, including a number that names no enum member after the cast,
					// throws and discards the sensors already parsed.
					default:
						throw new NotSupportedException($"Неизвестный тип BLE-датчика ADM: {bleSensorInfo.SensorType}");
				}
                bleSensorInfos.Add(bleSensorInfo);
			}

            return bleSensorInfos;
		}

        private BleAdmSensorInfo ParseCommonInformation(Match match)
        {
            string indexString = match.Groups["index"].Value;
            ValidateParamString(indexString, "index");
            var index = int.Parse(indexString);

            string address = match.Groups["address"].Value;
            ValidateParamString(address, "address");

            string deviceTypeString = match.Groups["deviceType"].Value;
            ValidateParamString(deviceTypeString, "deviceType");
            var deviceType = (BleAdmSensorType)int.Parse(deviceTypeString);

            string packetTypeString = match.Groups["packetType"].Value;
            ValidateParamString(packetTypeString, "packetType");
            var packetType = (BleAdm31PacketType)int.Parse(packetTypeString);

            string fwString = match.Groups["firmware"].Value;
            ValidateParamString(fwString, "firmware");
            // The decimal digits are read as hex, so "F: 12" gives 0x12, which is 18.
            var fw = uint.Parse(fwString, NumberStyles.AllowHexSpecifier);

            string voltageString = match.Groups["voltage"].Value;
            ValidateParamString(voltageString, "voltage");
            // Invariant culture keeps '.' as the decimal separator whatever the machine's regional
            // settings.
            var voltage = float.Parse(voltageString, NumberFormatInfo.InvariantInfo);

            string rssiString = match.Groups["rssi"].Value;
            ValidateParamString(rssiString, "rssi");
            var rssi = int.Parse(rssiString);

            string lastMessageTimeString = match.Groups["lmt"].Value;
            ValidateParamString(lastMessageTimeString, "lmt");
            var lastMessageTimeSec = int.Parse(lastMessageTimeString);

            string statusString = match.Groups["status"].Value;
            ValidateParamString(statusString, "status");
            // This cast does not validate the number. Of the enum fields, only the device type is
            // checked, through the switch.
            var status = (BleAdmSensorStatus) int.Parse(statusString);

            return new BleAdmSensorInfo(index, address, deviceType, packetType, fw, rssi, status, voltage, lastMessageTimeSec);
        }

        private void ParseAdm32Information(BleAdmSensorInfo bleSensorInfo, string sensorInfoString)
        {
            // The search covers only this record's matched text, so data from a neighbouring
            // record cannot be picked up.
            var adm32DataMatch = _bleAdm32DataRegex.Match(sensorInfoString);
            if (!adm32DataMatch.Success)
                throw new CommandAnswerParsingException(CommandData, "ADM32 data");

            string angleString = adm32DataMatch.Groups["angle"].Value;
            ValidateParamString(angleString, "angle");

            bleSensorInfo.Angle = uint.Parse(angleString);
        }

        private void ParseAdm34SosInformation(BleAdmSensorInfo bleSensorInfo, string sensorInfoString)
        {
            var adm34SosDataMatch = _bleAdm34SosDataRegex.Match(sensorInfoString);
            if (!adm34SosDataMatch.Success)
                throw new CommandAnswerParsingException(CommandData, "ADM34Sos data");

            string alarmStateString = adm34SosDataMatch.Groups["alarmState"].Value;
            ValidateParamString(alarmStateString, "alarmState");

            // Only 1 means alarm; any other digit gives false.
            bleSensorInfo.IsAlarmState = uint.Parse(alarmStateString) == 1;
        }

        private void ParseAdm31Information(BleAdmSensorInfo bleSensorInfo, string sensorInfoString)
        {
            var adm31DataMatch = _bleAdm31DataRegex.Match(sensorInfoString);
            if (!adm31DataMatch.Success)
                throw new CommandAnswerParsingException(CommandData, "ADM data");

            string temperatureString = adm31DataMatch.Groups["temp"].Value;
            ValidateParamString(temperatureString, "temperature");
            // E.g. "T: -12.5; L: 300.0; H: 45" gives -12.5, 300.0 and 45.
            bleSensorInfo.Temperature = float.Parse(temperatureString, NumberFormatInfo.InvariantInfo);

            string lightString = adm31DataMatch.Groups["light"].Value;
            ValidateParamString(lightString, "light");
            bleSensorInfo.Light = float.Parse(lightString, NumberFormatInfo.InvariantInfo);

            string humidityString = adm31DataMatch.Groups["humidity"].Value;
            ValidateParamString(humidityString, "humidity");
            bleSensorInfo.Humidity = uint.Parse(humidityString);
        }
    }
}
