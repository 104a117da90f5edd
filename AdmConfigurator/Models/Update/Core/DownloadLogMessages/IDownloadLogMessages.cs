/*
 * Message texts for download outcomes: success, error and exception for the application log, and
 * exception for the error log. Initialize sets them up with one parameter.
 */
namespace AdmConfigurator.Models.Update.Core.DownloadLogMessages
{
    interface IDownloadLogMessages
    {
        string ApplicationLogSuccessMessage { get; }
        string ApplicationLogErrorMessage { get; }
        string ApplicationLogExceptionMessage { get; }
        string ErrorLogExceptionMessage { get; }

        void Initialize(string messageParameter);
    }
}
