/*
 * Constructs a WPF user control; InitializeComponent loads the matching XAML, and no other code
 * runs here.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.IO
{
    /// <summary>
    /// Interaction logic for AnalogInputSettingsView.xaml
    /// </summary>
    public partial class AnalogInputSettingsView : UserControl
    {
        public AnalogInputSettingsView()
        {
            InitializeComponent();
        }
    }
}
