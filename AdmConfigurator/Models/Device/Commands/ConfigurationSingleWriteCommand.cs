/*
 * Turns single-write configuration mode on or off by sending one of two fixed words. It counts as
 * done only when the device echoes the same word back.
 */
using AdmConfigurator.Models.Device.Commands.Core.Text;

namespace AdmConfigurator.Models.Device.Commands
{
    internal class ConfigurationSingleWriteCommand : TextCommand<bool>
    {
        public ConfigurationSingleWriteCommand(bool singleWritingModeState)
        {
            CommandData = singleWritingModeState ? EnableSingleWriteModeCommand : DisableSingleWriteModeCommand;
        }

        protected override bool ProcessAnswerInternal(string answer)
        {
            // The comparison is exact, ordinal and untrimmed, so a trailing space or a change of
            // letter case yields false.
            return CommandData.Equals(answer);
        }

        private const string EnableSingleWriteModeCommand = "CONFIGWRITESTART";
        private const string DisableSingleWriteModeCommand = "CONFIGWRITESTOP";
    }
}
