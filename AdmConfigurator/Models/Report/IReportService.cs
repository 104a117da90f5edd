/*
 * Crash reporting: a service that sends a report for an exception, and a delegate type for
 * asynchronous senders that return success.
 */
namespace AdmConfigurator.Models.Report
{
    using System;
    using System.Threading.Tasks;

    interface IReportService
    {
        void SendCrashReport(Exception crashException);
    }

    public delegate Task<bool> SendReportAsyncDelegate(Exception crashException);
}
