/*
 * Queries flash memory statistics with "FLASHSTAT" and turns the one-line answer into a
 * FlashStatInfo. That object holds the next BlackBox and PlanBox record indices, the BlackBox
 * capacity and the memory chip type. FlashStatCommand extracts four numeric fields with a single
 * pattern and rejects a missing or unparsable field with CommandAnswerParsingException. It then
 * passes the integers to the FlashStatInfo constructor, which stores them unchanged except that it
 * casts the last one to FlashStatMemoryTypes.
 */
using System.Text.RegularExpressions;

using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands
{
    /// <summary>
    /// Holds a snapshot of one FLASHSTAT answer; its properties are set only in the constructor.
    /// </summary>
    internal class FlashStatInfo
    {
        /// <summary>
        /// Индекс следующей записи в BlackBox
        /// </summary>
        public int InsertRecordIndex { get; private set; }
        /// <summary>
        /// Индекс следующей записи в PlanBox
        /// </summary>
        public int PlannedRecordIndex { get; private set; }
        /// <summary>
        /// Фактический размер памяти, отведенный под BlackBox
        /// </summary>
        public int BlackBoxCapacity { get; private set; }

        #region Типы памяти
        public enum FlashStatMemoryTypes
        {
            /// <summary>
            ///  AT45DB161D - 16 МБит
            ///  Объем BlackBox 4,5 МБ
            ///  Объем PlanBox 5,5 МБ
            /// </summary>
            AT45_16_MBIT = 0,

            /// <summary>
            ///  ZB25VQ32F - 32 МБит
            ///  Объем BlackBox 14 МБ
            ///  Объем PlanBox 5,5 МБ
            /// </summary>
            ZB25_32_MBIT = 1,

            /// <summary>
            ///  ZB25VQ64C - 64 МБит
            ///  Объем BlackBox 29 МБ
            ///  Объем PlanBox 10 МБ
            /// </summary>
            ZB25_64_MBIT = 2,

            /// <summary>
            ///  ZB25VQ128C - 128 МБит
            ///  Объем BlackBox 63 МБ
            ///  Объём PlanBox 15 МБ
            /// </summary>
            ZB25_128_MBIT = 3
        }
        #endregion

        // Если изменять статус только здесь, будет ошибка в локализации
        public FlashStatMemoryTypes flashStatMemoryTypes { get; private set; }

        public FlashStatInfo(int insertRecordIndex, int plannedRecordIndex, int blackBoxCapacity, int blackBoxMemoryId)
        {
            InsertRecordIndex = insertRecordIndex;
            PlannedRecordIndex = plannedRecordIndex;
            BlackBoxCapacity = blackBoxCapacity;
            // The cast keeps any id, including one with no named member, such as 5.
            flashStatMemoryTypes = (FlashStatMemoryTypes)blackBoxMemoryId;
        }
    }

    internal class FlashStatCommand : TextCommand<FlashStatInfo>
    {
        /// <summary>
        /// The fields must appear in the order ins, plan, cap, mem, with no spaces. The lazy digit
        /// groups still take whole numbers because each is followed by a literal comma, and mem
        /// takes one digit. For example, "FLASHSTAT ins:120,plan:5,cap:4500,mem=1" gives 120, 5,
        /// 4500 and ZB25_32_MBIT.
        /// </summary>
        private readonly Regex _flashStatRegex = new Regex(@"FLASHSTAT ins:(?<insIndex>\d+?),plan:(?<planIndex>\d+?),cap:(?<capacity>\d+?),mem=(?<memType>\d)");

        public FlashStatCommand()
        {
            CommandData = "FLASHSTAT";
        }

        protected override FlashStatInfo ProcessAnswerInternal(string answer)
        {
            var match = _flashStatRegex.Match(answer);
            // Every failure in the pattern or group stage reports the same "flashStat" field name.
            if (!match.Success)
                throw new CommandAnswerParsingException(CommandData, "flashStat");

            var insertIndexString = match.Groups["insIndex"].Value;
            if (string.IsNullOrWhiteSpace(insertIndexString))
                throw new CommandAnswerParsingException(CommandData, "flashStat");

            var planIndexString = match.Groups["planIndex"].Value;
            if (string.IsNullOrWhiteSpace(planIndexString))
                throw new CommandAnswerParsingException(CommandData, "flashStat");

            var capacityString = match.Groups["capacity"].Value;
            if (string.IsNullOrWhiteSpace(capacityString))
                throw new CommandAnswerParsingException(CommandData, "flashStat");

            var memTypeString = match.Groups["memType"].Value;
            if (string.IsNullOrWhiteSpace(memTypeString))
                throw new CommandAnswerParsingException(CommandData, "flashStat");

            int insertIndex = 0;
            int planIndex = 0;
            int capacity = 0;
            int memType = 0;

            // TryParse fails on numbers above int.MaxValue, and that case throws without a field
            // name.
            if (!int.TryParse(insertIndexString, out insertIndex))
                throw new CommandAnswerParsingException(CommandData);

            if (!int.TryParse(planIndexString, out planIndex))
                throw new CommandAnswerParsingException(CommandData);

            if (!int.TryParse(capacityString, out capacity))
                throw new CommandAnswerParsingException(CommandData);

            if (!int.TryParse(memTypeString, out memType))
                throw new CommandAnswerParsingException(CommandData);

            return new FlashStatInfo(insertIndex, planIndex, capacity, memType);
        }
    }
}
