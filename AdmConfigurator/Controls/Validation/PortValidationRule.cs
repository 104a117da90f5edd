/*
 * Validates port indexes on top of IntOnlyValidationRule by overriding its integer check and its
 * error text. PortMaxCountWrapper carries the port count as a dependency property, so it can be
 * set by binding. PortType picks the wording of the error message.
 */
using System;
using System.Windows;
using AdmConfigurator.ViewModels.Sensors;
using Peldevio.Localization.Properties;
using Peldevio.UI.Validation;

namespace AdmConfigurator.Controls.Validation
{
	/// <summary>
	/// Правило валидации для портов.
	/// </summary>
	internal class PortValidationRule : IntOnlyValidationRule
	{
		/// <summary>
		/// Обертка с максимальным количеством портов.
		/// </summary>
		public PortMaxCountWrapper PortMaxCountWrapper { get; set; }

		/// <summary>
		/// Тип порта.
		/// </summary>
		public PortType PortType { get; set; }

		protected override bool ValidationInternal(int value)
		{
			// Indexes count from zero, so with PortMaxCount 4 the value 3 passes and 4 fails.
			return value < PortMaxCountWrapper.PortMaxCount;
		}

		protected override string GetErrorMessage()
		{
			string portType;
			string errorMessage;

			switch (PortType)
			{
				case PortType.Input:
				{
					errorMessage = Resources.Validation_Port_InputMessagePart_0;
					portType = Resources.Validation_Port_InputMessagePart_1;
					break;
				}
				case PortType.Output:
				{
					errorMessage = Resources.Validation_Port_OutputMessagePart_0;
					portType = Resources.Validation_Port_OutputMessagePart_1;
					break;
				}
				default:
				{
					// Any PortType besides Input and Output has no message parts and ends up here.
					throw new ArgumentOutOfRangeException(
						string.Format("Для типа порта {0} не задано сообщение об ошибке ввода при валидации.", PortType));
				}
			}

			// With PortMaxCount 8 this is 7, and the message ends in "0..7". With a count of 1 it
			// is 0, which selects the zero-index wording.
			var maxPortsIndex = PortMaxCountWrapper.PortMaxCount - 1;

			// Only the zero-index branch uses errorMessage, and only the range branch uses
			// portType.
			return maxPortsIndex == 0
				? string.Format("{0} {1} {2} 0.",
					Resources.Validation_Port_ZeroIndexMessagePart_0, errorMessage, Resources.Validation_Port_ZeroIndexMessagePart_1)
				: string.Format("{0} {1} {2} 0..{3}.", Resources.Validation_Port_ErrorMessagePart_0,
					portType, Resources.Validation_Port_ErrorMessagePart_1, maxPortsIndex);
		}
	}

	/// <summary>
	/// Обертка с максимальным количеством портов.
	/// </summary>
	internal class PortMaxCountWrapper : DependencyObject
	{
		/// <summary>
		/// Максимальное количество портов.
		/// </summary>
		public static readonly DependencyProperty PortMaxCountProperty =
			DependencyProperty.Register("PortMaxCount", typeof(int), typeof(PortMaxCountWrapper),
				new FrameworkPropertyMetadata(0));

		/// <summary>
		/// This CLR accessor reads and writes PortMaxCountProperty, whose default is 0 until a
		/// value is set.
		/// </summary>
		public int PortMaxCount
		{
			get { return (int)GetValue(PortMaxCountProperty); }
			set { SetValue(PortMaxCountProperty, value); }
		}
	}
}
