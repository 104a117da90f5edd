/*
 * Code-behind of a WPF user control: the constructor only loads the paired XAML markup via
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.Track
{
    /// <summary>
    /// Interaction logic for TrackV1GeneralSettingsView.xaml
    /// </summary>
    public partial class TrackV1GeneralSettingsView : UserControl
    {
        public TrackV1GeneralSettingsView()
        {
            InitializeComponent();
        }
    }
}
