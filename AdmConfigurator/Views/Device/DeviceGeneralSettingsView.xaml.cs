/*
 * Creates a WPF user control whose element tree comes entirely from the paired XAML via
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Device
{
    /// <summary>
    /// Interaction logic for DeviceGeneralSettingsView.xaml
    /// </summary>
    public partial class DeviceGeneralSettingsView : UserControl
    {
        public DeviceGeneralSettingsView()
        {
            InitializeComponent();
        }
    }
}
