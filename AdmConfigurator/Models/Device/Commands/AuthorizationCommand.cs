/*
 * Sends a password to the device as a text command and turns the reply into a yes/no authorization
 * result. The constructor builds the command text once. ProcessAnswerInternal looks for PASS
 * followed by a token and returns true only when that token is exactly OK.
 */
using System;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands
{
    internal class AuthorizationCommand : TextCommand<bool>
    {
        public override CommandAnswerWaitTimeout AnswerWaitTimeout
        {
            get { return CommandAnswerWaitTimeout.Long; }
        }

        /// <summary>
        /// Captures the first run of non-space characters after PASS, so "PASS OK" gives "OK" and
        /// "PASS FAIL" gives "FAIL".
        /// </summary>
        private readonly Regex _authorizationAnswerRegex = new Regex(@"PASS\s*(?<result>\S+)");

        public AuthorizationCommand(string password)
        {
            // For password 1234 the command text is "USB 1234".
            CommandData = String.Format("USB {0}", password);
        }

        protected override bool ProcessAnswerInternal(string answer)
        {
            Match authorizationCommandAnswerMatch = _authorizationAnswerRegex.Match(answer);

            if (!authorizationCommandAnswerMatch.Success)
            {
                return false;
            }

            string result = authorizationCommandAnswerMatch.Groups["result"].Value;

            if (string.IsNullOrEmpty(result))
            {
                return false;
            }

            // The comparison is ordinal and case-sensitive, so "ok" or "OKAY" both give false.
            return result.Equals("OK");
        }
    }
}
