/*
 * Debug-mode contract: DebugChannels is an int read and set directly, SwitchDebugChannel turns one
 * channel type on or off, writes and resets are async, and output and written channels arrive
 * through events.
 */
using System;
using System.Threading.Tasks;

namespace AdmConfigurator.Models.Device.DebugMode
{
    internal interface IDebugController
    {
        event EventHandler<StringDataEventArgs> DebugOutputReceived;
        event EventHandler<DebugChannelWrittenEventArgs> DebugChannelsWritten;
        
        Task WriteDebugChannels();
        Task ResetDebugChannels();

        void SwitchDebugChannel(int debugChannelType, bool isEnabled);

        int DebugChannels { get; set; }
    }
}
