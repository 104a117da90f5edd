using System.Windows.Controls;

namespace AdmConfigurator.Views.Update
{
    /// <summary>
    /// Interaction logic for UpdateFirmwareView.xaml
    /// </summary>
    public partial class UpdateFirmwareView : UserControl
    {
        public UpdateFirmwareView()
        {
            // Loads the control's XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
