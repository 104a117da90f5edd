/*
 * Reads or sets the device name. The parameterless constructor builds the query, and the string
 * constructor builds a write command carrying the new name. Either way, the reply is parsed by
 * taking the text between the first pair of single quotes, or null if there is none.
 */
using System;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands
{
    internal class NameCommand : Adm50SmallTimeoutCommand<string>
    {
        /// <summary>
        /// The match is lazy, so "'a' 'b'" yields "a", and "''" yields an empty name.
        /// </summary>
        private readonly Regex _nameAnswerRegex = new Regex(@"'(?<name>.*?)'");

        public NameCommand()
        {
            CommandData = "NAME";
        }

        public NameCommand(string name)
        {
            // A blank name is refused before any command text is built.
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentNullException("name");
            }

            CommandData = String.Format("NAME {0}", name);

            IsWriteCommand = true;
        }

        protected override string ProcessAnswerInternal(string answer)
        {
            Match nameCommandAnswerMatch = _nameAnswerRegex.Match(answer);

            if (!nameCommandAnswerMatch.Success)
            {
                return null;
            }

            return nameCommandAnswerMatch.Groups["name"].Value;
        }
    }
}
