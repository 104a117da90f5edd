/*
 * Code-behind of a WPF user control: the constructor only loads the paired XAML markup via
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Sensors.OneWire
{
    /// <summary>
    /// Interaction logic for OwSensorConfigurationView.xaml
    /// </summary>
    public partial class OwSensorConfigurationView : UserControl
    {
        public OwSensorConfigurationView()
        {
            InitializeComponent();
        }
    }
}
