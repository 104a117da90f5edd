using System.Windows.Controls;

namespace AdmConfigurator.Views.CommandShell
{
    /// <summary>
    /// Interaction logic for DebugChannelView.xaml
    /// </summary>
    public partial class DebugChannelView : UserControl
    {
        public DebugChannelView()
        {
            // Loads the control's XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
