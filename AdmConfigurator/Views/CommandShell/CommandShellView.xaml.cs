using System.Windows.Controls;

namespace AdmConfigurator.Views.CommandShell
{
    /// <summary>
    /// Interaction logic for CommandShellView.xaml
    /// </summary>
    public partial class CommandShellView : UserControl
    {
        public CommandShellView()
        {
            // Loads the control's XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
