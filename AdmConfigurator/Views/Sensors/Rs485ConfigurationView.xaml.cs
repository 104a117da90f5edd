/*
 * Constructs a WPF user control; InitializeComponent loads the matching XAML, and no other code
 * runs here.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Sensors
{
    /// <summary>
    /// Interaction logic for Rs485ConfigurationView.xaml
    /// </summary>
    public partial class Rs485ConfigurationView : UserControl
    {
        public Rs485ConfigurationView()
        {
            InitializeComponent();
        }
    }
}
