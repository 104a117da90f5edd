/*
 * Code-behind of a WPF user control: the constructor only loads the paired XAML markup via
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Monitoring
{
    /// <summary>
    /// Interaction logic for MonitoringInformationView.xaml
    /// </summary>
    public partial class MonitoringInformationView : UserControl
    {
        public MonitoringInformationView()
        {
            InitializeComponent();
        }
    }
}
