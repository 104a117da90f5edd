/*
 * Code-behind of a WPF user control: the constructor only loads the paired XAML markup via
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Events
{
    /// <summary>
    /// Interaction logic for EventConfigurationView.xaml
    /// </summary>
    public partial class EventConfigurationView : UserControl
    {
        public EventConfigurationView()
        {
            InitializeComponent();
        }
    }
}
