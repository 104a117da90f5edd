/*
 * Code-behind of a WPF user control; all of its content comes from its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace AdmConfigurator.Views.Server.ServerSettings
{
    /// <summary>
    /// Логика взаимодействия для ProtocolSettingsView.xaml
    /// </summary>
    public partial class ProtocolSettingsView : UserControl
    {
        public ProtocolSettingsView()
        {
            // Generated from the XAML, this creates the declared elements and connects the named
            // ones.
            InitializeComponent();
        }
    }
}
