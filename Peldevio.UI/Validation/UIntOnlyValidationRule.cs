/*
 * Accepts only strings that uint.TryParse reads. Non-strings become null and fail, as do negative
 * values and values above 4294967295.
 */
using System.Globalization;
using System.Windows.Controls;
using Peldevio.Localization.Properties;

namespace Peldevio.UI.Validation
{
    /// <summary>
    /// Правило валидации беззнакового целого числа (uint).
    /// </summary>
    public class UIntOnlyValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            uint uintValue;
            return uint.TryParse(value as string, out uintValue)
                ? ValidationResult.ValidResult
                : new ValidationResult(false, Resources.Validation_UIntOnlyMessage);
        }
    }
}
