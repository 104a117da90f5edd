using System.Windows.Controls;

namespace AdmConfigurator.Views.Phones
{
    /// <summary>
    /// Interaction logic for PhoneSettingsView.xaml
    /// </summary>
    public partial class PhoneSettingsView : UserControl
    {
        public PhoneSettingsView()
        {
            // Loads the control's XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
