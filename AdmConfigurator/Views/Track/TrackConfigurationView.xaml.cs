/*
 * Constructs a WPF user control; InitializeComponent loads the matching XAML, and no other code
 * runs here.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Track
{
    /// <summary>
    /// Interaction logic for TrackConfigurationView.xaml
    /// </summary>
    public partial class TrackConfigurationView : UserControl
    {
        public TrackConfigurationView()
        {
            InitializeComponent();
        }
    }
}
