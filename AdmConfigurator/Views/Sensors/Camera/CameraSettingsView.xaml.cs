/*
 * Constructs a WPF user control; InitializeComponent loads the matching XAML, and no other code
 * runs here.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Sensors.Camera
{
    /// <summary>
    /// Interaction logic for CameraSettingsView.xaml
    /// </summary>
    public partial class CameraSettingsView : UserControl
    {
        public CameraSettingsView()
        {
            InitializeComponent();
        }
    }
}
