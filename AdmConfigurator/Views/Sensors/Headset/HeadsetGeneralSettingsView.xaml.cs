/*
 * Code-behind of a WPF user control: the constructor only loads the paired XAML markup via
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Sensors.Headset
{
    /// <summary>
    /// Interaction logic for HeadsetGeneralSettingsView.xaml
    /// </summary>
    public partial class HeadsetGeneralSettingsView : UserControl
    {
        public HeadsetGeneralSettingsView()
        {
            InitializeComponent();
        }
    }
}
