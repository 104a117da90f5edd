using System.Windows;

namespace AdmConfigurator
{
    /// <summary>
    /// The program's start: creates the services, the main window and its view model, and hands them on.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
        }
    }
}
