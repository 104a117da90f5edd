/*
 * WPF user control whose constructor does nothing but build its element tree from the paired XAML.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Sensors
{
    /// <summary>
    /// Interaction logic for SensorConfigurationView.xaml
    /// </summary>
    public partial class SensorConfigurationView : UserControl
    {
        public SensorConfigurationView()
        {
            InitializeComponent();
        }
    }
}
