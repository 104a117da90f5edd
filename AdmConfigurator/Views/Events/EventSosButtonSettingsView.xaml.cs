/*
 * Builds this WPF user control from its XAML markup through InitializeComponent; no other logic
 * lives here.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Events
{
    /// <summary>
    /// Interaction logic for EventSosButtonSettingsView.xaml
    /// </summary>
    public partial class EventSosButtonSettingsView : UserControl
    {
        public EventSosButtonSettingsView()
        {
            InitializeComponent();
        }
    }
}
