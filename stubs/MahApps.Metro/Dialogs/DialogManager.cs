// Stand-in for MahApps.Metro (NuGet does not serve it here): holds only what the program calls.
using System.Linq;
using System.Threading.Tasks;

namespace MahApps.Metro.Controls.Dialogs
{
    /// <summary>Dialogs on a MetroWindow, shown as small plain windows it owns; all work runs on the window's Dispatcher.</summary>
    public static class DialogManager
    {
        /// <summary>Modal message window; the task ends with the button that was clicked.</summary>
        public static Task<MessageDialogResult> ShowMessageAsync(this MetroWindow window, string title, string message,
            MessageDialogStyle style, MetroDialogSettings settings)
        {
            settings = settings ?? window.MetroDialogOptions;
            return window.Dispatcher.InvokeAsync(() =>
            {
                var dialog = new MessageDialog(window, title, message, style, settings);
                dialog.ShowDialog();
                return dialog.Result;
            }).Task;
        }

        /// <summary>Non-modal progress window; the task ends as soon as it is shown. No cancel button: the program never asks for one.</summary>
        public static Task<ProgressDialogController> ShowProgressAsync(this MetroWindow window, string title, string message,
            bool isCancelable, MetroDialogSettings settings)
        {
            return window.Dispatcher.InvokeAsync(() =>
            {
                var dialog = new ProgressDialog(window, title, message);
                var controller = new ProgressDialogController(dialog);
                dialog.Show();
                return controller;
            }).Task;
        }

        /// <summary>Modal password window; the task ends with the password, or null if cancelled.</summary>
        public static Task<LoginDialogData> ShowLoginAsync(this MetroWindow window, string title, string message,
            LoginDialogSettings settings)
        {
            settings = settings ?? new LoginDialogSettings();
            return window.Dispatcher.InvokeAsync(() =>
            {
                var dialog = new LoginDialog(window, title, message, settings);
                dialog.ShowDialog();
                return dialog.Data;
            }).Task;
        }

        /// <summary>The most recently opened dialog window of the given type still owned by the window, or null.</summary>
        public static Task<TDialog> GetCurrentDialogAsync<TDialog>(this MetroWindow window) where TDialog : BaseMetroDialog
        {
            return window.Dispatcher.InvokeAsync(() => window.OwnedWindows.OfType<TDialog>().LastOrDefault()).Task;
        }

        public static Task HideMetroDialogAsync(this MetroWindow window, BaseMetroDialog dialog)
        {
            return window.Dispatcher.InvokeAsync(() => dialog?.Close()).Task;
        }
    }
}
