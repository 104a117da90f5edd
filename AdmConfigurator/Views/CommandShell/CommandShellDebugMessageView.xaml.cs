/*
 * Code-behind for the command shell debug message control. It only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.CommandShell
{
    /// <summary>
    /// Interaction logic for CommandShellDebugMessageView.xaml
    /// </summary>
    public partial class CommandShellDebugMessageView : UserControl
    {
        public CommandShellDebugMessageView()
        {
            InitializeComponent();
        }
    }
}
