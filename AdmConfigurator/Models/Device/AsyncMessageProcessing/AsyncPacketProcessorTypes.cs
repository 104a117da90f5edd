/*
 * Declares the contracts for unsolicited device packets: a processor switched between Transfer and
 * Parse modes that reports packets through two events, and named async answers whose payload an
 * extractor pulls from answer text given a command name.
 */
using System;
using AdmConfigurator.Models.Device.Commands.Core;

namespace AdmConfigurator.Models.Device.AsyncMessageProcessing
{
    internal enum AsyncPacketType
    {
        StringDataType = 3,
        DebugDataType = 10,
    }

    internal enum AsyncPacketProcessorMode
    {
        Transfer,
        Parse
    }

    internal interface IAsyncPacketProcessor
    {
        void SetMode(AsyncPacketProcessorMode mode);
        event EventHandler<StringDataEventArgs> AsyncPacketReceived;
        event EventHandler<AsyncAnswerParsedArgs> AsyncPacketParsed;
    }

    internal interface IAsyncAnswer
    {
        string CommandName { get; }
    }

    /// <summary>
    /// The out modifier makes this covariant, so an answer with a derived reference payload type
    /// can stand in for a base payload type.
    /// </summary>
    internal interface IAsyncAnswer<out TAnswerPayload> : IAsyncAnswer
    {
        TAnswerPayload ExtractPayload(string answerContent);
    }

    internal interface IAsyncAnswerPayloadExtractor
    {
        void AddAsyncAnswer(IAsyncAnswer asyncAnswer);

        TPayloadType ExtractPayload<TPayloadType>(string commandName, string answerContent);
    }
}
