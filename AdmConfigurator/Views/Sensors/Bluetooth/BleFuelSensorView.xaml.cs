/*
 * Builds this WPF user control from its XAML markup through InitializeComponent; no other logic
 * lives here.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Sensors.Bluetooth
{
    /// <summary>
    /// Interaction logic for BleFuelSensorView.xaml
    /// </summary>
    public partial class BleFuelSensorView : UserControl
    {
        public BleFuelSensorView()
        {
            InitializeComponent();
        }
    }
}
