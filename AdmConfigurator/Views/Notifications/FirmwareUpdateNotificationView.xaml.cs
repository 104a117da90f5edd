/*
 * Creates a WPF user control whose whole element tree comes from the paired XAML file via
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Notifications
{
    /// <summary>
    /// Interaction logic for FirmwareUpdateNotificationView.xaml
    /// </summary>
    public partial class FirmwareUpdateNotificationView : UserControl
    {
        public FirmwareUpdateNotificationView()
        {
            InitializeComponent();
        }
    }
}
