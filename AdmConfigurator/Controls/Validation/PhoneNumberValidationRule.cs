/*
 * Checks phone number text entered through a WPF binding. A value passes only if it is a string
 * made of digits and plus signs.
 */
using System.Globalization;
using System.Windows.Controls;
using Peldevio.Localization.Properties;

namespace AdmConfigurator.Controls.Validation
{
	/// <summary>
	/// Правило валидации для номера телефона.
	/// </summary>
	internal class PhoneNumberValidationRule : ValidationRule
	{
		/// <summary>
		/// Текст ошибки.
		/// </summary>
		private static readonly string ErrorText = Resources.Validation_PhoneNumber_Message;

		public override ValidationResult Validate(object value, CultureInfo cultureInfo)
		{
			var stringValue = value as string;

			if (stringValue == null)
			{
				return new ValidationResult(false, ErrorText);
			}

			// A plus sign is accepted anywhere and any number of times, so "+7+1" passes and "7 1"
			// fails on the space. An empty string passes because the loop never runs.
			foreach (var @char in stringValue)
			{
				if (@char < '0' || @char > '9')
				{
					if (@char != '+')
					{
						return new ValidationResult(false, ErrorText);
					}
				}
			}

			return new ValidationResult(true, null);
		}
	}
}
