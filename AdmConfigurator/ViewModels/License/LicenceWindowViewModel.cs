/*
 * Backs the licence agreement window. It renders the agreement text as a flow document with
 * clickable links, records the user's accept or decline answer from a command, and closes the
 * window. It then reports that answer as the window result, which stays false unless the command
 * runs with true.
 */
using System;
using System.Diagnostics;
using System.Windows.Documents;
using System.Windows.Input;
using AdmConfigurator.Models.Application.Service;
using AdmConfigurator.MVVM;
using AdmConfigurator.MVVM.Dialogs;
using Peldevio.UI.Helpers;
using NLog;

namespace AdmConfigurator.ViewModels.License
{
	internal class LicenceWindowViewModel : ViewModelBase, IWindowResultProvider<bool>
	{
		private FlowDocument _licenseDocument;
		private ICommand _setUserAnswerCommand;
		private readonly IDialogService _dialogService;
		private readonly ILogger _errorLogger = LogManager.GetLogger("ErrorLogger");
		private bool _isLicenseAgreementAccepted;


		public FlowDocument LicenseDocument
		{
			get { return _licenseDocument; }
			set
			{
				if (Equals(value, _licenseDocument)) return;
				_licenseDocument = value;
				RaisePropertyChanged("LicenseDocument");
			}
		}


		public ICommand SetUserAnswerCommand
		{
			get { return _setUserAnswerCommand ?? (_setUserAnswerCommand = new RelayCommand(SetUserAnswer, null)); }
		}


		public LicenceWindowViewModel(IDialogService dialogService, IApplicationService applicationService)
		{
			_dialogService = dialogService;
			_isLicenseAgreementAccepted = false;
			LicenseDocument = ConstructLicenseDocument(applicationService.LicenseAgreement.Value);
		}


		public bool GetWindowResult()
		{
			return _isLicenseAgreementAccepted;
		}

		/// <summary>
		/// The parameter must be a boxed bool; the answer is stored before the window closes so
		/// GetWindowResult can read it afterwards.
		/// </summary>
		private void SetUserAnswer(object parameter)
		{
			_isLicenseAgreementAccepted = (bool)parameter;
			_dialogService.CloseActiveWindow();
		}

		private FlowDocument ConstructLicenseDocument(string licenseAgreementText)
		{
			var document = new FlowDocument();
			// OnUrlClick is passed as the handler for the links that this helper highlights.
			document.AddTextWithHighlightedHyperlinks(licenseAgreementText, OnUrlClick);
			return document;
		}

		private void OnUrlClick(string url)
		{
			if (url == null)
				throw new ArgumentNullException("url");

			try
			{
				// Shell execution opens the address with the system's default handler; a failure
				// is logged rather than shown or rethrown.
				Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
			}
			catch (Exception e)
			{
				_errorLogger.Error(e, "Ошибка при открытии ссылки в лицензионном соглашении");
			}
		}
	}
}
