/*
 * A WPF user control whose constructor only builds its XAML-declared content.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Server.ServerSettings
{
    /// <summary>
    /// Логика взаимодействия для HostSettingsView.xaml
    /// </summary>
    public partial class HostSettingsView : UserControl
    {
        public HostSettingsView()
        {
            // Without this call the control would show nothing.
            InitializeComponent();
        }
    }
}
