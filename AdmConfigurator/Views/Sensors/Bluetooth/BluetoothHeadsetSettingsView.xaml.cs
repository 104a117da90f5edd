/*
 * WPF user control whose constructor does nothing but build its whole element tree from the paired
 * XAML markup.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Sensors.Bluetooth
{
    /// <summary>
    /// Interaction logic for BluetoothHeadsetSettingsView.xaml
    /// </summary>
    public partial class BluetoothHeadsetSettingsView : UserControl
    {
        public BluetoothHeadsetSettingsView()
        {
            InitializeComponent();
        }
    }
}
