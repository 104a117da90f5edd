using System.Windows.Controls;

namespace AdmConfigurator.Views.Status
{
    /// <summary>
    /// Interaction logic for StatusFieldsView.xaml
    /// </summary>
    public partial class StatusFieldsView : UserControl
    {
        public StatusFieldsView()
        {
            // Loads the control's XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
