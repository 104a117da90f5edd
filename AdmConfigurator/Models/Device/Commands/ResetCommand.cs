/*
 * Restarts the device with one of two command texts and reports whether the reply is one of the
 * known confirmations.
 */
using System;
using AdmConfigurator.Models.Device.Commands.Core.Text;

namespace AdmConfigurator.Models.Device.Commands
{
    internal class ResetCommand : TextCommand<bool>
    {
        public const string ResetCommandText = "RESET";
        public const string ReloadCommandText = "RELOAD";

        public ResetCommand(bool needFullReset)
        {
            // true selects RELOAD and false selects RESET.
            CommandData = needFullReset ? ReloadCommandText : ResetCommandText;
        }

        protected override bool ProcessAnswerInternal(string answer)
        {
            // Each confirmation must be the entire reply, compared ignoring case. "Reloading...",
            // "reload..." and "reset..." are all accepted, whichever of the two commands was sent.
            if (answer.Equals("Reloading...", StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            if (answer.Equals("reload...", StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            if (CheckAdm007ResetConfirmation(answer))
            {
                return true;
            }

            return false;
        }

        private bool CheckAdm007ResetConfirmation(string answer)
        {
            return answer.Equals("reset...", StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
