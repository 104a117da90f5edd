/*
 * Holds one card reader mode together with its display text as a bindable item, and its setters
 * raise a change notification only when the new value differs from the stored one.
 */
using AdmConfigurator.Models.Device;

namespace AdmConfigurator.ViewModels.Sensors.Adm20
{
	internal class Adm20CardDetectionModeViewModel : ViewModelBase
	{
		#region Поля модели

		private Adm20ReaderMode _mode;
		private string _description;

		#endregion

		#region Свойства модели

		public Adm20ReaderMode Mode
		{
			get { return _mode; }
			set
			{
				if (value == _mode)
					return;
				_mode = value;
				RaisePropertyChanged(() => Mode);
			}
		}

		public string Description
		{
			get { return _description; }
			set
			{
				if (value == _description)
					return;
				_description = value;
				RaisePropertyChanged(() => Description);
			}
		}

		#endregion

		#region Конструктор

		/// <summary>
		/// Assigns the fields directly instead of going through the setters, so building an item
		/// raises no property-change notifications.
		/// </summary>
		public Adm20CardDetectionModeViewModel(Adm20ReaderMode mode, string description)
		{
			_mode = mode;
			_description = description;
		}

		#endregion
	}
}
