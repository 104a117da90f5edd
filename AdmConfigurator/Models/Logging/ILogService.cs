/*
 * Log folder access: finds and asynchronously compresses the recent log folder, starts clearing
 * old logs, and switches configuration trace logging on or off.
 */
namespace AdmConfigurator.Models.Logging
{
    using System.Threading.Tasks;

    interface ILogService
    {
        string LogDirectory { get; }

        string GetRecentLogDirectory();
        Task<string> CompressRecentLogDirectoryAsync();
        void StartClearingOldLogs();
        void EnableConfigurationTraceLogging();
        void DisableConfigurationTraceLogging();
    }
}
