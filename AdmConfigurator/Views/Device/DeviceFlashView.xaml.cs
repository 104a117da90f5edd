using System.Windows.Controls;

namespace AdmConfigurator.Views.Device
{
    /// <summary>
    /// Interaction logic for DeviceFlashView.xaml
    /// </summary>
    public partial class DeviceFlashView : UserControl
    {
        public DeviceFlashView()
        {
            // Loads the control's XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
