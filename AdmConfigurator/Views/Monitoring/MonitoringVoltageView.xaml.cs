/*
 * Code-behind of a WPF user control: the constructor only loads the paired XAML markup via
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Monitoring
{
    /// <summary>
    /// Interaction logic for MonitoringVoltageView.xaml
    /// </summary>
    public partial class MonitoringVoltageView : UserControl
    {
        public MonitoringVoltageView()
        {
            InitializeComponent();
        }
    }
}
