using System.Windows.Controls;

namespace AdmConfigurator.Views.Sim
{
    /// <summary>
    /// Interaction logic for SimConfigurationView.xaml
    /// </summary>
    public partial class SimConfigurationView : UserControl
    {
        public SimConfigurationView()
        {
            // Loads the control's XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
