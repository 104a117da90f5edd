using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;
using System.Collections.Generic;
using System.Globalization;

namespace AdmConfigurator.Models.Device.Commands.CanBus
{
    /// <summary>
    /// Команда считывания всех CAN-записей: CANREADALL
    /// </summary>
    internal class CanReadAllCommand : TextCommand<List<CanTag>>, IMultiPartAnswerableCommand
    {
        #region Поля
        /// <summary>
        /// Очищающая маска номера CAN-тега
        /// </summary>
        private const int CanTagIndexMask = 0x3f;
        /// <summary>
        /// Количество CAN-тегов в ответе
        /// </summary>
        private readonly uint _maxTagCount;
        /// <summary>
        /// Список CAN-тэгов(результат выполнения команды)
        /// </summary>
        private readonly List<CanTag> _canTagList;

        #endregion

        #region Свойства
        /// <summary>
        /// Флаг того, что ответ полностью получен (в случае получения нескольких пакетов)
        /// </summary>
        public bool IsAnswerCompleted { get; private set; }
        /// <summary>
        /// Таймаут ожидания получения ответа на команду
        /// </summary>
        public override CommandAnswerWaitTimeout AnswerWaitTimeout
        {
            get { return CommandAnswerWaitTimeout.Long; }
        }
        #endregion

        #region public-методы
        /// <summary>
        /// Конструктор команды
        /// </summary>
        /// <param name="maxTagCount">Максимальное количество тегов</param>
        public CanReadAllCommand(uint maxTagCount)
        {
            CommandData = "CANREADALL";
            IsAnswerCompleted = false;
            _maxTagCount = maxTagCount;
            // A count above int.MaxValue becomes negative in the cast, and the List constructor
            // then throws.
            _canTagList = new List<CanTag>((int)_maxTagCount);
        }
        #endregion

        #region приватные методы
        /// <summary>
        /// Обработка полученных данных с устройства
        /// </summary>
        /// <param name="answer">Полученные данные с устройства</param>
        /// <returns>Список полученных CAN-тегов</returns>
        protected override List<CanTag> ProcessAnswerInternal(string answer)
        {
            // Each call handles one part of a multi-part reply holding one tag. Blank parts add
            // nothing and leave completion unchanged.
            if (!string.IsNullOrWhiteSpace(answer))
            {
                CanTag canTag = ParseCanTagData(answer);
                _canTagList.Add(canTag);
                // Every nonblank part adds exactly one tag. Completion means the count has reached
                // _maxTagCount.
                IsAnswerCompleted = _canTagList.Count == _maxTagCount;
            }
            // The same accumulating list is returned on every call, not only the tag from this
            // part.
            return _canTagList;
        }
        
        /// <summary>
        /// Парсинг полученной строки в объект CAN-тега
        /// </summary>
        /// <param name="canTagData">CAN тег(строка)</param>
        /// <returns>Объект CAN-тега</returns>
        private CanTag ParseCanTagData(string canTagData)
        {
            const char commadSplitter = ',';
            const int canTagIndex = 1;
            const int canTagId = 2;
            const int canTagValue = 3;
            const int canTagMask = 4;
            const NumberStyles valueStringFormat = NumberStyles.AllowHexSpecifier;
            const int valueStringSingleCharLength = 1;
            CanTag canTag = new CanTag();
            // This removes every occurrence of the sent keyword, so field 0 is whatever precedes
            // the first comma and the index is field 1.
            canTagData = canTagData.Replace(CommandData,string.Empty);
            canTagData = canTagData.TrimStart();
            // A reply with fewer than five fields throws IndexOutOfRangeException. Index, id and
            // mask are parsed as decimal.
            string[] canTagValues = canTagData.Split(commadSplitter);            
            // Считанный из устройства Index фильтруется по правилу:
            // два старших бита всегда 0 (в ранних версиях ADM что-то писали в эти биты)
            uint index = uint.Parse(canTagValues[canTagIndex].Trim());
            // The mask keeps the low six bits, giving 0-63. For example, 197 (0xC5) becomes 5.
            canTag.Index = index & CanTagIndexMask;
            canTag.Id = uint.Parse(canTagValues[canTagId].Trim());
            string stringValue = canTagValues[canTagValue].Trim();
            // A one-character value is taken as 0 without parsing. Longer values are hex without a
            // prefix, so "1A" gives 26.
            canTag.Value = stringValue.Length == valueStringSingleCharLength ? 0 : ulong.Parse(stringValue, valueStringFormat);
            canTag.Mask = uint.Parse(canTagValues[canTagMask].Trim());
            return canTag;
        }
        #endregion
    }
}
