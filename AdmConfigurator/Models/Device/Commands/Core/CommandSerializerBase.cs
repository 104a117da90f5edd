/*
 * Converts command data to bytes and back. Serialize and Deserialize write a text form from the
 * subclass's ToString to the trace log and hand the byte work to SerializeInternal and
 * DeserializeInternal. The protocol type starts as ADM6, can be changed with
 * SetCommandProtocolType, and subclasses read it through SendCommandProtocolType.
 */
using System;
using NLog;

namespace AdmConfigurator.Models.Device.Commands.Core
{
    /// <summary>
    /// Базовая сериализация команды
    /// </summary>
    internal abstract class CommandSerializerBase<TCommandData> : ICommandSerializer<TCommandData>
    {        
        /// <summary>
        /// Тип протокола команды для отправки в устройство
        /// </summary>
        protected CommandProtocolType SendCommandProtocolType;

        protected readonly Logger CommandLogger = LogManager.GetLogger("CommandLogger");

        protected CommandSerializerBase()
        {
            // По умолчанию команда отправляется в протоколе ADM-6
            SendCommandProtocolType = CommandProtocolType.ADM6;
        }
        
        public abstract string ToString(TCommandData commandData);

        public byte[] Serialize(TCommandData sourceData)
        {
            // For a reference type, null data raises NullReferenceException from the Equals call
            // itself. For a value type, data equal to its default value is rejected by the
            // explicit throw.
            if (sourceData.Equals(default(TCommandData)))
            {
                throw new NullReferenceException("Не заданы данные команды");
            }

            string asString = ToString(sourceData);
            CommandLogger.Trace("-> {0}", asString);

            return SerializeInternal(sourceData);
        }

        protected abstract byte[] SerializeInternal(TCommandData sourceData);

        public TCommandData Deserialize(byte[] rawAnswerData)
        {
            // Passes the whole buffer, from offset 0 through its full length.
            return Deserialize(rawAnswerData, 0, rawAnswerData.Length);
        }

        public TCommandData Deserialize(byte[] rawAnswerData, int offset, int length)
        {
            TCommandData result = DeserializeInternal(rawAnswerData, offset, length);

            // Logging is skipped when DeserializeInternal returns the default value, but that
            // result is still returned to the caller.
            if (!result.Equals(default(TCommandData)))
            {
                string asString = ToString(result);
                CommandLogger.Trace("<- {0}", asString);
            }

            return result;
        }

        protected abstract TCommandData DeserializeInternal(byte[] rawAnswerData, int offset, int length);

        public void SetCommandProtocolType(CommandProtocolType sendCommandProtocolType)
        {
            SendCommandProtocolType = sendCommandProtocolType;
        }
    }
}
