using System.Threading.Tasks;
using MahApps.Metro.Controls.Dialogs;

namespace AdmConfigurator.MVVM.Dialogs
{
    internal static class ProgressDialogControllerExtensions
    {
        /// <summary>
        /// Закрывает диалог прогресса, если он ещё открыт (повторное закрытие диалога MahApps недопустимо).
        /// </summary>
        public static Task CloseSafeAsync(this ProgressDialogController progressDialogController)
        {
            // A null controller counts as closed, so callers can await this in finally blocks even
            // if the dialog never opened.
            if (progressDialogController == null || !progressDialogController.IsOpen)
            {
                return Task.CompletedTask;
            }
            return progressDialogController.CloseAsync();
        }
    }
}
