/*
 * Decodes the hex-text answer to the COM0 poll request into a PollData snapshot. The answer
 * becomes a byte array, and byte 3 is read as a set of AdmProtocol flags. Each flagged section is
 * then parsed in a fixed order: navigation, outputs, analog inputs, pulse inputs and fuel sensors.
 * A running offset grows by each parsed section's size. The feature map given at construction sets
 * how many analog, pulse and fuel entries are expected, and so which PollData arrays exist. A CAN
 * log block, when its marker is present, is parsed from a fixed position that does not depend on
 * the running offset.
 */
using System;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Poll.CanLog;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.Models.Device.Utilities;

namespace AdmConfigurator.Models.Device.Commands.Poll
{
    // The POLL command is used for executing all POLL command type requests: COM0, COM1, COM2, COM3, COM4.
    // For COM0 command the data is returned in the following format: each byte of data is represented as 2 symbols, converted to Hex representation.
    // Thus, Ax answers shall have even length due to coding limitations.
    // Data is transmitted in LSB-first (Low bytes first) format (if any byte not mentioned contrary)

    internal class PollCommand : TextCommand<IPollData>
    {
        /// <summary>
        /// Source of the per-device counts that size PollData's arrays and bound the parsing loops;
        /// it is also consulted for the Com0FormattingError layout case.
        /// </summary>
        private readonly IFeatureMap _featureMap;
        private readonly PeldevioBitConverter _leBitConverter;

        /// <summary>
        /// Index of the packet-type byte; answers shorter than MinAnswerLength lack it, so they are
        /// rejected before it is read.
        /// </summary>
        private const int PollPacketTypePosition = 3;
        private const int MinAnswerLength = 4;

        /// <summary>
        /// Byte sizes of the optional sections, added to the running offset after a section is
        /// parsed. With all flags set and every array present the offset goes 0, 34, 38, 50, 58,
        /// 67.
        /// </summary>
        private const int NavigationDataSize = 34;
        private const int OutputDataSize = 4; //одно из полей Com0Outputs не используется
        private const int AnalogInputsDataSize = 12;
        private const int PulseInputsDataSize = 8;
        private const int FuelSensorDataSize = 9;

        /// <summary>
        /// Value the byte at CanLogData.CanLogDataSignaturePosition must hold for a CAN log block
        /// to be parsed.
        /// </summary>
        private const int CanLogPresenceMarker = 64;

        public override bool IsKeepAlive => true;

        public override CommandAnswerWaitTimeout AnswerWaitTimeout { get; } = CommandAnswerWaitTimeout.Long;

        public PollCommand(IFeatureMap featureMap)
        {
            _featureMap = featureMap;
            _leBitConverter = new PeldevioBitConverter(Endianess.LittleEndian);
            CommandData = "COM0";
        }

        /// <summary>
        /// Returns null for an undecodable or too-short answer. Otherwise it returns a PollData
        /// whose sections are filled only for the flags set in byte 3. Analog and fuel sections are
        /// skipped without advancing the offset when their arrays are null, so later sections are
        /// read from the unadvanced offset.
        /// </summary>
        protected override IPollData ProcessAnswerInternal(string answer)
        {
            var answerBytes = DecryptAnswer(answer);
            if (answerBytes == null || answerBytes.Length < MinAnswerLength)
                return null;
            var pollData = ConstructPollData(_featureMap);
            var navigationAndSensorDataCurrentOffset = 0;
            var pollPacketType = GetPollPacketType(answerBytes);

            if (pollPacketType.HasFlag(AdmProtocol.NavigationData))
            {
                ParseNavigationData(pollData, answerBytes);
                navigationAndSensorDataCurrentOffset += NavigationDataSize;
            }

            // Stays zero when the Outputs section is absent, so every input then reports no alarm.
            // Bit i flags analog input i, and higher bits flag pulse inputs.
            byte harware6LowerPinsInputsAlarmState = 0;

            if (pollPacketType.HasFlag(AdmProtocol.Outputs))
            {
                // The byte is taken at offset plus 3, for example byte 37 when navigation data
                // precedes it, while later sections are read from the offset itself.
                harware6LowerPinsInputsAlarmState = _leBitConverter.GetByte(answerBytes, navigationAndSensorDataCurrentOffset + PollPacketTypePosition);
                navigationAndSensorDataCurrentOffset += OutputDataSize;
            }

            if (pollPacketType.HasFlag(AdmProtocol.AnalogInputs) && pollData.AnalogInputStates != null)
            {
                ParseAnalogInputStates(answerBytes, navigationAndSensorDataCurrentOffset, pollData, harware6LowerPinsInputsAlarmState);
                navigationAndSensorDataCurrentOffset += AnalogInputsDataSize;
            }

            // Pulse data consumes 8 bytes when parsed, or when Com0FormattingError is set and the
            // block is present without pulse inputs; otherwise the offset stays put.
            if (pollPacketType.HasFlag(AdmProtocol.DigitalInputs))
            {
                if (pollData.PulseInputStates != null)
                {
                    ParsePulseInputStates(answerBytes, navigationAndSensorDataCurrentOffset, pollData, harware6LowerPinsInputsAlarmState);
                    navigationAndSensorDataCurrentOffset += PulseInputsDataSize;
                }
                else if (_featureMap.HasFeature(FeatureType.Com0FormattingError))
                {
                    //Если процикла область IO2, но привязки дискретных входов нету. Надо игнорировать участок
                    navigationAndSensorDataCurrentOffset += PulseInputsDataSize;
                }
            }

            if (pollPacketType.HasFlag(AdmProtocol.FuelSensors) && pollData.OmnicomFuelSensorsData != null)
            {
                ParseFuelSensorData(answerBytes, navigationAndSensorDataCurrentOffset, pollData);
				navigationAndSensorDataCurrentOffset += FuelSensorDataSize;
            }

			// Checked after the sections whatever their flags are; the CAN block position is fixed
			// and does not use the running offset.
			if (HasCanLogData(answerBytes))
			{
				ParseCanLogData(answerBytes, pollData);
			}

			return pollData;
        }

        private byte[] DecryptAnswer(string answer)
        {
            int position;

            // NUL characters and every "0x" are stripped before decoding, so "0x1A\0" decodes as
            // "1A"; any positive position reported by the decoder yields null.
            var answerBytes = HexEncoding.GetBytes(answer.Replace(Convert.ToString('\0'), string.Empty).Replace("0x", string.Empty), out position);
            // если есть битые данные тогда отбрасываем пакет
            if (position > 0)
                return null;
            return answerBytes;
        }

        private PollData ConstructPollData(IFeatureMap featureMap)
        {
            // A count of zero makes PollData leave the matching array null, which in turn makes
            // ProcessAnswerInternal skip that section.
            return new PollData(featureMap.ProtocolUsedAnalogInputsCount, featureMap.PulseInputsCount, featureMap.OmnicomFuelSensorsCount);
        }

        private AdmProtocol GetPollPacketType(byte[] answerBytes)
        {
            // Casts the raw byte to the AdmProtocol flags enum so ProcessAnswerInternal can test
            // each section with HasFlag.
            return (AdmProtocol) answerBytes[PollPacketTypePosition];
        }

        private void ParseNavigationData(PollData pollData, byte[] answerBytes)
        {
            // The navigation block is read at fixed absolute offsets from 5 to 33 rather than
            // through the running offset.
            pollData.LastPacketIndex = _leBitConverter.GetUInt16(answerBytes, 5);
            pollData.StatusFlags = (StatusFlags)_leBitConverter.GetUInt16(answerBytes, 7);

            // Coordinates use the platform BitConverter, which follows the host's byte order, not
            // the little-endian converter used for the other fields.
            pollData.Latitude = BitConverter.ToSingle(answerBytes, 9);
            pollData.Longitude = BitConverter.ToSingle(answerBytes, 13);

            // The raw value is divided by 10 with integer division, so 1234 becomes 123.
            pollData.Speed = (ushort)(_leBitConverter.GetUInt16(answerBytes, 19) / 10);

            var satellitesCounts = GetSatellitesCount(_leBitConverter.GetByte(answerBytes, 25));

            pollData.GpsSatellitesCount = satellitesCounts.Item1;
            pollData.GlonassSatellitesCount = satellitesCounts.Item2;

            // A four-byte Unix timestamp, converted by the UnixTimeStampToDateTime extension.
            pollData.UtcTime = _leBitConverter.GetUInt32(answerBytes, 26).UnixTimeStampToDateTime();

            pollData.PowerVoltage = _leBitConverter.GetUInt16(answerBytes, 30);

            pollData.BatteryVoltage = _leBitConverter.GetUInt16(answerBytes, 32);
        }

        private void ParseCanLogData(byte[] answerBytes, PollData pollData)
        {
            // The CAN block is everything from byte 69 to the end of the answer; HasCanLogData
            // guarantees at least 69 bytes, so the segment length is never negative.
            var dataSegment = new ArraySegment<byte>(answerBytes, 69, answerBytes.Length - 69);
            pollData.CanLogData = new CanLogData(dataSegment, _leBitConverter);
        }

        private void ParseFuelSensorData(byte[] answerBytes, int currentPosition, PollData pollData)
        {
            // Fuel levels take two bytes each from the section start, and temperatures take one
            // byte each starting 6 bytes later. Three sensors use 6 + 3 = 9 bytes, matching
            // FuelSensorDataSize.
            var fuelSensorDataPosition = currentPosition;
            var temperatureDataPosition = currentPosition + 6;
            for (var omnicomFuelSensorIndex = 0; omnicomFuelSensorIndex < _featureMap.OmnicomFuelSensorsCount; omnicomFuelSensorIndex++)
            {
                var fuelSensorData = new OmnicomFuelSensorData();

                fuelSensorData.FuelLevel = _leBitConverter.GetUInt16(answerBytes, fuelSensorDataPosition);
                fuelSensorDataPosition += 2;

                var temperature = _leBitConverter.GetByte(answerBytes, temperatureDataPosition);
                fuelSensorData.Temperature = CalculateTemperature(temperature);
                temperatureDataPosition += 1;

                pollData.OmnicomFuelSensorsData[omnicomFuelSensorIndex] = fuelSensorData;
            }
        }

        private void ParsePulseInputStates(byte[] answerBytes, int currentPosition, PollData pollData, byte inputsAlarmState)
        {
            var byteIndex = currentPosition;
            // Pulse alarm bits start right after the analog ones, counted with AnalogInputsCount;
            // with 4 analog inputs, pulse input 0 uses bit 4. Each pulse value is a 4-byte
            // little-endian number.
            var alarmIndex = _featureMap.AnalogInputsCount;
            for (int pulseInputIndex = 0; pulseInputIndex < _featureMap.PulseInputsCount; pulseInputIndex++)
            {
                var voltage = _leBitConverter.GetUInt32(answerBytes, byteIndex);
                pollData.PulseInputStates[pulseInputIndex] = ConstructInputState(voltage, inputsAlarmState, alarmIndex);
                byteIndex = byteIndex + 4;
                alarmIndex++;
            }
        }

        private void ParseAnalogInputStates(byte[] answerBytes, int currentPosition, PollData pollData, byte inputsAlarmState)
        {
            var byteIndex = currentPosition;
            // The loop count matches the array length because PollData was built from
            // ProtocolUsedAnalogInputsCount. Each value takes 2 bytes, so the 12-byte section
            // holds six values.
            for (int analogInputIndex = 0; analogInputIndex < _featureMap.ProtocolUsedAnalogInputsCount; analogInputIndex++)
            {
                var voltage = _leBitConverter.GetUInt16(answerBytes, byteIndex);
                pollData.AnalogInputStates[analogInputIndex] = ConstructInputState(voltage, inputsAlarmState, analogInputIndex);
                byteIndex = byteIndex + 2;
            }
        }

		private bool HasCanLogData(byte[] answerBytes)
		{
			// Needs at least 69 bytes so ParseCanLogData's segment start is within the array, and
			// the signature byte must equal 64.
			return answerBytes.Length > 68 && answerBytes[CanLogData.CanLogDataSignaturePosition] == CanLogPresenceMarker;
		}

        private Tuple<byte, byte> GetSatellitesCount(byte satellitesCount)
        {
            // For example, 0x5A gives 10 GPS and 5 GLONASS satellites.
            byte gpsSatellitesCount = (byte)(satellitesCount & 0x0F);     // Lower 4 bits
            byte glonassSatellitesCount = (byte)(satellitesCount >> 4);   // Upper 4 bits

            return new Tuple<byte, byte>(gpsSatellitesCount, glonassSatellitesCount);
        }

        private InputState ConstructInputState(uint voltage, byte alarmStates, int alarmIndex)
        {
            bool isEvent = GetAlarmState(alarmStates, alarmIndex);
            return new InputState(voltage, isEvent);
        }

        private bool GetAlarmState(byte alarmStates, int inputIndex)
        {
            // Indexes from 8 to 31 always give false, because the alarm source is a single byte.
            return ((alarmStates & (1 << inputIndex)) != 0);
        }

        // http://stackoverflow.com/questions/3068898/temperature-conversion-in-labview
        private int CalculateTemperature(byte temperature)
        {
            // Values up to 200 are positive degrees; values above 200 become value minus 256, so
            // 250 gives -6 and 201 gives -55.
            if (temperature <= 200)
                return temperature;
            return 0 - (256 - temperature);
        }
    }
}
