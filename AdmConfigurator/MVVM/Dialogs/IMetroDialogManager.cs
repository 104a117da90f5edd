/*
 * Contract for dialogs shown over one MetroWindow: messages, progress, login and password input,
 * and file pickers. A controller returned by ShowProgressDialogAsync is passed to
 * CreateProgressReporter to get an IProgressReporter, so code that reports progress works through
 * that interface rather than the MahApps controller.
 */
using System.Threading.Tasks;
using System.Windows;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Win32;

namespace AdmConfigurator.MVVM.Dialogs
{
    internal interface IMetroDialogManager
    {
        Task<MessageDialogResult> ShowMessageDialogAsync(string title, string message, MessageBoxButton messageBoxButton = MessageBoxButton.OK);
        Task<ProgressDialogController> ShowProgressDialogAsync(string title, string message, bool isCancellable = false);
        Task<LoginDialogData> ShowAuthorizationDialog();
        Task<LoginDialogData> ShowPasswordInputDialog(string header);
        OpenFileDialog ShowOpenFileDialog(string filter, string initialiDirectory);
        SaveFileDialog ShowSaveFileDialog(string filter, string initialiDirectory, string defaultFileName);
        IProgressReporter CreateProgressReporter(ProgressDialogController progressDialogController);
        System.Threading.Tasks.Task CloseActiveMetroDialog();
    }
}
