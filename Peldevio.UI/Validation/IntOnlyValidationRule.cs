using System.Globalization;
using System.Windows.Controls;
using Peldevio.Localization.Properties;

namespace Peldevio.UI.Validation
{
    /// <summary>
    /// Правило валидации целого числа: значение должно быть числом типа int и пройти проверку наследника.
    /// </summary>
    public abstract class IntOnlyValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int intValue;
            // Only strings are parsed, using the current culture rather than cultureInfo. Any
            // other value, a boxed int included, fails as non-numeric.
            if (!int.TryParse(value as string, out intValue))
                return new ValidationResult(false, Resources.Validation_IntOnly_Message);

            // The derived check runs only on a parsed number, and its error message is requested
            // only when the check fails.
            return ValidationInternal(intValue) ? ValidationResult.ValidResult : new ValidationResult(false, GetErrorMessage());
        }

        /// <summary>
        /// Проверка введённого числа.
        /// </summary>
        /// <param name="value">Введённое число.</param>
        protected abstract bool ValidationInternal(int value);

        /// <summary>
        /// Сообщение об ошибке, если число не прошло проверку.
        /// </summary>
        protected abstract string GetErrorMessage();
    }
}
