/*
 * Builds the LLS485 command, as a query or carrying a list of sensor addresses, and parses the
 * comma-separated address list the device returns into bytes, in reply order.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.LLS_Omnicom
{
    internal class LLS_Omnicom_Rs485_AddressCommand : TextCommand<List<byte>>
    {
        /// <summary>
        /// The repeated group records one capture per number, so "LLS485 1,2,3" yields captures 1,
        /// 2 and 3; matching ignores case.
        /// </summary>
        private readonly Regex _addressRegex = new Regex("LLS485\\s+((?<address>\\d+),?)+", RegexOptions.IgnoreCase);

        public LLS_Omnicom_Rs485_AddressCommand()
        {
            CommandData = "LLS485";
        }

        public LLS_Omnicom_Rs485_AddressCommand(List<byte> fuelSensorsAddresses)
        {
            CommandData = "LLS485 ";
            foreach (byte address in fuelSensorsAddresses)
                CommandData += $"{address},";
            // Removes the comma left after the last address, so [1,2,3] becomes "LLS485 1,2,3"; an
            // empty list leaves "LLS485 " with its trailing space.
            CommandData = CommandData.TrimEnd(new char[] { ',' });
        }

        protected override List<byte> ProcessAnswerInternal(string answer)
        {
            Match match = _addressRegex.Match(answer);
            if (!match.Success)
            {
                throw new CommandAnswerParsingException(CommandData);
            }

            Group addressGroup = match.Groups["address"];
            if (addressGroup == null)
            {
                throw new CommandAnswerParsingException(CommandData, "addressCapture");
            }

            if (addressGroup.Captures == null && addressGroup.Captures.Count == 0)
            {
                throw new CommandAnswerParsingException(CommandData, "addressCaptures");
            }

            var sensorsAddresses = new List<byte>();
            foreach (var capture in addressGroup.Captures)
            {
                // Each capture is digits only, but Byte.Parse throws OverflowException for any
                // address above 255.
                Byte sensorAddress = Byte.Parse(((Capture) capture).Value);
                sensorsAddresses.Add(sensorAddress);
            }
            
            return sensorsAddresses;
        }
    }
}
