/*
 * WPF user control whose constructor does nothing but build its element tree from the paired XAML.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Track
{
    /// <summary>
    /// Interaction logic for TrackPeriodSettingsView.xaml
    /// </summary>
    public partial class TrackPeriodSettingsView : UserControl
    {
        public TrackPeriodSettingsView()
        {
            InitializeComponent();
        }
    }
}
