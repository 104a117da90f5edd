/*
 * Adapts a MahApps ProgressDialogController to IProgressReporter, forwarding title, message, range
 * and progress calls straight to the controller, which is required and fixed at construction.
 */
using System;
using MahApps.Metro.Controls.Dialogs;

namespace AdmConfigurator.MVVM.Dialogs
{
    internal class ProgressReporter : IProgressReporter
    {
        #region Fields

        private readonly ProgressDialogController _progressDialogController;

        #endregion
        #region Implementation of IProgressReporter

        public double Minimum
        {
            get { return _progressDialogController.Minimum; }
            set { _progressDialogController.Minimum = value; }
        }

        public double Maximum
        {
            get { return _progressDialogController.Maximum; }
            set { _progressDialogController.Maximum = value; }
        }

        #endregion
        #region .ctor

        public ProgressReporter(ProgressDialogController progressDialogController)
        {
            if (progressDialogController==null)
            {
                throw new ArgumentNullException("progressDialogController");
            }
            _progressDialogController = progressDialogController;
            // Starts with a 0..1 range and zero progress, so callers that keep this range pass
            // fractions: SetProgress(0.25) shows a quarter, while setting Maximum to 200 first
            // would make 50 show the same.
            Minimum = 0;
            Maximum = 1;
            SetProgress(0d);
        }
        #endregion
        #region Implementation of IProgressReporter

        public void SetTitle(string title)
        {
            _progressDialogController.SetTitle(title);
        }

        public void SetMessage(string message)
        {
            _progressDialogController.SetMessage(message);
        }

        public void SetProgress(double progressValue)
        {
            _progressDialogController.SetProgress(progressValue);
        }

        #endregion
    }
}
