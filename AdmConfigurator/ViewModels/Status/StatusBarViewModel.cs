/*
 * Composes the status bar from four child view models, all built once in the constructor from the
 * injected services, and exposes a command that opens the company website in the default browser.
 * Each child receives only the services it needs. The two children that read device features each
 * get the result of their own GetFeatureMap call. The setters raise PropertyChanged so that
 * bindings pick up a replaced child.
 */
using System.Diagnostics;
using System.Windows.Input;
using AdmConfigurator.Models.Application.Service;
using AdmConfigurator.Models.Authorization.Service;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Update.Firmware;
using AdmConfigurator.MVVM;
using AdmConfigurator.MVVM.Dialogs;
using Peldevio.Localization.Properties;
using NLog;

namespace AdmConfigurator.ViewModels.Status
{
	internal class StatusBarViewModel : ViewModelBase
	{
		private StatusDeviceFirmwareViewModel _statusDeviceFirmwareViewModel;
		private StatusFieldsViewModel _statusFieldsViewModel;
		private StatusButtonPanelViewModel _statusButtonPanelViewModel;
		private StatusIconsBarViewModel _statusIconsBarViewModel;
		private ICommand _navigateToCompanyWebsiteCommand;
		/// <summary>
		/// Errors are written to the logger named "ErrorLogger", which
		/// StatusDeviceFirmwareViewModel also looks up by the same name.
		/// </summary>
		private readonly Logger _errorLogger = LogManager.GetLogger("ErrorLogger");

		public StatusDeviceFirmwareViewModel StatusDeviceFirmwareViewModel
		{
			get { return _statusDeviceFirmwareViewModel; }
			set
			{
				// Assigning the same instance again raises no notification, so bindings are not
				// refreshed for nothing.
				if (Equals(value, _statusDeviceFirmwareViewModel))
				{
					return;
				}
				_statusDeviceFirmwareViewModel = value;
				RaisePropertyChanged(nameof(StatusDeviceFirmwareViewModel));
			}
		}

		public StatusFieldsViewModel StatusFieldsViewModel
		{
			get { return _statusFieldsViewModel; }
			set
			{
				// Unlike the sibling properties, this setter raises PropertyChanged even when the
				// assigned value is unchanged.
				_statusFieldsViewModel = value;
				RaisePropertyChanged(nameof(StatusFieldsViewModel));
			}
		}

		public StatusButtonPanelViewModel StatusButtonPanelViewModel
		{
			get { return _statusButtonPanelViewModel; }
			set
			{
				if (Equals(value, _statusButtonPanelViewModel))
				{
					return;
				}
				_statusButtonPanelViewModel = value;
				RaisePropertyChanged(nameof(StatusButtonPanelViewModel));
			}
		}

		public StatusIconsBarViewModel StatusIconsBarViewModel
		{
			get { return _statusIconsBarViewModel; }
			set
			{
				if (Equals(value, _statusIconsBarViewModel))
				{
					return;
				}
				_statusIconsBarViewModel = value;
				RaisePropertyChanged(nameof(StatusIconsBarViewModel));
			}
		}

		public ICommand NavigateToCompanyWebsiteCommand
		{
			// The command is created on first access and then cached, so every binding gets the
			// same instance.
			get { return _navigateToCompanyWebsiteCommand ?? (_navigateToCompanyWebsiteCommand = new RelayCommand(delegate { NavigateToCompanyWebsite(); })); }
		}

		public StatusBarViewModel(IDeviceService deviceService, IDialogService dialogService, IMetroDialogManager metroDialogManager,
			IAuthorizationService authorizationService, IFirmwareUpdater firmwareUpdater, IConfigurationService configurationService, UIUpdateTimer uiUpdateTimer,
			IApplicationService applicationService)
		{
			StatusFieldsViewModel = new StatusFieldsViewModel(deviceService.GetFeatureMap());

			StatusDeviceFirmwareViewModel = new StatusDeviceFirmwareViewModel(firmwareUpdater, dialogService, metroDialogManager);

			StatusButtonPanelViewModel = new StatusButtonPanelViewModel(deviceService, dialogService, metroDialogManager, authorizationService, configurationService,
				uiUpdateTimer, applicationService);

			StatusIconsBarViewModel = new StatusIconsBarViewModel(deviceService.GetFeatureMap());
		}

		private void NavigateToCompanyWebsite()
		{
			try
			{
				// Shell execution hands the http URL to the system's default browser; the address
				// itself comes from the localized resources.
				Process.Start(new ProcessStartInfo(string.Format("http://{0}", Resources.Company_WebSite_Address)) { UseShellExecute = true });
			}
			catch (System.Exception e)
			{
				// Any failure to launch is logged and swallowed, so a click never lets an
				// exception escape from the command.
				_errorLogger.Error(e);
			}
		}
	}
}
