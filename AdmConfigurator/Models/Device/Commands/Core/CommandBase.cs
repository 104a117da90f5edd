namespace AdmConfigurator.Models.Device.Commands.Core
{
    /// <summary>
    /// Базовая команда
    /// </summary>
    internal abstract class CommandBase<TCommandData> : ICommand
    {
        /// <summary>
        /// Формат ответа команды
        /// </summary>
        public virtual PacketFormat PacketFormat
        {
            get
            {
                // Synchronous answer format unless a subclass overrides it.
                return PacketFormat.SyncAnswerFormat;
            }
        }

        /// <summary>
        /// Данные команды
        /// </summary>
        public TCommandData CommandData { get; protected set; }

        /// <summary>
        /// Таймаут получения ответа
        /// </summary>
        public virtual CommandAnswerWaitTimeout AnswerWaitTimeout
        {
            get
            {
                // Undefined by default; CommandAnswerableBase overrides this with Normal for
                // commands that parse an answer.
                return CommandAnswerWaitTimeout.Undefined;
            }
        }

        /// <summary>
        /// Таймаут, связанный с последующей обработкой команды (преобразованием в физические величины),
        /// которую всегда нужно выполнять после отправки команд по работе с конфигурацией
        /// </summary>
        public virtual CommandPostExecutionTimeout PostExecutionWaitTimeout
        {
            get
            {
                // Undefined unless a subclass overrides it; see the summary for when this timeout
                // matters.
                return CommandPostExecutionTimeout.Undefined;
            }
        }

        /// <summary>
        /// Является ли команда keep alive
        /// </summary>
        public virtual bool IsKeepAlive
        {
            // False by default; only subclasses that override this are treated as keep-alive.
            get { return false; }
        }

        /// <summary>
        /// Обработать ответ от устройства
        /// </summary>
        /// <param name="answerRawData">Ответ</param>
        public virtual void ProcessAnswer(TCommandData answerRawData)
        {
            // Реализация под дефолтную команду, не обязательна для всех остальных команд
            // Реализуется только в командах IAnswerableCommand по-другому
        }
    }
}
