using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.ADM20V2
{
    /// <summary>
    /// Описывает ответ устройства на запрос буферов Adm20.
    /// </summary>
    class Adm20InfoV2Answer
    {
        /// <summary>
        /// Признак того, пуст ли буфер карты.
        /// </summary>
        public Adm20InfoEmptinessMask EmptinessMask { get; private set; }

        /// <summary>
        /// Id карты в очереди. 
        /// </summary>
        public uint CardUId { get; private set; }

        /// <summary>
        /// Id радиометки в очереди. 
        /// </summary>
        public uint TagId { get; private set; }
        /// <summary>
        /// sn радиометки в очереди. 
        /// </summary>
        public uint TagSn { get; private set; }
        /// <summary>
        /// Rssi радиометки в очереди. 
        /// </summary>
        public uint TagRssi { get; private set; }

        /// <summary>
        /// Adc радиометки в очереди. 
        /// </summary>
        public uint TagAdc { get; private set; }

        /// <summary>
        /// Период радиометки в очереди. 
        /// </summary>
        public uint TagPeriod { get; private set; }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="emptinessMask">Признак того, что буфер карт пуст.</param>
        /// <param name="cardUId">Id карты.</param>
        /// <param name="tagId">Id радиометки.</param>
        /// <param name="tagSn">Sn радиометки.</param>
        /// <param name="tagRssi">Rssi радиометки.</param>
        /// <param name="tagAdc">Adc радиометки.</param>
        /// <param name="tagPeriod">Период радиометки.</param>
        public Adm20InfoV2Answer(Adm20InfoEmptinessMask emptinessMask, uint cardUId, uint tagId,
            uint tagSn, uint tagRssi, uint tagAdc, uint tagPeriod)
        {
            // Values are stored exactly as parsed. No range or consistency checks are made here.
            EmptinessMask = emptinessMask;
            CardUId = cardUId;
            TagId = tagId;
            TagSn = tagSn;
            TagRssi = tagRssi;
            TagAdc = tagAdc;
            TagPeriod = tagPeriod;
        }
    }

    /// <summary>
    /// Отправляет команду запроса данных буферов.
    /// </summary>
    class Adm20InfoV2Command : TextCommand<Adm20InfoV2Answer>
    {
        /// <summary>
        /// Регулярное выражение ответа контроллера на команду запроса данных буферов.
        /// </summary>
        readonly Regex _answerParsingRegex = 
            new Regex(@"ADM20INFO: (?<emptinessMask>\d); (?<cardUId>\d+?); (?<tagId>\d+?),(?<tagSn>\d+?),(?<tagRssi>\d+?),(?<tagAdc>\d+?),(?<tagPeriod>\d+)");

        /// <summary>
        /// The answer must look like "ADM20INFO: mask; card; id,sn,rssi,adc,period", with exactly
        /// one space after each colon and semicolon and a single-digit mask. Any other layout
        /// throws CommandAnswerParsingException.
        /// </summary>
        protected override Adm20InfoV2Answer ProcessAnswerInternal(string answer)
        {
            // Match searches the whole answer, so text before or after the ADM20INFO line is
            // ignored. Only the first occurrence is used.
            Match adm20InfoMatch = _answerParsingRegex.Match(answer);

            if(!adm20InfoMatch.Success)
            {
                throw new CommandAnswerParsingException(CommandData);
            }
            string emptinessMaskToken = adm20InfoMatch.Groups["emptinessMask"].Value;
            string cardUidToken = adm20InfoMatch.Groups["cardUId"].Value;
            string tagIdToken = adm20InfoMatch.Groups["tagId"].Value;
            string tagSnToken = adm20InfoMatch.Groups["tagSn"].Value;
            string tagRssiToken = adm20InfoMatch.Groups["tagRssi"].Value;
            string tagAdcToken = adm20InfoMatch.Groups["tagAdc"].Value;
            string tagPeriodToken = adm20InfoMatch.Groups["tagPeriod"].Value;

            // These defaults are only returned if some token turns out empty.
            Adm20InfoEmptinessMask emptinessMaskValue = Adm20InfoEmptinessMask.None;
            uint cardUIdValue = 0;
            uint tagIdValue = 0;
            uint tagSnValue = 0;
            uint tagRssiValue = 0;
            uint tagAdcValue = 0;
            uint tagPeriodValue = 0;

            if (!string.IsNullOrEmpty(emptinessMaskToken) &&
                !string.IsNullOrEmpty(cardUidToken) &&
                !string.IsNullOrEmpty(tagIdToken) &&
                !string.IsNullOrEmpty(tagSnToken) &&
                !string.IsNullOrEmpty(tagRssiToken) &&
                !string.IsNullOrEmpty(tagAdcToken) &&
                !string.IsNullOrEmpty(tagPeriodToken))
            {
                // The mask is a single digit, 0 to 9. It is cast to the flags enum without
                // checking that it names defined flags.
                emptinessMaskValue = (Adm20InfoEmptinessMask)(uint.Parse(emptinessMaskToken));
                // The \d+ groups have no length limit, so a number above 4294967295 makes
                // uint.Parse throw OverflowException rather than CommandAnswerParsingException.
                cardUIdValue = uint.Parse(cardUidToken);
                tagIdValue = uint.Parse(tagIdToken);
                tagSnValue = uint.Parse(tagSnToken);
                tagRssiValue = uint.Parse(tagRssiToken);
                tagAdcValue = uint.Parse(tagAdcToken);
                tagPeriodValue = uint.Parse(tagPeriodToken);
            }
            return new Adm20InfoV2Answer(emptinessMaskValue, cardUIdValue, tagIdValue, tagSnValue, tagRssiValue, tagAdcValue, tagPeriodValue);
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        public Adm20InfoV2Command()
        {
            // This is only the bare command text. The processor's text serializer turns it into
            // bytes for the configured protocol.
            CommandData = "ADM20INFO";
        }
    }
}
