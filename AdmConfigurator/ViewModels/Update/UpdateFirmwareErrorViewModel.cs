/*
 * Holds the error state of a firmware update screen: SetError stores a message and raises the
 * flag, ClearError resets both, and ContinueWorkCommand raises WorkContinued so an owner can
 * resume once the user acknowledges.
 */
#region Usings And Aliases

using System;
using System.Windows.Input;

using GalaSoft.MvvmLight.Command;

#endregion

namespace AdmConfigurator.ViewModels.Update
{
    internal class UpdateFirmwareErrorViewModel : ViewModelBase, IErrorViewModel
    {
        #region Fields

        private bool _errorOccured;
        private string _errorMessage;
        private ICommand _continueWorkCommand;

        #endregion

        #region Events

        public event EventHandler WorkContinued;

        #endregion

        #region Properties

        public bool ErrorOccured
        {
            get { return _errorOccured; }
            set
            {
                if (_errorOccured == value)
                {
                    return;
                }
                _errorOccured = value;
                RaisePropertyChanged("ErrorOccured");
            }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                if (_errorMessage == value)
                {
                    return;
                }
                _errorMessage = value;
                RaisePropertyChanged("ErrorMessage");
            }
        }

        public ICommand ContinueWorkCommand
        {
            get
            {
                // Created lazily on first access and reused afterwards, so bindings always get the
                // same command instance.
                return _continueWorkCommand ?? (_continueWorkCommand = new RelayCommand(RaiseWorkContinued));
            }
        }

        #endregion
        #region Constructors

        public UpdateFirmwareErrorViewModel()
        {
            // ErrorOccured already starts false, so in effect this replaces the null message with
            // an empty string and notifies.
            ClearError();
        }

        #endregion

        #region Methods

        public void SetError(string errorMessage)
        {
            // The message is assigned before the flag so that anything reacting to ErrorOccured
            // becoming true already reads the new text.
            ErrorMessage = errorMessage;
            ErrorOccured = true;
        }

        public void ClearError()
        {
            ErrorOccured = false;
            ErrorMessage = string.Empty;
        }

        protected virtual void RaiseWorkContinued()
        {
            // Copying the delegate to a local keeps the null check and the call on the same
            // handler list even if a subscriber detaches in between.
            EventHandler handler = WorkContinued;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
