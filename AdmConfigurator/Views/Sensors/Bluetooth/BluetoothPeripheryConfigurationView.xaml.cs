/*
 * Builds this WPF user control from its XAML markup through InitializeComponent; the class holds
 * no other logic or state.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Sensors.Bluetooth
{
    /// <summary>
    /// Interaction logic for BluetoothPeripheryConfigurationView.xaml
    /// </summary>
    public partial class BluetoothPeripheryConfigurationView : UserControl
    {
        public BluetoothPeripheryConfigurationView()
        {
            InitializeComponent();
        }
    }
}
