/*
 * Contract for the object that sends commands over a device connection: Start binds it to an
 * IConnection and a protocol type, Stop ends it, and commands go out fire-and-forget, as a send
 * returning a nullable token for a later ReceiveAnswerAsync, or as one combined send-and-receive.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device.Core;

namespace AdmConfigurator.Models.Device.Commands.Core
{
    internal interface ICommandProcessor
    {
        ManualResetEvent AnswerableCommandWasSentEvent { get; }

        event EventHandler OnCommandSent;
        
        bool IsLastCommandKeepAlive { get; }

        void Start(IConnection deviceConnection, CommandProtocolType sendCommandProtocolType);
        void Stop();
        void SetPostExecutionTimeouts(bool postExecutionTimeoutsEnabled);
        void SwitchLegacyDebugMode(bool isDebugModeEnabled);

        Task SendCommandAsync(ICommand command);
        Task<Guid?> SendCommandAsync<TAnswer>(IAnswerableCommand<TAnswer> command);
        Task<TAnswer> ReceiveAnswerAsync<TAnswer>(Guid commandToken);
        Task<TAnswer> SendAndReceiveAnswerAsync<TAnswer>(IAnswerableCommand<TAnswer> command);
    }
}
