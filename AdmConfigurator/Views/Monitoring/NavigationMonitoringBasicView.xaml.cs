/*
 * WPF user control whose constructor does nothing but build its element tree from the paired XAML.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Monitoring
{
    /// <summary>
    /// Interaction logic for NavigationMonitoringBasicView.xaml
    /// </summary>
    public partial class NavigationMonitoringBasicView : UserControl
    {
        public NavigationMonitoringBasicView()
        {
            InitializeComponent();
        }
    }
}
