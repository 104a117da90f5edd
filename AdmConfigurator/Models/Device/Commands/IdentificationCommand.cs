/*
 * Asks the device to identify itself and parses the comma-separated reply into a
 * DeviceIdentificationData with model name, firmware number, feature flags and device type. A
 * reply that does not match, or lacks a field, yields null rather than an exception. A device type
 * that Enum.TryParse cannot read raises CommandAnswerParsingException.
 */
using System;
using System.Text.RegularExpressions;
using NLog;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands
{
    /// <summary>
    /// Result of identification; values are set only through the constructor and cannot be changed
    /// from outside.
    /// </summary>
    internal class DeviceIdentificationData
    {
        public string ModelName { get; private set; }
        public uint FirmwareVersion { get; private set; }
        public DeviceFeatures Features { get; private set; }
        public DeviceType DeviceType { get; private set; }

        public DeviceIdentificationData(string modelName, uint firmwareVersion, DeviceType deviceType, DeviceFeatures features)
        {
            ModelName = modelName;
            FirmwareVersion = firmwareVersion;
            Features = features;
            DeviceType = deviceType;
        }
    }

    // Команда позволяет узнать модель и версию прошивки устройства
    internal class IdentificationCommand : TextCommand<DeviceIdentificationData>
    {
        /// <summary>
        /// Reads a digit, then model name, numeric features, type text, numeric firmware and a
        /// final digit. The lazy groups take the shortest text that lets the rest match. For
        /// example, "1, ModelA,5,Tracker,210,0" gives model "ModelA", features 5, type "Tracker"
        /// and firmware 210.
        /// </summary>
        private readonly Regex _identificationAnswerRegex = new Regex(@"\d,\s*(?<modelName>.*?),(?<features>\d+),(?<deviceType>.*?),(?<firmwareVersion>\d+),\d");

        public IdentificationCommand()
        {
            CommandData = "WHO";
        }

        protected override DeviceIdentificationData ProcessAnswerInternal(string answer)
        {
            Match identificationCommandAnswerMatch = _identificationAnswerRegex.Match(answer);

            if (!identificationCommandAnswerMatch.Success)
            {
                return null;
            }

            string modelName = identificationCommandAnswerMatch.Groups["modelName"].Value;
            string firmwareVersionString = identificationCommandAnswerMatch.Groups["firmwareVersion"].Value;
            string features = identificationCommandAnswerMatch.Groups["features"].Value;
            string deviceTypeString = identificationCommandAnswerMatch.Groups["deviceType"].Value;

            // The device type is checked with IsNullOrEmpty, so a type made only of spaces passes
            // here and is then rejected by Enum.TryParse below.
            if (String.IsNullOrWhiteSpace(modelName) || String.IsNullOrWhiteSpace(firmwareVersionString) || String.IsNullOrWhiteSpace(features) || String.IsNullOrEmpty(deviceTypeString))
            {
                // Если какие-либо части ответа отсутствуют, то вернем null (будет считать, что устройства нет)
                return null;
            }

            // The regex limits these groups to digits, but uint.Parse still throws
            // OverflowException for numbers above uint.MaxValue.
            uint firmwareVersion = uint.Parse(firmwareVersionString);
            uint deviceFeatures = uint.Parse(features);

            DeviceType deviceType;
            // ignoreCase is true, so "tracker" and "TRACKER" map to the same member. Numeric text
            // is also accepted, even with no defined member.
            bool parsingResult = Enum.TryParse(deviceTypeString, true, out deviceType);
            if (!parsingResult)
            {
                throw new CommandAnswerParsingException(CommandData, "deviceType");
            }

            // The features number is cast as is, with no check against defined DeviceFeatures
            // members.
            return new DeviceIdentificationData(modelName, firmwareVersion, deviceType, (DeviceFeatures) deviceFeatures);
        }
    }
}
