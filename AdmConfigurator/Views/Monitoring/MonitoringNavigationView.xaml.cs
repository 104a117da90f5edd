/*
 * Builds this WPF user control from its XAML markup through InitializeComponent; no other logic
 * lives here.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Monitoring
{
    /// <summary>
    /// Interaction logic for MonitoringNavigationView.xaml
    /// </summary>
    public partial class MonitoringNavigationView : UserControl
    {
        public MonitoringNavigationView()
        {
            InitializeComponent();
        }
    }
}
