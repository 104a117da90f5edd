namespace AdmConfigurator.Models.SimSettings
{
    /// <summary>
    /// Настройки точки доступа (APN) оператора связи
    /// </summary>
    internal class ApnSettings
    {
        /// <summary>
        /// Оператор связи
        /// </summary>
        public CelullarOperator Operator { get; set; }

        /// <summary>
        /// Имя точки доступа
        /// </summary>
        public string ApnName { get; set; }

        /// <summary>
        /// Логин
        /// </summary>
        public string Login { get; set; }

        /// <summary>
        /// Пароль
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Создает пустые настройки точки доступа
        /// </summary>
        public ApnSettings()
        {
        }

        /// <summary>
        /// Создает настройки точки доступа оператора
        /// </summary>
        public ApnSettings(CelullarOperator celullarOperator, string apnName, string login, string password)
        {
            Operator = celullarOperator;
            ApnName = apnName;
            Login = login;
            Password = password;
        }

        /// <summary>
        /// Настройки равны, если совпадают имя точки доступа, логин и пароль (оператор не учитывается)
        /// </summary>
        public static bool operator ==(ApnSettings left, ApnSettings right)
        {
            // The same reference, including two nulls, is equal.
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
            {
                return false;
            }

            // The operator is ignored, so the same APN, login and password under two operators are
            // equal. The string comparison is ordinal and case-sensitive.
            return left.ApnName == right.ApnName && left.Login == right.Login && left.Password == right.Password;
        }

        public static bool operator !=(ApnSettings left, ApnSettings right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            // An object that is not ApnSettings becomes null and so compares unequal to this
            // instance.
            return this == obj as ApnSettings;
        }

        public override int GetHashCode()
        {
            // Hashes only ApnName, which equality also requires to match, so equal settings always
            // share a hash. A null name hashes as empty.
            return (ApnName ?? string.Empty).GetHashCode();
        }
    }
}
