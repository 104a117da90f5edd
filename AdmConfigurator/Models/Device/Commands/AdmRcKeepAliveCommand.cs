/*
 * Builds a binary command whose only payload byte is AdmRcDevice.KeepAliveByte, and marks it
 * through IsKeepAlive so callers can tell it apart from ordinary commands.
 */
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.Core.Binary;
using AdmConfigurator.Models.Device.Remote;

namespace AdmConfigurator.Models.Device.Commands
{
    /// <summary>
    /// Keep Alive команда модуле MITEVEX-RC
    /// </summary>
    internal class AdmRcKeepAliveCommand : BinaryCommand
    {
        public AdmRcKeepAliveCommand()
        {
            CommandData = new byte[] { AdmRcDevice.KeepAliveByte };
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
