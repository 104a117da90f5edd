using System.Windows.Controls;

namespace AdmConfigurator.Views.Track
{
    /// <summary>
    /// Interaction logic for TrackV2SpeedModeView.xaml
    /// </summary>
    public partial class TrackV2SpeedModeView : UserControl
    {
        public TrackV2SpeedModeView()
        {
            // Loads the control's XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
