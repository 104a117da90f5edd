/*
 * Sends CANDEF and reads the storage figures that follow "CANDEF" in the reply through the shared
 * base parser.
 */
namespace AdmConfigurator.Models.Device.Commands.CanBus
{
    internal class CanSetFmsPresetCommand : CanStorageInformationCommandBase
    {
        protected override string CommandPatternPart
        {
            get { return @"CANDEF\s+"; }
        }

        public CanSetFmsPresetCommand()
        {
            CommandData = "CANDEF";
        }
    }
}
