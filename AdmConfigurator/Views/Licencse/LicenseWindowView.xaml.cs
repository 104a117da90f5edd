using MahApps.Metro.Controls;

namespace AdmConfigurator.Views.Licencse
{
    /// <summary>
    /// Interaction logic for LicenseWindowView.xaml
    /// </summary>
    public partial class LicenseWindowView : MetroWindow
    {
        public LicenseWindowView()
        {
            // Loads the window's XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
