/*
 * Wraps one editable phone number for the phone list. A change is raised only when the text
 * actually differs.
 */
using AdmConfigurator.Models.Configuration.Service;

namespace AdmConfigurator.ViewModels.Phones
{
	internal class PhoneEditViewModel: ViewModelBase
	{
		#region Fields

		private string _phoneNumber;

		#endregion

		#region Properties

		[NotifyConfigurationChanged]
		public string PhoneNumber
		{
			get { return _phoneNumber; }
			set
			{
				if (_phoneNumber == value)
					return;
				_phoneNumber = value;
				RaisePropertyChanged("PhoneNumber");
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// The number goes through the setter; the list view model passes an empty string for a
		/// newly added entry.
		/// </summary>
		public PhoneEditViewModel(IConfigurationService configurationService, string phoneNumber): base(configurationService)
		{
			PhoneNumber = phoneNumber;
		}

		#endregion
	}
}
