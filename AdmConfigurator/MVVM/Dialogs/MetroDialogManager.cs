/*
 * Shows MahApps Metro dialogs and standard file dialogs on one given window on behalf of a view
 * model. Every method builds fresh dialog settings whose show and hide animation follows
 * _isAnimationEnabled. That flag starts from the constructor argument and is then updated by the
 * "AnimationSettingChanged" message, so a change applies from the next dialog shown. Metro dialog
 * methods return the library's tasks unchanged, so callers await the user's answer. File dialogs
 * run modally and return the dialog object on confirmation, or null otherwise. A shown progress
 * dialog can be wrapped in a ProgressReporter through CreateProgressReporter.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Win32;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using NLog;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Peldevio.Localization.Properties;

namespace AdmConfigurator.MVVM.Dialogs
{
    internal class MetroDialogManager : IMetroDialogManager
    {
        #region Fields

        /// <summary>
        /// Host window for every dialog; never null after construction.
        /// </summary>
        private readonly MetroWindow _metroWindow;
        /// <summary>
        /// Used only by CloseActiveMetroDialog, which logs its failures here instead of throwing.
        /// </summary>
        private readonly ILogger _errorLogger = LogManager.GetLogger("ErrorLogger");

        private bool _isAnimationEnabled;
        /// <summary>
        /// Fallback start folder used when a file dialog's requested directory does not exist.
        /// </summary>
        private readonly string _localApplicationDataDirectory;

        #endregion

        #region .ctor

        public MetroDialogManager(MetroWindow metroWindow, bool isAnimationEnabled, 
            string localApplicationDataDirectory)
        {
            if (metroWindow==null)
            {
                throw new ArgumentNullException("metroWindow");
            }
            _metroWindow = metroWindow;
            _isAnimationEnabled = isAnimationEnabled;
            _localApplicationDataDirectory = localApplicationDataDirectory;

            //регистрация обработки сообщений
            Messenger.Default.Register<bool>(this, "AnimationSettingChanged", OnAnimationSettingsChanged);
        }
        #endregion
        #region Implementation of IDialogManager
        /// <summary>
        /// Показывает диалог с сообщением
        /// </summary>
        public Task<MessageDialogResult> ShowMessageDialogAsync(string title, string message, MessageBoxButton messageBoxButton)
        {
            // Caps the message area height at 120 and gives the affirmative button focus, so
            // pressing Enter confirms; the Theme colour scheme is used here, unlike the login
            // dialogs below.
            var dialogSettings = new MetroDialogSettings
            {
                MaximumBodyHeight = 120,
                ColorScheme = MetroDialogColorScheme.Theme,
                AnimateShow = _isAnimationEnabled,
                AnimateHide = _isAnimationEnabled,
                DefaultButtonFocus = MessageDialogResult.Affirmative
            };
            MessageDialogStyle dialogStyle;
            // Maps WPF button sets onto MahApps styles: the affirmative button is always the first
            // one (OK or Yes), and the negative button is No or Cancel. For YesNoCancel, Cancel is
            // the first auxiliary button, so choosing it yields MessageDialogResult.FirstAuxiliary
            // rather than Negative. For example, OKCancel gives an affirmative/negative dialog
            // where Cancel returns Negative.
            switch (messageBoxButton)
            {
                case MessageBoxButton.OK:
                    dialogStyle = MessageDialogStyle.Affirmative;
                    dialogSettings.AffirmativeButtonText = Resources.MetroDialog_Ok_Button_Text;
                    break;
                case MessageBoxButton.YesNo:
                    dialogStyle = MessageDialogStyle.AffirmativeAndNegative;
                    dialogSettings.AffirmativeButtonText = Resources.MetroDialog_Yes_Button_Text;
                    dialogSettings.NegativeButtonText = Resources.MetroDialog_No_Button_Text;
                    break;
                case MessageBoxButton.OKCancel:
                    dialogStyle = MessageDialogStyle.AffirmativeAndNegative;
                    dialogSettings.AffirmativeButtonText = Resources.MetroDialog_Ok_Button_Text;
                    dialogSettings.NegativeButtonText = Resources.MetroDialog_Cancel_Button_Text;
                    break;
                case MessageBoxButton.YesNoCancel:
                    dialogStyle = MessageDialogStyle.AffirmativeAndNegativeAndSingleAuxiliary;
                    dialogSettings.AffirmativeButtonText = Resources.MetroDialog_Yes_Button_Text;
                    dialogSettings.NegativeButtonText = Resources.MetroDialog_No_Button_Text;
                    dialogSettings.FirstAuxiliaryButtonText = Resources.MetroDialog_Cancel_Button_Text;

                    break;
                default:
                    // Any other value has no matching style and is rejected before any dialog
                    // appears.
                    throw new NotSupportedException(string.Format("Неизвестный тип MessageBoxButton: {0}", messageBoxButton));
            }
            return _metroWindow.ShowMessageAsync(title, message, dialogStyle, dialogSettings);
        }
        /// <summary>
        /// Показывает диалог с индикатором выполнения
        /// </summary>
        public Task<ProgressDialogController> ShowProgressDialogAsync(string title, string message, bool isCancellable)
        {
            // The negative button text is what the library shows as the cancel button when
            // isCancellable is true.
            var dialogSettings = new MetroDialogSettings()
            {
                NegativeButtonText = Resources.MetroDialog_Cancel_Button_Text,
                AnimateShow = _isAnimationEnabled,
                AnimateHide = _isAnimationEnabled
            };
            return _metroWindow.ShowProgressAsync(title, message, isCancellable, dialogSettings);
        }

        /// <summary>
        /// Показывает окно авторизации
        /// </summary>
        public Task<LoginDialogData> ShowAuthorizationDialog()
        {
            // Takes the window's own colour scheme. ShouldHideUsername leaves only the password
            // box, and EnablePasswordPreview lets the user reveal what was typed.
            var dialogSettings = new LoginDialogSettings()
            {
                ColorScheme = _metroWindow.MetroDialogOptions.ColorScheme,
                NegativeButtonVisibility = System.Windows.Visibility.Visible,
                PasswordWatermark = Resources.Authorization_PasswordDialog_Prompt,
                AffirmativeButtonText = Resources.MetroDialog_Ok_Button_Text,
                NegativeButtonText = Resources.MetroDialog_Cancel_Button_Text,
                EnablePasswordPreview = true,
                ShouldHideUsername = true,
                DefaultButtonFocus = MessageDialogResult.Affirmative,
                AnimateShow = _isAnimationEnabled,
                AnimateHide = _isAnimationEnabled,
                
            };
            // The resource text gets a trailing colon, so a text "X" becomes "X:".
            string usernameLabel = string.Format("{0}:", Resources.Authorization_PasswordDialog_Text);
            // The label is passed as the dialog message, so it appears above the password box.
            return _metroWindow.ShowLoginAsync(Resources.Authorization_Dialog_Title, usernameLabel, dialogSettings);
        }
        /// <summary>
        /// Показывает окно для ввода текущего пароля
        /// </summary>
        public Task<LoginDialogData> ShowPasswordInputDialog(string header)
        {
            // Same layout as the authorization dialog, but with a caller-supplied title, a
            // different prompt and no explicit default button focus.
            var dialogSettings = new LoginDialogSettings()
            {
                AnimateShow = _isAnimationEnabled,
                AnimateHide = _isAnimationEnabled,
                ColorScheme = _metroWindow.MetroDialogOptions.ColorScheme,
                NegativeButtonVisibility = System.Windows.Visibility.Visible,
                PasswordWatermark = Resources.Settings_Device_General_CurrentPassword_Text,
                AffirmativeButtonText = Resources.MetroDialog_Ok_Button_Text,
                NegativeButtonText = Resources.MetroDialog_Cancel_Button_Text,
                EnablePasswordPreview = true,
                ShouldHideUsername = true
            };
            string usernameLabel = string.Format("{0}:", Resources.Settings_Device_General_CurrentPassword_PromptLabel);
            return _metroWindow.ShowLoginAsync(header, usernameLabel, dialogSettings);
        }

        /// <summary>
        /// Отображает стандартный диалог для выбора файла
        /// </summary>
        public OpenFileDialog ShowOpenFileDialog(string filter, string initialiDirectory)
        {
            // Directory.Exists is false for null, empty or missing paths, so any of these falls
            // back to the application's local data folder.
            if (!Directory.Exists(initialiDirectory))
            {
                initialiDirectory = _localApplicationDataDirectory;
            }
            var fileDialog = new OpenFileDialog
            {
                Multiselect = false,
                CheckFileExists = true,
                CheckPathExists = true,
                Filter = filter,
                InitialDirectory = initialiDirectory
            };

            // Passing the host window as owner makes the dialog modal to it; ShowDialog returns
            // true only when the user confirms a file.
            bool? result = fileDialog.ShowDialog(_metroWindow);
            if (result == true)
            {
                return fileDialog;
            }
            // Null means the user cancelled or closed the dialog; otherwise callers read FileName
            // from the returned object.
            return null;
        }
        /// <summary>
        /// Отображает стандартный диалог для сохранения файла
        /// </summary>
        public SaveFileDialog ShowSaveFileDialog(string filter, string initialiDirectory, string defaultFileName)
        {
            if (!Directory.Exists(initialiDirectory))
            {
                initialiDirectory = _localApplicationDataDirectory;
            }
            // OverwritePrompt asks before replacing an existing file, while CreatePrompt off
            // accepts a new file name without asking.
            var fileDialog = new SaveFileDialog
            {
                CheckPathExists = true,
                CreatePrompt = false,
                OverwritePrompt = true,
                Filter = filter,
                InitialDirectory = initialiDirectory,
                FileName = defaultFileName,
            };

            bool? result = fileDialog.ShowDialog(_metroWindow);
            if (result == true)
            {
                return fileDialog;
            }
            return null;
        }

        public IProgressReporter CreateProgressReporter(ProgressDialogController progressDialogController)
        {
            // The reporter immediately resets the controller's range to 0..1 and its progress to
            // 0.
            return new ProgressReporter(progressDialogController);
        }

        /// <summary>
        /// Закрывает любой открытый диалог
        /// </summary>
        public async Task CloseActiveMetroDialog()
        {
            try
            {
                // Yields null when no Metro dialog is shown, in which case nothing is hidden.
                var currentDialog = await _metroWindow.GetCurrentDialogAsync<BaseMetroDialog>();
                if (currentDialog != null)
                {
                    await _metroWindow.HideMetroDialogAsync(currentDialog);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so callers can await this without handling
                // failures.
                _errorLogger.Error(ex, "Ошибк при закрытии текущего Metro-диалога");
            }
        }
        #endregion
        #region Обработка MvvmLight сообщений
        private void OnAnimationSettingsChanged(bool isAnimationEnabled)
        {
            // Each dialog method reads the flag afresh, so the next dialog from this manager uses
            // the new value.
            _isAnimationEnabled = isAnimationEnabled;
        }
        #endregion
    }
}
