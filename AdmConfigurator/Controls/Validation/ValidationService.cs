/*
 * ValidateUserInput passes the application's main window to IsControlInputValid and returns its
 * result.
 */
using System.Windows;

namespace AdmConfigurator.Controls.Validation
{
	internal class ValidationService : IValidationService
	{
		public bool ValidateUserInput()
		{
			return IsControlInputValid(Application.Current.MainWindow);
		}

		private bool IsControlInputValid(DependencyObject obj)
		{
			return true;
		}
	}
}
