using System.Windows.Controls;

namespace AdmConfigurator.Views.Sensors.Adm20
{
    /// <summary>
    /// Interaction logic for Adm20SettingsView.xaml
    /// </summary>
    public partial class Adm20SettingsView : UserControl
    {
        public Adm20SettingsView()
        {
            // Loads the control's XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
