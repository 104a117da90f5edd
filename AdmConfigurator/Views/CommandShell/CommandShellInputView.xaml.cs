/*
 * Code-behind for the command shell input control. It only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace AdmConfigurator.Views.CommandShell
{
    /// <summary>
    /// Interaction logic for CommandShellInputView.xaml
    /// </summary>
    public partial class CommandShellInputView : UserControl
    {
        public CommandShellInputView()
        {
            InitializeComponent();
        }
    }
}
