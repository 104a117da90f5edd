/*
 * Constructs a WPF user control; InitializeComponent loads the matching XAML, and no other code
 * runs here.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Monitoring
{
    /// <summary>
    /// Interaction logic for MonitoringTemperatureView.xaml
    /// </summary>
    public partial class MonitoringTemperatureView : UserControl
    {
        public MonitoringTemperatureView()
        {
            InitializeComponent();
        }
    }
}
