/*
 * Creates a WPF user control whose element tree comes entirely from the paired XAML via
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Monitoring
{
    /// <summary>
    /// Interaction logic for MonitoringCommunicationView.xaml
    /// </summary>
    public partial class MonitoringCommunicationView : UserControl
    {
        public MonitoringCommunicationView()
        {
            InitializeComponent();
        }
    }
}
