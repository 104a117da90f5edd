/*
 * Creates a WPF user control whose element tree comes entirely from the paired XAML via
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Monitoring
{
    /// <summary>
    /// Interaction logic for MonitoringServerView.xaml
    /// </summary>
    public partial class MonitoringServerView : UserControl
    {
        public MonitoringServerView()
        {
            InitializeComponent();
        }
    }
}
