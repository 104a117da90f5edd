/*
 * Builds the FUEL command and turns its reply into (index, address type, address) tuples. The
 * parameterless constructor only lists the address slots, and the second constructor writes one
 * slot, with a blank address replaced by '*'.
 */
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace AdmConfigurator.Models.Device.Commands.Fuel
{
    class FuelUnitedAddressCommand : TextCommand<List<System.Tuple<int, AddressType, string>>>
    {
        private const string CommandName = "FUEL";
        private const char DeleteSymbol = '*';
        private const string BleAddressTypeString = "BLE";
        private const string Rs485AddressTypeString = "485";

        /// <summary>
        /// Each entry is [index] or [index,BLE|485], then a colon and an address of one to three
        /// digits, '*', or upper-case hex, ended by a comma or the end of the answer. For
        /// '[1,BLE]:A1B2C3,[2,485]:5,[3]:*', the result is (1, BLE, A1B2C3), (2, RS485, 5) and (3,
        /// None, null).
        /// </summary>
        private static readonly Regex AnswerRegex = new Regex(@"\[(?<index>\d+)(,(?<addrType>(BLE)|(485)))?\]\s*:\s*(?<address>(\d{1,3})|(\*)|([A-F0-9]+))(,|$)");

        public FuelUnitedAddressCommand()
        {
            CommandData = CommandName;
        }

        public FuelUnitedAddressCommand(int index, string address)
        {
            // For index 2 and a blank or null address, the command text becomes 'FUEL 2,*'.
            if (string.IsNullOrWhiteSpace(address))
            {
                address = DeleteSymbol.ToString(CultureInfo.InvariantCulture);
            }

            CommandData = string.Format("{0} {1},{2}", CommandName, index, address);
        }

        protected override List<Tuple<int, AddressType, string>> ProcessAnswerInternal(string answer)
        {
            var result = new List<Tuple<int, AddressType, string>>();
            var matches = AnswerRegex.Matches(answer);

            // Unlike the FUELINFO parser, an answer without entries yields an empty list instead
            // of an exception.
            if (matches.Count == 0)
            {
                return result;
            }

            foreach (Match match in matches)
            {
                var indexString = match.Groups["index"].Value;
                ValidateParamString(indexString, "index");
                var index = int.Parse(indexString, CultureInfo.InvariantCulture);

                AddressType addrType = AddressType.None;
                var addrTypeString = match.Groups["addrType"].Value;
                // An optional group that did not take part in the match has an empty Value, which
                // leaves the type as None.
                if (addrTypeString != string.Empty)
                {
                    if (addrTypeString.Equals(BleAddressTypeString))
                    {
                        addrType = AddressType.BLE;
                    }
                    else if (addrTypeString.Equals(Rs485AddressTypeString))
                    {
                        addrType = AddressType.RS485;
                    }
                }

                string address = null;
                // An entry without a type gets a null address, even when its slot shows '*' or a
                // number.
                if (addrType != AddressType.None)
                {
                    address = match.Groups["address"].Value;
                    ValidateParamString(address, "address");
                }

                result.Add(new Tuple<int, AddressType, string>(index, addrType, address));
            }

            return result;
        }
    }
}
