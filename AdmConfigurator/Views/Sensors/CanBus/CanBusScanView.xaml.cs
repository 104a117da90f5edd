using System.Windows.Controls;

namespace AdmConfigurator.Views.Sensors.CanBus
{
    /// <summary>
    /// Interaction logic for CanBusScanView.xaml
    /// </summary>
    public partial class CanBusScanView : UserControl
    {
        public CanBusScanView()
        {
            // Loads the control's XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
