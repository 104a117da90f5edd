/*
 * Self-update contract for the application. Checking is started, an available update raises an
 * event, the download returns a file path, and UpdateConfigurator takes that path.
 */
namespace AdmConfigurator.Models.Update.Configurator
{
    using Core;
    using System;
    using System.Threading.Tasks;

    interface IConfiguratorUpdater : IUpdaterBase
    {
        event EventHandler<ConfiguratorUpdateAvailableArgs> ConfiguratorUpdateIsAvailable;

        void StartUpdateChecking();
        void Close();
        Task<string> DownloadActualConfiguratorAsync();
        void UpdateConfigurator(string configuratorUpdatePath);
    }
}
