/*
 * Constructs a WPF user control; InitializeComponent loads the matching XAML markup, and no other
 * code or state lives here.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Sensors.Bluetooth
{
    /// <summary>
    /// Interaction logic for BluetoothHeadsetConnectionView.xaml
    /// </summary>
    public partial class BluetoothHeadsetConnectionView : UserControl
    {
        public BluetoothHeadsetConnectionView()
        {
            InitializeComponent();
        }
    }
}
