using System.Windows.Controls;

namespace AdmConfigurator.Views.Sensors.Tacho
{
    /// <summary>
    /// Interaction logic for TachoSettingsView.xaml
    /// </summary>
    public partial class TachoSettingsView : UserControl
    {
        public TachoSettingsView()
        {
            // Loads the control's XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
