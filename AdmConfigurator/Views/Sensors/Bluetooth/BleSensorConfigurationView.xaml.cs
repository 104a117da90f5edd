/*
 * Creates a WPF user control whose element tree comes entirely from the paired XAML via
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Sensors.Bluetooth
{
    /// <summary>
    /// Interaction logic for BleSensorConfigurationView.xaml
    /// </summary>
    public partial class BleSensorConfigurationView : UserControl
    {
        public BleSensorConfigurationView()
        {
            InitializeComponent();
        }
    }
}
