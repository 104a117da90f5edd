/*
 * Throttles and sends crash reports. SendCrashReport refuses to act unless more than 30 seconds
 * have passed since the last successful report time kept in application settings. Otherwise it
 * opens a crash-report dialog and gives its view model SendCrashReportInternalAsync as the sending
 * callback. That callback mails the exception text under a subject with a fresh GUID, attaching
 * the compressed recent logs. Only a successful send moves the stored time forward, so a failed
 * attempt does not start the pause.
 */
using System;
using System.Threading.Tasks;
using AdmConfigurator.Models.Logging;
using AdmConfigurator.Models.Mail;
using AdmConfigurator.MVVM.Dialogs;
using AdmConfigurator.ViewModels.CrashReport;
using System.Threading.Tasks;
using Settings = AdmConfigurator.Properties.Settings;

namespace AdmConfigurator.Models.Report
{
    internal class ReportService : IReportService
    {
        /// <summary>
        /// 30000 ms is 30 seconds. CanSendCrashReport compares with a strict greater-than, so a
        /// report exactly 30 s after the last one is still refused.
        /// </summary>
        private static readonly TimeSpan MinCrashReportSendingPause = TimeSpan.FromMilliseconds(30000);


        private const string CrashReportReceiverAddress = "tlvgxQ9q2JPccwYqOP/IQGb78kpD";

        private readonly IDialogService _dialogService;
        private readonly ILogService _logService;
        private readonly IMailService _mailService;


        public ReportService(IDialogService dialogService, ILogService logService, IMailService mailService)
        {
            _dialogService = dialogService;
            _logService = logService;
            _mailService = mailService;
        }


        /// <summary>
        /// Отправить отчёт об ошибке
        /// </summary>
        /// <param name="crashException">Исключение, вызвавшее падение</param>
        public void SendCrashReport(Exception crashException)
        {
            // If the last successful send was 20 s ago, 20 s > 30 s is false, so no dialog is
            // shown and the exception is not reported.
            if (!CanSendCrashReport()) return;

            // The dialog, not this method, decides when to send: the view model receives the
            // internal method as a delegate together with the exception.
            var crashReportViewModel = new CrashReportWindowViewModel(_dialogService, SendCrashReportInternalAsync, crashException);
            _dialogService.ShowCrashReportSendingDialog(crashReportViewModel);
        }


        /// <summary>
        /// Отправить отчёт об ошибке
        /// </summary>
        private async Task<bool> SendCrashReportInternalAsync(Exception crashException)
        {
            // A new GUID on every attempt keeps repeated reports for the same exception
            // distinguishable.
            var subject = string.Format("Отчет об ошибке приложения AdmConfigurator. Идентификатор: {0}", Guid.NewGuid());
            var body = crashException.ToString();

            // The returned archive path is passed to the mail service as the attachment argument.
            var logFilesPath = await _logService.CompressRecentLogDirectoryAsync();

            var isSent = await _mailService.SendMailAsync(subject, body, CrashReportReceiverAddress, logFilesPath);

            if (isSent)
            {
                // UTC is stored so that it matches the DateTime.UtcNow subtraction in
                // CanSendCrashReport.
                Settings.Default.LastCrashReportTime = DateTime.UtcNow;
            }

            return isSent;
        }

        /// <summary>
        /// Можно ли отправить отчёт об ошибке
        /// </summary>
        private bool CanSendCrashReport()
        {
            return (DateTime.UtcNow - Settings.Default.LastCrashReportTime > MinCrashReportSendingPause);
        }

    }
}
