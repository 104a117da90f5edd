using System.Windows.Controls;

namespace AdmConfigurator.Views.Monitoring
{
    /// <summary>
    /// Interaction logic for MonitoringView.xaml
    /// </summary>
    public partial class MonitoringView : UserControl
    {
        public MonitoringView()
        {
            // Loads the control's XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
