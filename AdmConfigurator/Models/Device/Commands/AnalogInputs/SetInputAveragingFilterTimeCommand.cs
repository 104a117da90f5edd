using AdmConfigurator.Models.Device.Commands.Core.Text;

namespace AdmConfigurator.Models.Device.Commands.AnalogInputs
{
    /// <summary>
    /// Отправляет команду конфигурации периода усреднения данных с аналогового входа устройства.
    /// </summary>
    class SetInputAveragingFilterTimeCommand : TextCommand<bool>
    {
        public SetInputAveragingFilterTimeCommand(int inputIndex, int filterTime)
        {
            // Both values are sent as plain integers, e.g. "INFILTER 2,10".
            CommandData = string.Format("INFILTER {0},{1}", inputIndex, filterTime);
        }

        /// <summary>
        /// The answer text is not inspected, so any reply that reaches here counts as success.
        /// </summary>
        protected override bool ProcessAnswerInternal(string answer)
        {
            return true;
        }
    }
}
