/*
 * Creates a WPF user control whose element tree comes entirely from the paired XAML via
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Sensors.LLS
{
    /// <summary>
    /// Interaction logic for LLS_Common_SettingsView.xaml
    /// </summary>
    public partial class LLS_Common_SettingsView : UserControl
    {
        public LLS_Common_SettingsView()
        {
            InitializeComponent();
        }
    }
}
