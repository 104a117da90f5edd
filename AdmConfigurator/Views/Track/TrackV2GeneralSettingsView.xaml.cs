/*
 * Creates a WPF user control whose element tree comes entirely from the paired XAML via
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Track
{
    /// <summary>
    /// Interaction logic for TrackV2GeneralSettingsView.xaml
    /// </summary>
    public partial class TrackV2GeneralSettingsView : UserControl
    {
        public TrackV2GeneralSettingsView()
        {
            InitializeComponent();
        }
    }
}
