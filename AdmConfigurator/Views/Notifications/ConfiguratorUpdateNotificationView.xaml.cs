/*
 * Builds this WPF user control from its XAML markup through InitializeComponent; no other logic or
 * state lives here.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Notifications
{
    /// <summary>
    /// Interaction logic for ConfiguratorUpdateNotificationView.xaml
    /// </summary>
    public partial class ConfiguratorUpdateNotificationView : UserControl
    {
        public ConfiguratorUpdateNotificationView()
        {
            InitializeComponent();
        }
    }
}
