/*
 * Core command contracts: every command declares its packet format, answer wait timeout,
 * post-execution pause and keep-alive status; answerable commands add a typed answer, multi-part
 * ones report completion, and serializers turn command data into bytes and back for a chosen
 * protocol type.
 */
namespace AdmConfigurator.Models.Device.Commands.Core
{
    internal enum CommandProtocolType
    {
        ADM6 = 0,
        ADMConfigurator = 1
    }

    /// <summary>
    /// Extends ICommand, so every answerable command also carries the packet format, both timeouts
    /// and the keep-alive flag.
    /// </summary>
    internal interface IAnswerableCommand<TAnswer>: ICommand
    {
        TAnswer GetAnswer();
    }

    internal interface ICommand
    {
        PacketFormat PacketFormat { get; }
        CommandAnswerWaitTimeout AnswerWaitTimeout { get; }
        CommandPostExecutionTimeout PostExecutionWaitTimeout { get; }
        bool IsKeepAlive { get; }
    }

    internal interface IMultiPartAnswerableCommand
    {
        bool IsAnswerCompleted { get; }
    }

    internal interface ICommandSerializer<TCommandData>
    {
        byte[] Serialize(TCommandData sourceData);
        TCommandData Deserialize(byte[] rawAnswerData);
        string ToString(TCommandData commandData);
        void SetCommandProtocolType(CommandProtocolType sendCommandProtocolType);
    }

    internal enum PacketFormat
    {
        SyncAnswerFormat = 3,
        AsyncAnswerFormat = 5,
        CanBusAnswerFormat = 2
    }

    internal enum CommandAnswerWaitTimeout
    {
        Undefined = 0,
        Normal = 2000,
        Long = 5000,
        CanBus = 10000,
        RemoteConfig = 35000
    }

    internal enum CommandPostExecutionTimeout
    {
        Undefined = 0,
        Quick = 5,
        Adm50_WritableTimeout = 10
    }
}
