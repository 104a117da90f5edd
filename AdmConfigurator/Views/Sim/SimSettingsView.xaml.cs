using System.Windows.Controls;

namespace AdmConfigurator.Views.Sim
{
    /// <summary>
    /// Interaction logic for SimSettingsView.xaml
    /// </summary>
    public partial class SimSettingsView : UserControl
    {
        public SimSettingsView()
        {
            // Loads the control's XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
