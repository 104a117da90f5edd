using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.AuthorizationSettings
{
    /// <summary>
    /// Телефон доступа в ячейке устройства
    /// </summary>
    [ProtoContract(SkipConstructor = true)]
    internal class AuthorizationPhoneNumberSettings : IAuthorizationPhoneNumberSettings
    {
        /// <summary>
        /// Индекс ячейки
        /// </summary>
        public int CellIndex { get; set; }

        /// <summary>
        /// Номер телефона
        /// </summary>
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Создает пустую ячейку телефона доступа
        /// </summary>
        /// <param name="cellIndex">Индекс ячейки</param>
        public AuthorizationPhoneNumberSettings(int cellIndex)
        {
            // PhoneNumber stays null here. With SkipConstructor, protobuf-net bypasses this
            // constructor on load and takes both values from the stream.
            CellIndex = cellIndex;
        }

        /// <summary>
        /// Ячейки равны, если совпадают индекс и номер (используется при сравнении конфигураций)
        /// </summary>
        public override bool Equals(object obj)
        {
            // Any IAuthorizationPhoneNumberSettings implementation can compare equal. Null or
            // another type gives false.
            var other = obj as IAuthorizationPhoneNumberSettings;
            return other != null && CellIndex == other.CellIndex && PhoneNumber == other.PhoneNumber;
        }

        /// <summary>
        /// Only CellIndex is hashed, so equal cells always share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            return CellIndex;
        }
    }
}
