/*
 * Reads or writes the APN, login and password for a SIM slot and parses the reply into a
 * SetGprsAnswer. ProcessAnswerInternal first tries the layout that repeats the command name
 * followed by three comma-separated values. If that fails, it searches for APN=, user= and pass=
 * fields one by one. It throws CommandAnswerParsingException naming the first field it cannot
 * find.
 */
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.SetGprs
{
    /// <summary>
    /// Holder of the three parsed settings; values are set only by the constructor.
    /// </summary>
    internal class SetGprsAnswer
    {
        public string Apn { get; private set; }
        public string Login { get; private set; }
        public string Password { get; private set; }

        public SetGprsAnswer(string apn, string login, string password)
        {
            Apn = apn;
            Login = login;
            Password = password;
        }
    }

    internal class SetGprsCommand : Adm50SmallTimeoutCommand<SetGprsAnswer>
    {
        /// <summary>
        /// Overrides the inherited timeout so this command waits with the Long setting.
        /// </summary>
        public override CommandAnswerWaitTimeout AnswerWaitTimeout
        {
            get { return CommandAnswerWaitTimeout.Long; }
        }

        /// <summary>
        /// Keys match ignoring case. APN and user values run up to the next comma, and the password
        /// runs to the end of the reply with trailing whitespace dropped.
        /// </summary>
        private readonly Regex _apnRegex = new Regex(@"APN=(?<apn>.*?),", RegexOptions.IgnoreCase);
        private readonly Regex _loginRegex = new Regex(@"user=(?<user>.*?),", RegexOptions.IgnoreCase);
        private readonly Regex _passwordRegex = new Regex(@"pass=(?<pass>.*?)\s*$", RegexOptions.IgnoreCase);
        /// <summary>
        /// "SETGPRS1 internet,u1,p1" gives apn "internet", login "u1" and password "p1". The lazy
        /// groups split at the first two commas, so any further commas end up in the password. Only
        /// a single slot digit is accepted.
        /// </summary>
        private readonly Regex _answerRegex = new Regex(@"SETGPRS(?<gprsIndex>\d)\s+(?<apn>.*?),(?<login>.*?),(?<password>.*?)\s*$", RegexOptions.IgnoreCase);

        public SetGprsCommand(int simIndex)
        {
            CommandData = "SETGPRS" + simIndex;
        }

        public SetGprsCommand(int simIndex, string apn, string login, string password)
        {
            // Values are inserted unescaped: slot 1, apn "internet", login "u" and password "p"
            // give "SETGPRS1 internet,u,p".
            CommandData = string.Format("SETGPRS{0} {1},{2},{3}", simIndex, apn, login, password);
            IsWriteCommand = true;
        }

        protected override SetGprsAnswer ProcessAnswerInternal(string answer)
        {
            Match answerRegexMatch = _answerRegex.Match(answer);
            if (answerRegexMatch.Success)
            {
                string apn = answerRegexMatch.Groups["apn"].Value;
                string login = answerRegexMatch.Groups["login"].Value;
                string password = answerRegexMatch.Groups["password"].Value;

                return new SetGprsAnswer(apn, login, password);
            }

            // The fallback checks APN first, then login, then password, which decides which field
            // an exception names.
            Match setGprsApnAnswerParsingMatch = _apnRegex.Match(answer);
            if (!setGprsApnAnswerParsingMatch.Success)
            {
                throw new CommandAnswerParsingException(CommandData, "apn");
            }
            var apnString = setGprsApnAnswerParsingMatch.Groups["apn"].Value;

            Match setGprsLoginAnswerParsingMatch = _loginRegex.Match(answer);
            if (!setGprsLoginAnswerParsingMatch.Success)
            {
                throw new CommandAnswerParsingException(CommandData, "login");
            }
            var loginString = setGprsLoginAnswerParsingMatch.Groups["user"].Value;

            Match setGprsPasswordAnswerParsingMatch = _passwordRegex.Match(answer);
            if (!setGprsPasswordAnswerParsingMatch.Success)
            {
                throw new CommandAnswerParsingException(CommandData, "password");
            }
            var passwordString = setGprsPasswordAnswerParsingMatch.Groups["pass"].Value;

            return new SetGprsAnswer(apnString, loginString, passwordString);
        }
    }
}
