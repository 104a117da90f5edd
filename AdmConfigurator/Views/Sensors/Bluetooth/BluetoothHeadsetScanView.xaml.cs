/*
 * Code-behind of a WPF user control: the constructor only loads the paired XAML markup via
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Sensors.Bluetooth
{
    /// <summary>
    /// Interaction logic for BluetoothHeadsetScanView.xaml
    /// </summary>
    public partial class BluetoothHeadsetScanView : UserControl
    {
        public BluetoothHeadsetScanView()
        {
            InitializeComponent();
        }
    }
}
