/*
 * Creates a WPF user control whose element tree comes entirely from the paired XAML via
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Status
{
    /// <summary>
    /// Interaction logic for StatusDeviceFirmwareView.xaml
    /// </summary>
    public partial class StatusDeviceFirmwareView : UserControl
    {
        public StatusDeviceFirmwareView()
        {
            InitializeComponent();
        }
    }
}
