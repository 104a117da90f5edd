using System.Windows.Controls;

namespace AdmConfigurator.Views.Sensors.Bluetooth
{
    /// <summary>
    /// Interaction logic for BleAdmSensorView.xaml
    /// </summary>
    public partial class BleAdmSensorView : UserControl
    {
        public BleAdmSensorView()
        {
            // Loads the control's XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
