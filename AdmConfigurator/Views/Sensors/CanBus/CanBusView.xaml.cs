using System.Windows.Controls;

namespace AdmConfigurator.Views.Sensors.CanBus
{
    /// <summary>
    /// Interaction logic for CanBusView.xaml
    /// </summary>
    public partial class CanBusView : UserControl
    {
        public CanBusView()
        {
            // Loads the control's XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
