/*
 * Sets or clears an error message, and raises WorkContinued when work goes on.
 */
namespace AdmConfigurator.ViewModels.Update
{
    using System;

    interface IErrorViewModel
    {
        event EventHandler WorkContinued;

        void SetError(string errorMessage);
        void ClearError();
    }
}
