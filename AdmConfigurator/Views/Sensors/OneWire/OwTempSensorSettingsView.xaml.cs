/*
 * WPF user control whose constructor does nothing but build its element tree from the paired XAML
 * markup.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Sensors.OneWire
{
    /// <summary>
    /// Interaction logic for OwTempSensorSettingsView.xaml
    /// </summary>
    public partial class OwTempSensorSettingsView : UserControl
    {
        public OwTempSensorSettingsView()
        {
            InitializeComponent();
        }
    }
}
