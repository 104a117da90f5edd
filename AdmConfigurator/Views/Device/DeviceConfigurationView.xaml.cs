/*
 * Builds this WPF user control from its XAML markup through InitializeComponent; no other logic
 * lives here.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Device
{
    /// <summary>
    /// Interaction logic for DeviceConfigurationView.xaml
    /// </summary>
    public partial class DeviceConfigurationView : UserControl
    {
        public DeviceConfigurationView()
        {
            InitializeComponent();
        }
    }
}
