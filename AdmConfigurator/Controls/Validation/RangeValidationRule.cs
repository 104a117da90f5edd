/*
 * Validates that an integer lies in a range, on top of IntOnlyValidationRule. RangeWrapper holds
 * the bounds as dependency properties, so they can be bound. The error text reads the same bounds
 * the check uses.
 */
using System;
using System.Windows;
using Peldevio.Localization.Properties;
using Peldevio.UI.Validation;

namespace AdmConfigurator.Controls.Validation
{
	/// <summary>
	/// Правило валидации для интервала.
	/// </summary>
	internal class RangeValidationRule : IntOnlyValidationRule
	{
		/// <summary>
		/// Обертка со значениемя интервала.
		/// </summary>
		public RangeWrapper RangeWrapper { get; set; }

		protected override bool ValidationInternal(int value)
		{
			// Both ends are inclusive: with MinValue 1 and MaxValue 10, the values 1 and 10 pass
			// while 0 and 11 fail. With both bounds left at their default of 0, only 0 passes.
			return value >= RangeWrapper.MinValue && value <= RangeWrapper.MaxValue;
		}

		protected override string GetErrorMessage()
		{
			// With bounds 1 and 10, the localized prefix is followed by "1..10".
			return String.Format("{0} {1}..{2}", Resources.Validation_RangeRule_Message, RangeWrapper.MinValue, RangeWrapper.MaxValue);
		}
	}

	/// <summary>
	/// Обертка со значениями интервала.
	/// </summary>
	internal class RangeWrapper : DependencyObject
	{
		/// <summary>
		/// Минимальное значение интервала.
		/// </summary>
		public static readonly DependencyProperty MinValueProperty =
			DependencyProperty.Register("MinValue", typeof(int), typeof(RangeWrapper),
				new FrameworkPropertyMetadata(0));

		/// <summary>
		/// Максимальное значение интервала.
		/// </summary>
		public static readonly DependencyProperty MaxValueProperty =
			DependencyProperty.Register("MaxValue", typeof(int), typeof(RangeWrapper),
				new FrameworkPropertyMetadata(0));

		public int MinValue
		{
			get { return (int)GetValue(MinValueProperty); }
			set { SetValue(MinValueProperty, value); }
		}

		public int MaxValue
		{
			get { return (int)GetValue(MaxValueProperty); }
			set { SetValue(MaxValueProperty, value); }
		}
	}
}
