/*
 * Drives the warning panel shown after connecting to a device, with one flag for a required
 * authorization and one for a failed configuration load. Flags change through
 * ShowPostConnectionWarning messages, which this class also sends to itself to clear them, and
 * both are reset when the device disconnects. The authorization path takes the PasswordBox from
 * the command parameter on first use and runs the authorization service behind a progress dialog.
 * On success it clears the warning and may request a configuration read. The password box is
 * refocused after each attempt or dismissal.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AdmConfigurator.Models.Authorization.Service;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Core;
using AdmConfigurator.MVVM;
using GalaSoft.MvvmLight.Messaging;
using AdmConfigurator.MVVM.Dialogs;
using MahApps.Metro.Controls.Dialogs;
using Peldevio.Localization;
using Peldevio.Localization.Properties;

namespace AdmConfigurator.ViewModels.PostConnectionWarning
{
	internal class PostConnectionWarningViewModel : ViewModelBase
	{
		private bool _needShowAuthorizationWarning;
		private bool _needShowConfigurationLoadWarning;
		private bool _isPasswordBoxFocused;
		private ICommand _continueWorkCommand;
		private ICommand _tryAuthorizeCommand;
		private readonly IAuthorizationService _authorizationService;
		private readonly IConfigurationService _configurationService;
		private readonly IMetroDialogManager _metroDialogManager;
		/// <summary>
		/// Captured from a command parameter rather than bound, because PasswordBox.Password is not
		/// a bindable dependency property; it stays null until a command receives a PasswordBox.
		/// </summary>
		private PasswordBox _passwordContainer;


		public bool NeedShowAuthorizationWarning
		{
			get { return _needShowAuthorizationWarning; }
			set
			{
				if (value == _needShowAuthorizationWarning)
					return;

				_needShowAuthorizationWarning = value;
				RaisePropertyChanged("NeedShowAuthorizationWarning");
			}
		}

		public bool NeedShowConfigurationLoadWarning
		{
			get { return _needShowConfigurationLoadWarning; }
			set
			{
				if (value == _needShowConfigurationLoadWarning)
					return;

				_needShowConfigurationLoadWarning = value;
				RaisePropertyChanged("NeedShowConfigurationLoadWarning");
			}
		}

		public bool IsPasswordBoxFocused
		{
			get { return _isPasswordBoxFocused; }
			// There is no equality check here, so every assignment of true raises a notification;
			// this is what lets FocusPasswordBox refocus the box repeatedly.
			set
			{
				_isPasswordBoxFocused = value;
				RaisePropertyChanged("IsPasswordBoxFocused");
			}
		}


		public ICommand ContinueWorkCommand
		{
			get { return _continueWorkCommand ?? (_continueWorkCommand = new RelayCommand(ContinueWork, null)); }
		}

		public ICommand TryAuthorizeCommand
		{
			get { return _tryAuthorizeCommand ?? (_tryAuthorizeCommand = new RelayCommand(TryAuthorize, null)); }
		}


		public PostConnectionWarningViewModel(IDeviceService deviceService, IAuthorizationService authorizationService, 
			IConfigurationService configurationService, IMetroDialogManager metroDialogManager)
		{
			_authorizationService = authorizationService;
			_configurationService = configurationService;
			_metroDialogManager = metroDialogManager;

			NeedShowAuthorizationWarning = false;
			NeedShowConfigurationLoadWarning = false;
			IsPasswordBoxFocused = true;

			deviceService.DeviceDisconnected += OnDeviceDisconnected;
			Messenger.Default.Register<PostConnectionWarningType>(this, MessageTriggers.ShowPostConnectionWarning, OnShowPostConnectionWarning);
		}


		private void OnDeviceDisconnected(object sender, EventArgs eventArgs)
		{
			NeedShowConfigurationLoadWarning = false;
			NeedShowAuthorizationWarning = false;
			if (_passwordContainer != null)
				_passwordContainer.Clear();
		}

		private void OnShowPostConnectionWarning(PostConnectionWarningType postConnectionWarningType)
		{
			switch (postConnectionWarningType)
			{
				// None clears both flags, whereas each warning type only sets its own flag and
				// leaves the other as it was.
				case PostConnectionWarningType.None:
					NeedShowAuthorizationWarning = false;
					NeedShowConfigurationLoadWarning = false;
					break;
				case PostConnectionWarningType.AuthorizationWarning:
					NeedShowAuthorizationWarning = true;
					break;
				case PostConnectionWarningType.ConfigurationLoadingFailedWarning:
					NeedShowConfigurationLoadWarning = true;
					break;
				default: throw new ArgumentOutOfRangeException("postConnectionWarningType", postConnectionWarningType, null);
			}
		}

		private void ContinueWork(object passwordContainer)
		{
			// When the authorization warning is shown, the service is notified with false, true
			// before the warning is dismissed. If no PasswordBox can be captured, the method
			// returns and the warning stays up.
			if (NeedShowAuthorizationWarning)
			{
				_authorizationService.NotifyAuthorizationStatusChanged(false, true);

				if (_passwordContainer == null && !InitializePasswordContainer(passwordContainer))
					return;
			}

			// Sending None goes through the messenger, so this instance's own handler clears both
			// flags, as does any other recipient of the token.
			Messenger.Default.Send(PostConnectionWarningType.None, MessageTriggers.ShowPostConnectionWarning);
			FocusPasswordBox();
		}

		private async void TryAuthorize(object passwordContainer)
		{
			if (_passwordContainer == null && !InitializePasswordContainer(passwordContainer))
				return;

			// The false argument makes the progress dialog non-cancelable, so the user waits for
			// AuthorizeAsync to finish.
			ProgressDialogController progressDialog = await _metroDialogManager.ShowProgressDialogAsync(
				Resources.Authorization_Dialog_Title, Resources.Authorization_ProcessingAuthorization_Message, false);
			progressDialog.SetIndeterminate();

			var password = _passwordContainer.Password;
			if (password == null)
				throw new NullReferenceException("От пользователя получен неинициализированный пароль.");

			// UpdateVibilityAfterSuccessfullAuthorization is handed to the service as a callback,
			// and it acts only when passed true.
			bool isAuthorized = await _authorizationService.AuthorizeAsync(password, UpdateVibilityAfterSuccessfullAuthorization);
			await progressDialog.CloseSafeAsync();

			if (isAuthorized)
			{
				// A configuration read is requested only when no configuration is loaded; an
				// existing one is kept.
				if (_configurationService.CurrentConfiguration == null)
					Messenger.Default.Send<object>(null, MessageTriggers.ReadConfigurationAfterSuccessfullAuthorization);
			}
			else
			{
				await _metroDialogManager.ShowMessageDialogAsync(Resources.Authorization_Dialog_Title, Resources.Authorization_IncorrectPassword_Message, MessageBoxButton.OK);
			}

			FocusPasswordBox();
		}


		private bool InitializePasswordContainer(object passwordContainer)
		{
			// Any parameter that is not a PasswordBox, including null, returns false and leaves
			// the field unset, so a later command can try again.
			var container = passwordContainer as PasswordBox;
			if (container == null)
				return false;

			_passwordContainer = container;
			return true;
		}

		private void UpdateVibilityAfterSuccessfullAuthorization(bool isAuthorized)
		{
			if (!isAuthorized)
				return;

			Messenger.Default.Send(PostConnectionWarningType.None, MessageTriggers.ShowPostConnectionWarning);
			_authorizationService.NotifyAuthorizationStatusChanged(true, true);   // Важно такая последовательность - чтоб не было конфликта свойств
		}

		private void FocusPasswordBox()
		{
			// Чтобы фокус на поле ввода пароля устанавливался каждый раз, неважно, вводили ли правильный пароль или нет
			// Если при этом этой строчки не будет, то при 2+ ошибке при вводе пароля курсор не будет устанавливаться в нужное место
			IsPasswordBoxFocused = true;
		}
	}
}
