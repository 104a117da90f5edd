/*
 * Wraps another ICommand and adds two ManualResetEvents, both created unsignalled, so other code
 * can wait for the send and for the answer. This class never sets them itself. PacketFormat, both
 * timeouts and the keep-alive flag are forwarded to the wrapped command, and GetInternalCommand
 * returns it.
 */
using System;
using System.Threading;
using AdmConfigurator.Models.Device.Commands.Core;

namespace AdmConfigurator.Models.Device.Commands
{
    internal class WaitableCommand : ICommand
    {
        private readonly ICommand _internalCommand;
        /// <summary>
        /// Once Set, a ManualResetEvent stays signalled until Reset, so every wait started after
        /// that returns at once.
        /// </summary>
        public ManualResetEvent CommandSentEvent { get; private set; }
        public ManualResetEvent AnswerReceivedEvent { get; private set; }

        public WaitableCommand(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            _internalCommand = command;
            CommandSentEvent = new ManualResetEvent(false);
            AnswerReceivedEvent = new ManualResetEvent(false);
        }

        public PacketFormat PacketFormat
        {
            get { return _internalCommand.PacketFormat; }
        }

        public CommandAnswerWaitTimeout AnswerWaitTimeout
        {
            get { return _internalCommand.AnswerWaitTimeout; }
        }

        public CommandPostExecutionTimeout PostExecutionWaitTimeout
        {
            get { return _internalCommand.PostExecutionWaitTimeout; }
        }

        public bool IsKeepAlive
        {
            get { return _internalCommand.IsKeepAlive; }
        }

        public ICommand GetInternalCommand()
        {
            return _internalCommand;
        }
    }
}
