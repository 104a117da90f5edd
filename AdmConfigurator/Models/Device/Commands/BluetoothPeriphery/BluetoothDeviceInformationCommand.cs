/*
 * Sends BTDEVINFO to query the configured Bluetooth peripheral and turns the reply into a
 * BluetoothDeviceInformation. A reply saying "address not found" becomes a headset that is not
 * configured, with no name or address. Otherwise the reply must match the type, name, address and
 * state pattern, and every field must be non-blank. The type and state texts must also parse into
 * their enums, ignoring case, and any failure throws.
 */
using System;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Bluetooth.PeripheryScanner;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.BluetoothPeriphery
{
    [CLSCompliant(false)]
    internal class BluetoothDeviceInformationCommand : TextCommand<BluetoothDeviceInformation>
    {
        /// <summary>
        /// Asks for the long answer wait for this query.
        /// </summary>
        public override CommandAnswerWaitTimeout AnswerWaitTimeout
        {
            get { return CommandAnswerWaitTimeout.Long; }
        }

        /// <summary>
        /// Each lazy field stops one character before the whitespace and next label, because the
        /// unescaped dot matches any single character. For example, "Type: Headset. Name: Car.
        /// Address: 00AA. State: Connected." yields the strings Headset, Car, 00AA and Connected.
        /// </summary>
        private readonly Regex _bluetoothDeviceInfoAnswerRegex = new Regex(
            @"Type:\s+(?<type>.*?).\s+Name:\s+(?<name>.*?).\s+Address:\s+(?<address>[0123456789ABCDEF]+).\s+State:\s+(?<state>.*?)\.",
            RegexOptions.IgnoreCase);

        public BluetoothDeviceInformationCommand()
        {
            CommandData = "BTDEVINFO";
        }

        protected override BluetoothDeviceInformation ProcessAnswerInternal(string answer)
        {
            if (answer.ToLowerInvariant().Contains("address not found"))
                return new BluetoothDeviceInformation(BluetoothPeripheryType.Headset, null, null,
                    BluetoothPeripheryConnectionState.NotConfigured);

            var match = _bluetoothDeviceInfoAnswerRegex.Match(answer);
            if (!match.Success)
                throw new CommandAnswerParsingException(CommandData);

            string type = match.Groups["type"].Value;
            if (String.IsNullOrWhiteSpace(type))
                throw new CommandAnswerParsingException(CommandData, "type");

            string name = match.Groups["name"].Value;
            if (String.IsNullOrWhiteSpace(name))
                throw new CommandAnswerParsingException(CommandData, "name");

            string addess = match.Groups["address"].Value;
            if (String.IsNullOrWhiteSpace(addess))
                throw new CommandAnswerParsingException(CommandData, "address");

            string connectionState = match.Groups["state"].Value;
            if (String.IsNullOrWhiteSpace(connectionState))
                throw new CommandAnswerParsingException(CommandData, "connectionState");

            BluetoothPeripheryType typeValue;
            // Enum.TryParse also accepts numeric text, so a number in the type field passes even
            // when it names no member.
            if (!Enum.TryParse(type, true, out typeValue))
                throw new NotSupportedException("Неизвестный тип Bluetooth-переферии: " + type);
            BluetoothPeripheryConnectionState connectionStateValue;
            // The same numeric-text acceptance applies to the state field.
            if (!Enum.TryParse(connectionState, true, out connectionStateValue))
                throw new NotSupportedException("Неизвестное состояние подключения Bluetooth-переферии: " +
                                                connectionState);
            return new BluetoothDeviceInformation(typeValue, name, addess, connectionStateValue);
        }
    }
}
