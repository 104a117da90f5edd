/*
 * Checks a CAN tag index typed into a WPF binding. The base rule runs first, and then the parsed
 * number must not exceed 15. Every failure, including the base rule's own, reports the same
 * localized message.
 */
using System.Globalization;
using System.Windows.Controls;
using Peldevio.UI.Validation;

namespace AdmConfigurator.Views.Sensors.CanBus
{
    internal class CanTagIndexValidationRule : UIntOnlyValidationRule
    {
        private static readonly string ErrorStirng = Peldevio.Localization.Properties.Resources.Sensor_CanBus_TagIndexValidation_Message;

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var result = base.Validate(value, cultureInfo);

            if (result.IsValid)
            {
                // For example, 15 passes and 16 is rejected.
                if (uint.Parse(value as string) > 15) return new ValidationResult(false, ErrorStirng);
            }
            else return new ValidationResult(false, ErrorStirng);

            return result;
        }
    }
}
