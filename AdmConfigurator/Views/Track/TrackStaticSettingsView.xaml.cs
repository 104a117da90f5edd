/*
 * Builds this WPF user control from its XAML markup through InitializeComponent; no other logic
 * lives here.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Track
{
    /// <summary>
    /// Interaction logic for TrackStaticSettingsView.xaml
    /// </summary>
    public partial class TrackStaticSettingsView : UserControl
    {
        public TrackStaticSettingsView()
        {
            InitializeComponent();
        }
    }
}
