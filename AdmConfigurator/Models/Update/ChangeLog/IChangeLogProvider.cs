/*
 * Downloads the changelog asynchronously and gives the path of the downloaded file.
 */
namespace AdmConfigurator.Models.Update.ChangeLog
{
    using System.Threading.Tasks;

    interface IChangeLogProvider
    {
        string ChangeLogDownloadFilePath { get; }

        Task<bool> DownloadChangelogAsync();
    }
}
