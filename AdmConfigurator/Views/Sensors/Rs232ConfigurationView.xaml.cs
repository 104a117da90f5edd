/*
 * Builds this WPF user control from its XAML markup through InitializeComponent; no other logic
 * lives here.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Sensors
{
    /// <summary>
    /// Interaction logic for Rs232ConfigurationView.xaml
    /// </summary>
    public partial class Rs232ConfigurationView : UserControl
    {
        public Rs232ConfigurationView()
        {
            InitializeComponent();
        }
    }
}
