/*
 * Creates a WPF user control whose element tree comes entirely from the paired XAML via
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.IO
{
    /// <summary>
    /// Interaction logic for AnalogInputConfigurationView.xaml
    /// </summary>
    public partial class AnalogInputConfigurationView : UserControl
    {
        public AnalogInputConfigurationView()
        {
            InitializeComponent();
        }
    }
}
