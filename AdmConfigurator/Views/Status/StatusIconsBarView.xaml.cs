using System.Windows.Controls;

namespace AdmConfigurator.Views.Status
{
    /// <summary>
    /// Interaction logic for StatusIconsBarView.xaml
    /// </summary>
    public partial class StatusIconsBarView : UserControl
    {
        public StatusIconsBarView()
        {
            // Loads the control's XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
