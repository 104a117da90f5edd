/*
 * Code-behind for the command shell output control. It only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.CommandShell
{
    /// <summary>
    /// Interaction logic for CommandShellOutputView.xaml
    /// </summary>
    public partial class CommandShellOutputView : UserControl
    {
        public CommandShellOutputView()
        {
            InitializeComponent();
        }
    }
}
