/*
 * WPF user control whose constructor does nothing but build its element tree from the paired XAML.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Monitoring
{
    /// <summary>
    /// Interaction logic for MonitoringInputView.xaml
    /// </summary>
    public partial class MonitoringInputView : UserControl
    {
        public MonitoringInputView()
        {
            InitializeComponent();
        }
    }
}
