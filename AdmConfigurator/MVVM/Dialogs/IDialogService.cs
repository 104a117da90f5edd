/*
 * Contract for opening the application's own windows and dialogs: crash report, feedback,
 * settings, change log, help, application information and licence, plus closing the active window.
 */
using System.Threading.Tasks;
using AdmConfigurator.Models.Update;
using AdmConfigurator.ViewModels.CrashReport;
using MahApps.Metro.Controls;

namespace AdmConfigurator.MVVM.Dialogs
{
    internal interface IDialogService
    {
        /// <summary>
        /// Hands out a dialog manager bound to the given MetroWindow, so message, progress and file
        /// dialogs are created for that window.
        /// </summary>
        IMetroDialogManager CreateMetroDialogManager(MetroWindow window);
        void ShowCrashReportSendingDialog(CrashReportWindowViewModel crashReportDialogViewModel);
        Task ShowFeedbackSendingDialogAsync(string attachFilePath = null, bool canSendEmptyMessages = false);
        Task ShowApplicationSettingsAsync();
        Task ShowChangeLogWindowAsync(UpdateType updateType, string changeLogFilePath);
        Task ShowHelpWindowAsync();
        Task ShowApplicationInformationWindowAsync();
        Task<bool> ShowLicenceWindow();
        void CloseActiveWindow();
    }
}
