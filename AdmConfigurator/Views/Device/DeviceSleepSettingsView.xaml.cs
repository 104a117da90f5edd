/*
 * Constructs a WPF user control; InitializeComponent loads the matching XAML, and no other code
 * runs here.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Device
{
    /// <summary>
    /// Interaction logic for DeviceSleepSettingsView.xaml
    /// </summary>
    public partial class DeviceSleepSettingsView : UserControl
    {
        public DeviceSleepSettingsView()
        {
            InitializeComponent();
        }
    }
}
