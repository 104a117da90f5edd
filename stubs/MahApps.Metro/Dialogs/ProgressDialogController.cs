// Stand-in for MahApps.Metro (NuGet does not serve it here): holds only what the program calls.
using System.Threading.Tasks;

namespace MahApps.Metro.Controls.Dialogs
{
    /// <summary>Updates and closes a progress window; callable from any thread (work goes through the window's Dispatcher).</summary>
    public class ProgressDialogController
    {
        private readonly ProgressDialog _dialog;
        private volatile bool _isOpen = true;

        internal ProgressDialogController(ProgressDialog dialog)
        {
            _dialog = dialog;
            _dialog.Closed += (s, e) => _isOpen = false;
        }

        /// <summary>False once the window has been closed.</summary>
        public bool IsOpen => _isOpen;

        public double Minimum
        {
            get => _dialog.Dispatcher.Invoke(() => _dialog.Bar.Minimum);
            set => _dialog.Dispatcher.Invoke(() => _dialog.Bar.Minimum = value);
        }

        public double Maximum
        {
            get => _dialog.Dispatcher.Invoke(() => _dialog.Bar.Maximum);
            set => _dialog.Dispatcher.Invoke(() => _dialog.Bar.Maximum = value);
        }

        public void SetIndeterminate()
        {
            _dialog.Dispatcher.Invoke(() => _dialog.Bar.IsIndeterminate = true);
        }

        public void SetProgress(double value)
        {
            _dialog.Dispatcher.Invoke(() =>
            {
                _dialog.Bar.IsIndeterminate = false;
                _dialog.Bar.Value = value;
            });
        }

        public void SetMessage(string message)
        {
            _dialog.Dispatcher.Invoke(() => _dialog.Message.Text = message ?? string.Empty);
        }

        public void SetTitle(string title)
        {
            _dialog.Dispatcher.Invoke(() => _dialog.Title = title ?? string.Empty);
        }

        public Task CloseAsync()
        {
            return _dialog.Dispatcher.InvokeAsync(() =>
            {
                if (_isOpen)
                {
                    _dialog.Close();
                }
            }).Task;
        }
    }
}
