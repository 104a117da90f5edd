/*
 * Runs answer parsing for commands that return a typed result. ProcessAnswer and
 * ProcessExternalCommand both call the subclass's ProcessAnswerInternal, store its result in
 * _answer, and log any exception instead of rethrowing it. GetAnswer then returns whatever was
 * stored last.
 */
using NLog;

namespace AdmConfigurator.Models.Device.Commands.Core
{
    /// <summary>
    /// Базовая команда с обработкой ответа
    /// </summary>
    internal abstract class CommandAnswerableBase<TCommandData, TAnswer>
        : CommandBase<TCommandData>, IAnswerableCommand<TAnswer>
    {
        private TAnswer _answer = default(TAnswer);

        protected readonly Logger ErrorLogger = LogManager.GetLogger("ErrorLogger");

        protected abstract TAnswer ProcessAnswerInternal(TCommandData answer);

        /// <summary>
        /// Таймаут ожидания ответа: обычный
        /// </summary>
        public override CommandAnswerWaitTimeout AnswerWaitTimeout
        {
            get
            {
                return CommandAnswerWaitTimeout.Normal;
            }
        }

        /// <summary>
        /// Обработать ответ от устройства
        /// </summary>
        /// <param name="answerRawData">Ответ</param>
        public override void ProcessAnswer(TCommandData answerRawData)
        {
            // The answer is reset before parsing, so a failed parse leaves default(TAnswer) rather
            // than the previous answer.
            _answer = default(TAnswer);
            try
            {
                _answer = ProcessAnswerInternal(answerRawData);
            }
            catch (global::System.Exception e)
            {
                ErrorLogger.Error(e,
                    string.Format("Не удалось распарсить команду: {0}", answerRawData));
            }
        }

        public TAnswer ProcessExternalCommand(TCommandData commandRowData)
        {
            try
            {
                // Unlike ProcessAnswer, the answer is not reset first, so when parsing fails the
                // previous answer stays and is returned.
                _answer = ProcessAnswerInternal(commandRowData);
            }
            catch (global::System.Exception e)
            {
                ErrorLogger.Error(e, string.Format("Не удалось распарсить команду: {0}", commandRowData));
            }

            return _answer;
        }

        /// <summary>
        /// Получить ответ
        /// </summary>
        /// <returns></returns>
        public TAnswer GetAnswer()
        {
            return _answer;
        }
    }
}
