/*
 * Event data for one asynchronous device message, split into its command name and the text that
 * follows it; both values are set once in the constructor.
 */
using System;

namespace AdmConfigurator.Models.Device.AsyncMessageProcessing
{
    internal class AsyncAnswerParsedArgs : EventArgs
    {
        public string Command { get; private set; }

        public string AnswerContent { get; private set; }

        public AsyncAnswerParsedArgs(string command, string answerContent)
        {
            Command = command;
            AnswerContent = answerContent;
        }
    }
}
