using GalvaTra.Models.Device.Commands.Core;
using GalvaTra.Models.Device.Commands.Core.Binary;

namespace GalvaTra.Models.Device.Commands
{
    /// <summary>
    /// Keep Alive команда модуле MITEVEX-RC
    /// </summary>
    internal class MitevexRcKeepAliveCommand : BinaryCommand
    {
        public MitevexRcKeepAliveCommand()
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
