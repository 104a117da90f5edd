/*
 * WPF user control whose constructor does nothing but build its element tree from the paired XAML.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Events
{
    /// <summary>
    /// Interaction logic for EventLowBatterySettingsView.xaml
    /// </summary>
    public partial class EventLowBatterySettingsView : UserControl
    {
        public EventLowBatterySettingsView()
        {
            InitializeComponent();
        }
    }
}
