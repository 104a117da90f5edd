using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.Core.Binary;

namespace AdmConfigurator.Models.Device.Commands
{
    /// <summary>
    /// Keep Alive команда модуле MITEVEX-RC
    /// </summary>
    internal class AdmRcKeepAliveCommand : BinaryCommand
    {
        public AdmRcKeepAliveCommand()
        {
            CommandData = new byte[] { 0xAA };
        }

        public override bool IsKeepAlive
        {
            get
            {
                return true;
            }
        }
    }
}
