/*
 * WPF user control whose constructor does nothing but build its element tree from the paired XAML.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Sensors.CanLog
{
    /// <summary>
    /// Interaction logic for CanLogMonitoringView.xaml
    /// </summary>
    public partial class CanLogMonitoringView : UserControl
    {
        public CanLogMonitoringView()
        {
            InitializeComponent();
        }
    }
}
