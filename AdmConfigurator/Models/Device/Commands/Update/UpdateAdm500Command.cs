/*
 * Announces a firmware update with its source and size, then checks that the device echoes the
 * same size. The constructor stores the size and source and builds the command text.
 * ProcessAnswerInternal compares the size in the reply with the stored size.
 */
using System;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.Update
{
    internal class UpdateAdm500Command : TextCommand<bool>
    {
        /// <summary>
        /// Member names are sent verbatim through ToString, so renaming a member changes the
        /// command text.
        /// </summary>
        public enum Adm500UpdateSource
        {
            BT,
            USB
        }

        private readonly uint _firmwareFileSize;
        private Adm500UpdateSource _adm500UpdateSource;

        public override CommandAnswerWaitTimeout AnswerWaitTimeout
        {
            get { return CommandAnswerWaitTimeout.Long; }
        }

        public Adm500UpdateSource Adm500UpdateFrom
        {
            get { return _adm500UpdateSource; }
        }

        /// <summary>
        /// Reads the first number after UPDATE; a missing number raises
        /// CommandAnswerParsingException.
        /// </summary>
        private readonly Regex _updateAdm500AnswerRegex = new Regex(@"UPDATE\s+(?<fwFileSize>\d+)");

        public UpdateAdm500Command(uint firmwareSize, Adm500UpdateSource updateSource)
        {
            _adm500UpdateSource = updateSource;

            _firmwareFileSize = firmwareSize;

            // For 123456 bytes over USB the text is "UPDATE USB,123456".
            CommandData = String.Format("UPDATE {0},{1}", updateSource.ToString(), _firmwareFileSize);
        }

        protected override bool ProcessAnswerInternal(string answer)
        {
            Match updateAdm500CommandAnswerMatch = _updateAdm500AnswerRegex.Match(answer);

            if (!updateAdm500CommandAnswerMatch.Success)
            {
                throw new CommandAnswerParsingException(CommandData);
            }

            string fwFileSizeString = updateAdm500CommandAnswerMatch.Groups["fwFileSize"].Value;

            if (string.IsNullOrWhiteSpace(fwFileSizeString))
            {
                throw new CommandAnswerParsingException(CommandData);
            }

            // uint.Parse throws OverflowException if the echoed number exceeds the uint range.
            uint fwFileSize = uint.Parse(fwFileSizeString);

            // "UPDATE 123456" against a stored size of 123456 gives true; any other number gives
            // false.
            return fwFileSize == _firmwareFileSize;
        }
    }
}
