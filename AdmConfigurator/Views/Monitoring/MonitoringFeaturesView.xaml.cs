/*
 * Constructs a WPF user control; InitializeComponent loads the matching XAML, and no other code
 * runs here.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Monitoring
{
    /// <summary>
    /// Interaction logic for MonitoringFeaturesView.xaml
    /// </summary>
    public partial class MonitoringFeaturesView : UserControl
    {
        public MonitoringFeaturesView()
        {
            InitializeComponent();
        }
    }
}
