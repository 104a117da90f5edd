/*
 * WPF user control code-behind with no logic beyond loading its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace AdmConfigurator.Views.Device
{
    /// <summary>
    /// Логика взаимодействия для DeviceDeepStaticSettingsView.xaml
    /// </summary>
    public partial class DeviceDeepStaticSettingsView : UserControl
    {
        public DeviceDeepStaticSettingsView()
        {
            // Builds the elements declared in XAML, so it must run before any code touches named
            // elements.
            InitializeComponent();
        }
    }
}
