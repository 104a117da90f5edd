/*
 * Builds this WPF user control from its XAML markup through InitializeComponent; no other logic
 * lives here.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.IO
{
    /// <summary>
    /// Interaction logic for PulseInputsSettingsView.xaml
    /// </summary>
    public partial class PulseInputsSettingsView : UserControl
    {
        public PulseInputsSettingsView()
        {
            InitializeComponent();
        }
    }
}
