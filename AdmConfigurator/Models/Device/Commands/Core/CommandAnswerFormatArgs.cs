/*
 * Event arguments that carry one PacketFormat value, set at construction and read-only afterwards.
 */
using System;

namespace AdmConfigurator.Models.Device.Commands.Core
{
    class CommandAnswerFormatArgs : EventArgs
    {
        public PacketFormat PacketFormat { get; private set; }

        public CommandAnswerFormatArgs(PacketFormat packetFormat)
        {
            PacketFormat = packetFormat;
        }
    }
}
