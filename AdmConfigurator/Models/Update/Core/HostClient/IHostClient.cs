/*
 * Update host access: asynchronously fetches a file's current version string, with cancellation,
 * and downloads a host file to a local path.
 */
namespace AdmConfigurator.Models.Update.Core.HostClient
{
    using System.Threading;
    using System.Threading.Tasks;
    
    interface IHostClient
    {
        Task<string> GetActualFileVersionFromHost(string hostFilePath, CancellationToken ct);
        Task<string> DownloadFileFromHost(string hostFilePath, string downloadFilePath);
    }
}
